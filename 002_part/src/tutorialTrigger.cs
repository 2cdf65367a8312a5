using UnityEngine;

public class tutorialTrigger : MonoBehaviour {
	
	public int 				textid;
	public string 			imgName;
	public string 			imgName2;
	
	private UIPanel 		tutorialPanel;
	private SpriteText 		title;
	private SpriteText 		tutorial;
	
	private SimpleSprite 	img;
	private SimpleSprite 	img2;
	
	private scoreCount 		scoreScript;

	// Use this for initialization
	void Start () 
	{
		tutorialPanel = GameObject.Find("tutorialPanel").GetComponent<UIPanel>();
		title = tutorialPanel.transform.FindChild("title").GetComponent<SpriteText>();
		tutorial = tutorialPanel.transform.FindChild("tutorialText").GetComponent<SpriteText>();
		
		
		img = tutorialPanel.transform.FindChild("img").GetComponent<SimpleSprite>();
		img2 = tutorialPanel.transform.FindChild("img2").GetComponent<SimpleSprite>();
		
		scoreScript = GameObject.Find("LevelLoader").GetComponent<scoreCount>();
		
		
	}
	
	/**
	 * This will run when FRAME enters the trigger box that holds this script, the persona should tell a message on screen
	 */
	void OnTriggerEnter(Collider col) 
	{
		if(col.gameObject.name == "frame")
		{
		
			// Turned off so the tutorial appears only once per trigger.
			collider.enabled = false;
			
			title.Text = LanguageModule.returnText(0);
		
			Rect UVs = new Rect(0,0,1,1);
		
			// An empty image name hides that sprite by scaling it to zero instead of loading a
			// texture; a name shows it again.
			if( imgName != string.Empty)
			{
				img.transform.localScale = new Vector3(1,1,1);
				img.SetTexture(Resources.Load("tutorialImages/" + imgName, typeof(Texture2D)) as Texture2D);
				img.SetUVs(UVs);
			}
			else
			{
				img.transform.localScale = new Vector3(0,0,0);
			}
			
			if( imgName2 != string.Empty)
			{
				img2.transform.localScale = new Vector3(1,1,1);
				img2.SetTexture(Resources.Load("tutorialImages/" + imgName2, typeof(Texture2D)) as Texture2D);
				img2.SetUVs(UVs);
			}
			else
			{
				img2.transform.localScale = new Vector3(0,0,0);
			}
			
			print(img + " /turorialImages/" + imgName);
		
			tutorial.Text = LanguageModule.returnText(textid);
		
		    tutorialPanel.BringIn();
			
			// Pauses only after the panel's bring-in transition ends, so the panel animation
			// itself is not frozen.
			tutorialPanel.AddTempTransitionDelegate(pauseGame);
		}
		
	}
	
	void pauseGame(UIPanelBase tool, EZTransition trans) 
	{	
		EZAnimator.instance.PauseAll();
		
		scoreScript.StartTimer(false,true,0);
		
		// A tiny non-zero scale rather than 0 keeps time nearly still; turorialClose sets it back
		// to 1.
		Time.timeScale = 0.0000001f;
		
	}
	
}
