/*
 * Runs a daily reward pot on the menu screen. Start compares the stored lastdate with today by
 * calendar date. The same day opens the menu or store, the next day shows the pot at its saved
 * level, and any other gap, or no date, restarts at level 1. Collecting pays out by level and
 * resets it to 1, while waiting raises it. Both actions save today's date and the level, then show
 * the login panel or the menu or store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class awesomePot : MonoBehaviour
{
	public UIPanel menu1;
	public UIPanel thisPanel;
	public UIPanel loginPanel;
	public UIActionBtn beAwesomer;
	public UIActionBtn collect;
	public GameObject[] awesomePanel;
	private int moneyToMove;
	private DateTime currentDate;
	private DateTime lastdate;
	private int potNum;
	public menuFunctions menuScript;
	public UIBistateInteractivePanel tutPanel;
	private void Start()
	{
		// A shouldShowPot of 0, which is also what an unset key reads as, skips the pot entirely.
		if (PlayerPrefs.GetInt("shouldShowPot") == 0)
		{
			this.showTut();
			// A nonzero menuStoreIsOpen opens the store instead of menu1, and the flag is cleared
			// so the request is served only once.
			if (GameData.menuStoreIsOpen == 0)
			{
				this.menu1.BringIn();
			}
			else
			{
				this.menuScript.openStore();
				GameData.menuStoreIsOpen = 0;
			}
			return;
		}
		this.currentDate = DateTime.Now;
		if (PlayerPrefs.GetString("lastdate") == string.Empty)
		{
			this.firstDay();
			return;
		}
		// lastdate holds DateTime.ToBinary as a decimal string, written by awesomerPot and
		// collectpot.
		long dateData = Convert.ToInt64(PlayerPrefs.GetString("lastdate"));
		DateTime d = DateTime.FromBinary(dateData);
		// Calendar dates are compared. Same day does nothing, the calendar next day continues the
		// pot, and any other gap restarts it.
		if (d.Date == this.currentDate.Date)
		{
			if (GameData.menuStoreIsOpen == 0)
			{
				this.menu1.BringIn();
			}
			else
			{
				this.menuScript.openStore();
				GameData.menuStoreIsOpen = 0;
			}
			this.showTut();
			if (GameData.debug)
			{
				MonoBehaviour.print("DEBUG POT: Same day. Doing Nothing");
			}
		}
		else if (d.Date.AddDays(1) == this.currentDate.Date)
		{
			if (GameData.debug)
			{
				MonoBehaviour.print("DEBUG POT: Next day!!!");
			}
			this.nextDay();
		}
		else
		{
			if (GameData.debug)
			{
				MonoBehaviour.print("DEBUG POT: First day!!!");
			}
			this.firstDay();
		}
	}
	private void firstDay()
	{
		this.thisPanel.BringIn();
		BurstlyAndroid.hideADBanner();
		this.potNum = 1;
		this.awesomePanel[1].animation.Play("awesomepanel1");
		PlayerPrefs.SetInt("RandomStrangers", 5);
	}
	private void nextDay()
	{
		this.thisPanel.BringIn();
		BurstlyAndroid.hideADBanner();
		// A missing potNum reads as 0 and is treated as level 1.
		this.potNum = PlayerPrefs.GetInt("potNum");
		if (this.potNum == 0)
		{
			this.potNum = 1;
		}
		// Panels 1 through potNum are animated. For example, potNum 3 plays awesomepanel1, 2 and
		// 3, so awesomePanel needs at least potNum + 1 entries.
		for (int i = 1; i < this.potNum + 1; i++)
		{
			this.awesomePanel[i].animation.Play("awesomepanel" + i);
		}
		// At level 5 the wait button is scaled to zero, leaving collect as the only choice.
		if (this.potNum == 5)
		{
			this.beAwesomer.transform.localScale = Vector3.zero;
		}
		PlayerPrefs.SetInt("RandomStrangers", 5);
	}
	private void awesomerPot()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("day", this.potNum.ToString());
		FlurryBinding.logEventWithParameters("Wait for more", dictionary, false);
		this.potNum++;
		PlayerPrefs.SetString("lastdate", DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetInt("potNum", this.potNum);
		this.thisPanel.Dismiss();
		bool flag = FacebookAndroid.isSessionValid();
		// The login panel appears only if the player has not opted out and no Facebook session is
		// valid. Otherwise the menu or store opens, with the banner unless adsFree is set.
		if (PlayerPrefs.GetInt("dontShowLogin") == 0 && !flag)
		{
			this.loginPanel.BringIn();
		}
		else
		{
			if (GameData.menuStoreIsOpen == 0)
			{
				this.menu1.BringIn();
				if (GameData.adsFree == 0)
				{
					BurstlyAndroid.showADBanner();
				}
			}
			else
			{
				this.menuScript.openStore();
				GameData.menuStoreIsOpen = 0;
			}
			this.showTut();
		}
	}
	private void collectpot()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("day", this.potNum.ToString());
		FlurryBinding.logEventWithParameters("Collect now", dictionary, false);
		// Payout by level is 1 gives 50, 2 gives 150, 3 gives 300, 4 gives 600 and 5 gives 1200.
		// Any other level leaves moneyToMove unchanged.
		switch (this.potNum)
		{
		case 1:
			this.moneyToMove = 50;
			break;
		case 2:
			this.moneyToMove = 150;
			break;
		case 3:
			this.moneyToMove = 300;
			break;
		case 4:
			this.moneyToMove = 600;
			break;
		case 5:
			this.moneyToMove = 1200;
			break;
		}
		GameData.dollarsGot += this.moneyToMove;
		this.potNum = 1;
		PlayerPrefs.SetString("lastdate", DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetInt("potNum", this.potNum);
		if (GameData.debug)
		{
			MonoBehaviour.print("DEBUG POT: Saving this date to prefs: " + DateTime.Now);
		}
		this.thisPanel.Dismiss();
		GameData.saveState(this);
		bool flag = FacebookAndroid.isSessionValid();
		if (PlayerPrefs.GetInt("dontShowLogin") == 0 && !flag)
		{
			this.loginPanel.BringIn();
		}
		else
		{
			if (GameData.menuStoreIsOpen == 0)
			{
				this.menu1.BringIn();
				if (GameData.adsFree == 0)
				{
					BurstlyAndroid.showADBanner();
				}
			}
			else
			{
				this.menuScript.openStore();
				GameData.menuStoreIsOpen = 0;
			}
			this.showTut();
		}
	}
	private void showTut()
	{
		SpriteText component = this.tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
		// The first tutorial text is shown once, when its flag is 0 and dollarsGot is at least
		// 300, and then the flag is set.
		if (GameData.tutorialFlags[0] == 0 && GameData.dollarsGot >= 300)
		{
			string text = LanguageModule.returnText(1);
			component.Text = text;
			this.tutPanel.BringIn();
			GameData.tutorialFlags[0] = 1;
		}
	}
	private void dontShowLogin()
	{
		PlayerPrefs.SetInt("dontShowLogin", 1);
		this.loginPanel.Dismiss();
		if (GameData.menuStoreIsOpen == 0)
		{
			this.menu1.BringIn();
		}
		else
		{
			this.menuScript.openStore();
			GameData.menuStoreIsOpen = 0;
		}
		this.showTut();
	}
	private void closeLogin()
	{
		this.loginPanel.Dismiss();
		if (GameData.menuStoreIsOpen == 0)
		{
			this.menu1.BringIn();
		}
		else
		{
			this.menuScript.openStore();
			GameData.menuStoreIsOpen = 0;
		}
		this.showTut();
	}
}
