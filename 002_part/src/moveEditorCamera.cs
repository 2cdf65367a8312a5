/*
 * Moves this object in steps from the direction methods and makes editorCamera copy its position
 * every frame; zoom cycles the camera through three orthographic sizes.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Machine Legos/UI/moveEditorCamera")]
public class moveEditorCamera : MonoBehaviour
{

	public UIActionBtn zoomBtn;
	private int zoomState;
	private float incrementMove = 0.1f;
	public float timer = 5.0f;
	
	public EZScreenPlacement[] screenPlacements;
	public Camera editorCamera;
	public editorInput mainEditorScript;
	
	void Update()
	{
		editorCamera.transform.position = transform.position;
		timer -= Time.deltaTime;
		
		// Each move resets timer to 5, so while less than 0.1 s has passed since the last move the
		// step grows 0.01 per frame; otherwise it falls back to 0.1.
		if(timer > 4.9f)
		incrementMove += 0.01f;
		else
		incrementMove = 0.1f;
	}
	
	private void right()
	{
	timer = 5.0f;
	transform.position += Vector3.right * incrementMove;
	}
	
	private void left()
	{
	timer = 5.0f;
	transform.position += -Vector3.right * incrementMove;
	}
	
	private void up()
	{
	timer = 5.0f;
	transform.position += Vector3.up * incrementMove;
	}
	
	private void down()
	{
	timer = 5.0f;
	// Downward moves stop once y is 15 or lower.
	if(transform.position.y > 15f)
	transform.position += -Vector3.up * incrementMove;
	}
	
	
	private void zoom()
	{
	// zoomState cycles 1, 2, 0, so the first press gives size 30; sizes 30 and 10 also match the
	// height of mainEditorScript.myObject when one is set.
	zoomState++;
	if(zoomState == 3)
	zoomState = 0;
	
	switch(zoomState)
	{
		case 0:
		editorCamera.orthographicSize = 21.42f;
		zoomBtn.Text = "1:1";
		break;
		case 1:
		editorCamera.orthographicSize = 30;
		zoomBtn.Text = "1:2";
		if(mainEditorScript.myObject)
		transform.position = new Vector3(transform.position.x,mainEditorScript.myObject.transform.position.y,transform.position.z);
		break;
		case 2:
		editorCamera.orthographicSize = 10;
		zoomBtn.Text = "2:1";
		if(mainEditorScript.myObject)
		{
			print(mainEditorScript.myObject.transform.position.y);
			transform.position = new Vector3(transform.position.x,mainEditorScript.myObject.transform.position.y,transform.position.z);
		}
		break;
	}
	
	}
	
	
}
