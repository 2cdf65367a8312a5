/*
 * Runs the tutorial board: playNext stores the next step in id and shows cont. A tap on the panel
 * then runs startNextTut, which sets the text for that step and usually chains to the next one
 * with playNext. An id of 0 ends the sequence, so the next tap dismisses the panel and unpauses
 * the game, while -1 dismisses without unpausing. endTheTutorial does the same dismissal after a
 * delay.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Machine Legos/UI/playNextTut")]
public class playNextTut : MonoBehaviour
{

	private UIBistateInteractivePanel panel;
	private int id;
	public GameObject cont;
	public GameObject bigCollider;
	public scoreCount scoreScript;
	
	
	void Start()
	{
	panel = GetComponent<UIBistateInteractivePanel>();
	panel.SetInputDelegate(EZTouchEvent);
	// Plays a bell when a panel transition completes.
	panel.AddTempTransitionDelegate(soundcall);
	}
	
	private void soundcall(UIPanelBase pan, EZTransition trans)
	{
	audio.PlayOneShot(Resources.Load("FX/bellring", typeof(AudioClip)) as AudioClip);
	}
	
	private void EZTouchEvent(ref POINTER_INFO ptr)
	{
	
		// Any id above 0 advances; -1 only dismisses; 0 or another negative value dismisses and
		// restarts time through unpauseGame.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && id>0)
		startNextTut();
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && id == -1)
		panel.Dismiss();
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){		
		panel.AddTempTransitionDelegate(unpauseGame);
		panel.Dismiss();
		}

	
	}
	

	
	/// <summary>
	/// This only records the step, and its text appears on the next tap, so money.showtut's
	/// playNext(19) shows text 29 on the following tap.
	/// </summary>
	public void playNext(int tutid)
	{
	cont.SetActive(true);
	id = tutid;
	}
	
	public void hideBigCollider()
	{
	bigCollider.SetActive(false);
	}
	
	public void showBigCollider()
	{
	bigCollider.SetActive(true);
	}
	
	private void startNextTut()
	{
	cont.SetActive(false);
	// The big collider is shown for each step and hidden again by steps 9, 10, 11, 18 and 20.
	bigCollider.SetActive(true);
	audio.Stop();
	audio.PlayOneShot(Resources.Load("FX/tutorialBoard", typeof(AudioClip)) as AudioClip);
	SpriteText tutText = transform.GetChild(0).GetComponent<SpriteText>();
	
	// The loader scene reads GameData.levelToLoad and then asynchronously loads Menu; no later
	// branch matches 3.
	if(id == 3) //open the menu with its store open
	{
		GameData.levelToLoad = "Menu";
		GameData.menuStoreIsOpen = 1;
		Application.LoadLevel("loader");
	}
	if(id == 4)
	{
		string tutString = LanguageModule.returnText(8);
		tutText.Text = tutString;
		panel.BringIn();
		GameData.tutorialFlags[4] = 1;
	}
	else if(id == 12)
	{
		string tutString = LanguageModule.returnText(18);
		tutText.Text = tutString;
		panel.BringIn();
		playNext(13);
	}
	else if(id == 13)
	{
		string tutString = LanguageModule.returnText(19);
		tutText.Text = tutString;
		panel.BringIn();
		playNext(14);
		
	}
	else if(id == 14)
	{
		string tutString = LanguageModule.returnText(20);
		tutText.Text = tutString;
		panel.BringIn();
		
		PlayerPrefs.SetInt("shouldShowPot",1);
		// Step 14 ends the 12, 13, 14 chain with id 0, so the next tap dismisses the panel and
		// unpauses the game.
		playNext(0);
		
	}
	else if(id == 9)
	{
		string tutString = LanguageModule.returnText(15);
		bigCollider.SetActive(false);
		tutText.Text = tutString;
		playNext(10);
	}
	else if(id == 10)
	{
		string tutString = LanguageModule.returnText(16);
		bigCollider.SetActive(false);
		tutText.Text = tutString;
		playNext(11);
	}
	else if(id == 11)
	{
		string tutString = LanguageModule.returnText(17);
		tutText.Text = tutString;
		bigCollider.SetActive(false);
		playNext(20);
	}
	else if(id == 20)
	{
		string tutString = LanguageModule.returnText(30);
		tutText.Text = tutString;
		bigCollider.SetActive(false);
		// Steps 4, 18 and 20 leave id unchanged, so another tap shows the same text again.
		GameData.tutorialFlags[9] = 1;
	}
	else if(id == 15)
	{
		string tutString = LanguageModule.returnText(22);
		tutText.Text = tutString;
		GameData.tutorialFlags[10] = 1;
		playNext(16);
	}
	else if(id == 16)
	{
		string tutString = LanguageModule.returnText(23);
		tutText.Text = tutString;
		playNext(17);
	}
	else if(id == 17)
	{
		string tutString = LanguageModule.returnText(24);
		tutText.Text = tutString;
		playNext(0);
		
	}
	else if(id == 18)
	{
		string tutString = LanguageModule.returnText(26);
		hideBigCollider();
		GameData.tutorialFlags[12] = 1;
		tutText.Text = tutString;
	}
	else if(id == 19)
	{
	string tutString = LanguageModule.returnText(29);
	tutText.Text = tutString;
	playNext(3);
	}
	else if(id == 21)
	{
		string tutString = LanguageModule.returnText(33);
		tutText.Text = tutString;
		playNext(22);
	}
	else if(id == 22)
	{
		string tutString = LanguageModule.returnText(34);
		tutText.Text = tutString;
		playNext(23);
	}
	else if(id == 23)
	{
		string tutString = LanguageModule.returnText(35);
		tutText.Text = tutString;
		playNext(24);
	}
	else if(id == 24)
	{
		string tutString = LanguageModule.returnText(36);
		tutText.Text = tutString;
		// Steps 21 to 24 end by dismissing the panel after endTutorial's delay and unpausing.
		endTutorial();
	}
	
	else if(id == 25)
	{
		string tutString = LanguageModule.returnText(102);
		tutText.Text = tutString;
		playNext(0);
	}
		else if(id == 26)
	{
		string tutString = LanguageModule.returnText(104);
		tutText.Text = tutString;
		playNext(27);
	}
		else if(id == 27)
	{
		string tutString = LanguageModule.returnText(105);
		tutText.Text = tutString;
		playNext(28);
	}
		else if(id == 28)
	{
		string tutString = LanguageModule.returnText(106);
		tutText.Text = tutString;
		
		// Step 28 records flag 17 as 2 before the same delayed end.
		GameData.tutorialFlags[17] = 2;
		endTutorial();
	}
	
		else if(id == 29)
	{
		string tutString = LanguageModule.returnText(107);
		tutText.Text = tutString;
		playNext(30);
	}
		else if(id == 30)
	{
		string tutString = LanguageModule.returnText(108);
		tutText.Text = tutString;
		playNext(0);
	}
		else if(id == 31)
	{
		string tutString = LanguageModule.returnText(113);
		tutText.Text = tutString;
		// An id of -1 makes the next tap dismiss the panel without calling unpauseGame.
		playNext(-1);
	}
	}
	
	public void endTutorial()
	{
	StartCoroutine(endTheTutorial(5,true));
	}
	
	public void endTutorialNoUnpause(int wait)
	{
	StartCoroutine(endTheTutorial(wait,false));
	}
	
	public void endTutorial(int wait)
	{
	StartCoroutine(endTheTutorial(wait,true));
	}
	
	private IEnumerator endTheTutorial(int wait, bool unpause)
	{
	// Resetting id first makes a tap during the wait take the dismiss-and-unpause branch.
	id = 0;
	// WaitForSeconds counts scaled time, so multiplying by timeScale gives about wait real
	// seconds: wait 5 at timeScale 0.2 waits 1 scaled second, which is 5 real seconds.
	yield return new WaitForSeconds(wait * Time.timeScale);
	if(unpause)
	{
	panel.AddTempTransitionDelegate(unpauseGame);
	}
	panel.Dismiss();
	}
	
	private void unpauseGame(UIPanelBase pan, EZTransition trans)
	{
	// Restarts the score timer if one is linked, then restores normal time and resumes EZAnimator
	// animations.
	if(scoreScript != null)
	scoreScript.StartTimer(false,false,0.0f);
	
	Time.timeScale = 1f;
	EZAnimator.instance.UnpauseAll();
	}	
	
}
