/*
 * Awards currency: awardMoney adds the amount, multiplied by GameData.fs when asked, saves, and
 * shows the award panel with the base figure. When the panel transition ends, countExtra counts
 * the text up to the multiplied total and dismisses the panel. After that, showtut runs a one-time
 * tutorial that grants a store-dependent bonus. Balance updates from BurstlyManager arrive
 * unmultiplied.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Machine Legos/UI/money")]
public class money : MonoBehaviour
{
	private int initAwemoins;
	public UIPanel awardPanel;
	public UIActionBtn awesomeText;
	private bool multiplied;
	public AudioSource collect;
	public SpriteText userMoney;
	public UIBistateInteractivePanel tutPanel;
	public playNextTut tutScript;

	
	void OnEnable()
	{
		BurstlyManager.BallanceUpdatedEventSuccess += awardMoneyFromBalance;	
	}
	
	void OnDisable()
	{
		BurstlyManager.BallanceUpdatedEventSuccess -= awardMoneyFromBalance;	
	}
	

	void Start () 
	{
	if(userMoney == null)
	return;

		// The "#,##" format turns zero into an empty string, so zero is written as "0" directly.
		if(GameData.dollarsGot != 0)
		userMoney.Text = GameData.dollarsGot.ToString("#,##");
		else
		userMoney.Text = "0";
	}

	public void awardMoney(int money)
	{
		awardMoney(money,true);
	}
	
	private void awardMoneyFromBalance(int balance)
	{
		awardMoney(balance,false);
	}
	
	public void awardMoney(int awesomeoins,bool multi)
	{
		multiplied = multi;
		// With 100 and fs 1.5 the total grows by 150; RoundToInt handles fractional products.
		GameData.dollarsGot += Mathf.RoundToInt(awesomeoins * (multiplied ? GameData.fs : 1));
		GameData.saveState(this);
		
		collect.clip = Resources.Load("FX/money", typeof(AudioClip)) as AudioClip;
		collect.Play();
			
			
		awesomeText.Text = awesomeoins + string.Empty;
		awardPanel.BringIn();

		initAwemoins = awesomeoins;
		awardPanel.AddTempTransitionDelegate(countExtra);
		
	}
	
	private void countExtra(UIPanelBase panelbase, EZTransition eztr)
	{
	// Only the extra above the base is counted: 100 with fs 1.5 gives FloorToInt(150 - 100) = 50
	// steps.
	StartCoroutine(countMultipliedOins(Mathf.FloorToInt((initAwemoins * (multiplied ? GameData.fs : 1) - initAwemoins))));
	}
	
	private IEnumerator countMultipliedOins(int count)
	{
	int restCount = 0;
	
	yield return new WaitForSeconds(1.0f);
		
		if(count>0)
		{
		collect.clip = Resources.Load("FX/collect", typeof(AudioClip)) as AudioClip;
		collect.loop = true;
		collect.Play();	
		while(count>0)
		{
			// Each step waits a tiny time, so the count advances about once per frame while the
			// looping collect sound plays.
			yield return new WaitForSeconds(0.0001f);
			count--;
			restCount++;
			awesomeText.Text = (initAwemoins + restCount) + "[#f6d000]X" + GameData.fs;
		}
		collect.loop = false;
		yield return new WaitForSeconds(2f);
		}
		awardPanel.AddTempTransitionDelegate(showtut);
		awardPanel.Dismiss();
		
		if(userMoney != null)
		{
		if(GameData.dollarsGot != 0)
		userMoney.Text = GameData.dollarsGot.ToString("#,##");
		else
		userMoney.Text = "0";
		}
	}
	
	private void showtut(UIPanelBase pan, EZTransition trans)
	{
		// Flag 13 makes this run once, and it is skipped in the Menu scene; stores 0 to 2 add 225,
		// stores 3 and 4 add 150, and other stores add nothing.
		if(GameData.tutorialFlags[13] == 0 && Application.loadedLevelName != "Menu")
		{
			GameData.tutorialFlags[13] = 1;
		
			SpriteText promotext = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
			string tutString = LanguageModule.returnText(28);
			
			if(GameData.store == 1 || GameData.store == 2 || GameData.store == 0)
			GameData.dollarsGot += 225;
			else if(GameData.store == 3 || GameData.store == 4)
			GameData.dollarsGot += 150;
			if(userMoney != null)
			userMoney.Text = GameData.dollarsGot.ToString("#,##");

			tutScript.showBigCollider();
			promotext.Text = tutString;
			tutPanel.BringIn();
			// Step 19 in playNextTut shows the next text and then leads to step 3, which opens the
			// Menu scene with its store open.
			tutScript.playNext(19);
			
			
			//show where the store button is
			ParticleEmitter starsEmit = GameObject.Find("PointStars").GetComponent<ParticleEmitter>();	
			Transform storeBtn = GameObject.Find("store_btn").transform;
			starsEmit.transform.position = storeBtn.transform.position - new Vector3(0,0,3);
			starsEmit.emit = true;	
			
			
			GameData.saveState(this); 
			
		}
	}
	
	private IEnumerator removePanel(float wait)
	{
	yield return new WaitForSeconds(wait);
	awardPanel.Dismiss();
	}
}
