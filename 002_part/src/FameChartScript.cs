using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FameChartScript : MonoBehaviour {

	private UIScrollList scrollList;
	IUIListObject	maxListItem;
	public GameObject maxPanel;
	public int[] points;
	int maxPoints;
    int maxIndex;
	// Use this for initialization
	void Start () {
		scrollList = GetComponent<UIScrollList>();
		GameObject pts= maxPanel.transform.Find("points").gameObject;
		maxPoints = GameData.fame;
		pts.GetComponent<SpriteText>().Text=maxPoints + "";
		
		StartCoroutine(WaitAndScroll(1.0f));
		print ("Start");
		
	}
	/// <summary>
	/// Waits before reading the list items, then ranks the player and numbers the rows.
	/// </summary>
	IEnumerator WaitAndScroll(float waitTime) {
   		yield return new WaitForSeconds(waitTime);
		maxIndex = scrollList.sceneItems.Length-1;
		
		int count=0;
		bool foundPlace=false;
		foreach(int rivalPoints in points) {
			// Strict comparison: the first rival with fewer points than the player gives maxIndex.
			// A tie does not count. If none is lower, maxIndex stays at the last item.
			if(maxPoints > rivalPoints && !foundPlace) {
				maxIndex =count;
				foundPlace = true;
			}
			count++;
		}
		// The scroll target is the player's place found above.
		maxListItem =scrollList.GetItem(maxIndex);
		print (scrollList.GetItem(maxIndex));
		print (maxListItem.Index);
		for(int i = maxListItem.Index;i <scrollList.Count ;i++) {
			IUIListObject rival = scrollList.GetItem(i);
			print (i + ":" + rival.name);
			print ("index:" + rival.Index);
		    SpriteText rivalPos = rival.transform.FindChild("pos").GetComponent<SpriteText>();  
			// Positions are 1-based, e.g. item index 3 shows 4.
			rivalPos.Text= string.Empty + (i+1);
			
		}
		// Scroll time shrinks as maxIndex grows, e.g. 2 / 4 = 0.5 s; the first place takes 2 s.
		scrollList.ScrollToItem(maxListItem,2.0f/Mathf.Max(maxIndex,1));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
