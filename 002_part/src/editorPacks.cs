/*
 * Fills the editor's scroll list with the item prefabs of each unlocked pack, checking packs in
 * order one to five against unlock flags that GameData creates on first use.
 */
using UnityEngine;

public class editorPacks : MonoBehaviour {

	private int[] packsState;
	public UIScrollList itemsList;


	public GameObject[] pack1;
	public GameObject[] pack2;
	public GameObject[] pack3;
	public GameObject[] pack4;
	public GameObject[] pack5;


	void Start () {

		if (GameData.editorItemsState == null)
		{
			print ("Init Items");
			GameData.initEditorItems ();
		}
		// This shares GameData's array rather than copying it, so index i holds the unlock flag
		// for pack i+1.
		packsState = GameData.editorItemsState; 
		setupItemsList();
	}

	void setupItemsList(){
	
		if( packsState[0] == 1){
			foreach (GameObject item in pack1){
				itemsList.AddItem(item);
			}
		}

		if( packsState[1] == 1){
			foreach (GameObject item in pack2){
				itemsList.AddItem(item);
			}
		}

		if( packsState[2] == 1){
			foreach (GameObject item in pack3){
				itemsList.AddItem(item);
			}
		}

		if( packsState[3] == 1){
			foreach (GameObject item in pack4){
				itemsList.AddItem(item);
			}
		}

		if( packsState[4] == 1){
			foreach (GameObject item in pack5){
				itemsList.AddItem(item);
			}
		}
	}
}
