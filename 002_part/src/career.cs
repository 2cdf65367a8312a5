/*
 * Builds the career level-select screen. On start it reads the career level XML, preferring a
 * saved copy in persistent data over the bundled resource. It counts open and total levels per
 * course against the player's fame, keeps every level in memory and sums the high scores into the
 * game score. showCourses fills the scroll list with one panel per course; picking a course
 * replaces them with that course's level cards, which the showCourseLevels coroutine adds a few at
 * a time. listID records which of the two views is showing, so Back returns to the courses or
 * leaves for the menu. Open levels load through the loading panel's transition; locked ones offer
 * an unlock purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class career : MonoBehaviour
{
	/// <summary>
	/// Taken from this same GameObject in Start; both views are built into it and cleared from it.
	/// </summary>
	UIScrollList scrollList;
	public messenger Messenger;
	
	public   Notifications notifications;
	
	public   GameObject backBtn;
	public   GameObject menuBtn;
	
	public	 AudioSource clickSound;
    public AudioSource musicSound;

	public	 GameObject itemObj;
	public	 GameObject lockedObj;
	public	 GameObject presentObj;
	public   GameObject courseObj;

	public	 UIPanel loading;
	/// <summary>
	/// Count of cards added in the current level view; only locked and open regular levels raise
	/// it, and its parity decides when showCourseLevels pauses.
	/// </summary>
	private int levelNum;
	/// <summary>
	/// Scroll list count right after the latest open regular level card was added, i.e. that card's
	/// one-based position in the list.
	/// </summary>
	public	 int lastLevelOpened;
	
	/// <summary>
	/// initLevels sets this to 1 on its first run and returns at once on any later run.
	/// </summary>
	private int inited;
	/// <summary>
	/// When 1, initLevels stops before adding the next level's card.
	/// </summary>
	public	 int breakLevelLoading;
	
	public	 UIPanel profile;
	/// <summary>
	/// Every level parsed in Start, in XML order; showCourseLevels filters it by course name.
	/// </summary>
	List<level> levels = new List<level>(); 
    /// <summary>
    /// Raw XML text; Start empties it once the levels and courses are built.
    /// </summary>
    string xml;
    /// <summary>
    /// One entry per distinct course name, in the order each course first appears in the XML.
    /// </summary>
    List<courseClass> courses = new List<courseClass>(); 
	/// <summary>
	/// 1 while the course panels show, 2 while one course's level cards show.
	/// </summary>
	private int listID;
	
	public	 facebookFriendLists facebookScript;
	public	 UIPanel friendlist;
	public   GameObject badge;
	
	/// <summary>
	/// Both purchase events are subscribed here and removed in OnDisable, so the handlers run only
	/// while this component is enabled.
	/// </summary>
	void OnEnable()
	{
		AmazonIAPManager.purchaseSuccessfulEvent += HandleAmazonIAPManagerpurchaseSuccessfulEvent;
		IABAndroidManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
		
		BurstlyAndroid.logEvent("LevelSelect");
	}
	
	/// <summary>
	/// Loading the level-select scene again rebuilds both lists from scratch through Start.
	/// </summary>
	void HandleAmazonIAPManagerpurchaseSuccessfulEvent (AmazonReceipt obj)
	{
		Application.LoadLevel("levelSelect");
	}
	
	void HandleIABAndroidManagerpurchaseSucceededEvent (string obj)
	{
		Application.LoadLevel("levelSelect");
	}
	
	/// <summary>
	/// Same scene reload for a callback that takes a product id, receipt and quantity and ignores
	/// all three.
	/// </summary>
	void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
	{
		Application.LoadLevel("levelSelect");
	}
	void OnDisable()
	{
		AmazonIAPManager.purchaseSuccessfulEvent -= HandleAmazonIAPManagerpurchaseSuccessfulEvent;
		IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
	}
	
	/// <summary>
	/// timeScale is reset to 1 because the card coroutines wait with WaitForSeconds, which uses
	/// scaled time and would stall at 0; music then follows GameData.musicState, where 0 means off.
	/// </summary>
	void Awake() {
		Time.timeScale = 1;
		if (GameData.musicState == 0) {
			musicSound.Stop();
		} 
		else {
			musicSound.Play();
		}		
	}
	
	void updateCareerLevels() {
		print("DEBUG: CareerLevels Updated version found - Updating Career Levels");
	}

	void Update () {
		//android Back button to Menu
		if (Input.GetKeyUp(KeyCode.Menu)) {
			goMenu();
		}
		// Escape is the Android back key: from a course's levels (listID 2) it returns to the
		// courses, anywhere else it leaves for the menu.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (listID == 2) {
				goBack();
			} 
			else {
				goMenu();
			}
		}
	}
    void Start()
    {
		// PlayerPrefs.GetInt returns 0 for a missing key, and the counter rises each time the hint
		// shows, so it appears on the first four visits only.
		if(PlayerPrefs.GetInt("famePointsAlert") < 4) {
			Messenger.message(1, "By [#ffff00]completing objectives[#ffffff] in levels you earn [#ffff00]fame points[#ffffff]. Fame points [#ffff00]unlock[#ffffff] more levels.");
			
			PlayerPrefs.SetInt("famePointsAlert", PlayerPrefs.GetInt("famePointsAlert")+1);
		}
        scrollList = GetComponent<UIScrollList>();

        // The saved copy in persistent data wins; only when it is absent is the bundled
        // careerLevels resource used.
        GameData.theSourceFile = new System.IO.FileInfo(Application.persistentDataPath + "/careerLevels.txt");
        if (GameData.theSourceFile != null && GameData.theSourceFile.Exists)
        {
			string txt = Streams.Read(Application.persistentDataPath + "/careerLevels.txt");
            xml = txt;
        }
        else {
			TextAsset t = Resources.Load("careerLevels", typeof(TextAsset)) as TextAsset;
            xml = t.text;
        }
        GameData.theSourceFile = null;
        if (xml == null) Debug.Log("careerLevels.txt not found or not readable");

        XMLParser parser = new XMLParser();
        XMLNode node = parser.Parse(xml);

        XMLNodeList Levels = node.GetNodeList("careerLevels>0>level");
        // Reset before summing so the score holds only the high scores of this load.
        GameData.gameScore = 0;
        // 1 means no existing course matched the current level yet; after a match it is set back
        // to 1 so the next level starts its search fresh.
        int foundC = 1;
        foreach (XMLNode objectNode in Levels)
        {
            string id = objectNode["@id"] as string;
            string course = objectNode["@course"] as string;
            // int.Parse throws on a missing or non-numeric fame attribute, which ends Start before
            // any list is drawn.
            int fame = int.Parse(objectNode["@fame"] as string);
			
			// fill up the course list with open/closed levels
                foreach (courseClass c in courses)
                {
                    // A level counts as open when its fame requirement is at most the player's
                    // fame, or when all levels are unlocked and its id doesn't contain
                    // "challenge". Example: fame 12, player fame 10, unlockedAll 1: "beach5"
                    // opens, "challenge3" stays closed.
                    if (c.name == course)
                    {
                        c.levelsAll += 1;
                        // fame or challenges with all levels opened
                        if (fame <= GameData.fame || (GameData.unlockedAll == 1 && id.IndexOf("challenge") < 0))  
                        {
                            c.levelsOpen += 1;
                        }
                        foundC = 0;
                    }
                }
                // The first level of a course creates its entry with one level in total and one or
                // zero open by the same test.
                if (foundC == 1) // no course found - create new
                {
                    courseClass cc;
                    if (fame <= GameData.fame || (GameData.unlockedAll == 1 && id.IndexOf("challenge") < 0))  // fame or all levels opened
                    {
                        cc = new courseClass(course, 1, 1);
                    }
                    else
                    {
                        cc = new courseClass(course, 1, 0);
                    }
                    courses.Add(cc);
                }
                else
                {
                    foundC = 1;
                }

				// load level in its informations
				level l = new level(
	                objectNode["@id"] as string,
					int.Parse(objectNode["@fame"] as string),
					course,
	                objectNode["@status"] as string,
	                objectNode["@timetrial"] as string,
	                objectNode["@allcoins"] as string,
	                objectNode["@alllandings"] as string,
	                objectNode["@comboscore"] as string,
	                objectNode["@highscore"] as string,
	                float.Parse(objectNode["@besttime"] as string),
	                objectNode["@levelname"] as string
					);
					levels.Add(l);
                    // Commas are stripped before int.Parse, so a high score of "12,500" adds 12500
                    // to gameScore.
                    string stripedString = l.highscore.Replace(",", string.Empty);
                    GameData.gameScore += int.Parse(stripedString);
			}
         // The profile panel's score is refreshed only after every level has been summed.
         profile.GetComponent<profile>().setScore();
         Levels = null;	
         xml = string.Empty;
         // showCourses reads the courses list, so it must run after the parse loop has filled it.
         showCourses();
		
		BurstlyAndroid.hideADBanner();
		BurstlyAndroid.hideActivity();
    }


    void showCourses()
    {
        // A course's level cards may still be coming in; they stop before the list is redrawn.
        StopAllCoroutines();
        scrollList.ClearList(true);
        scrollList.snap = false;
        backBtn.SetActive(false);
        punchShow(menuBtn);
		
		// Update and goBack read listID 1 as the course view.
		listID = 1;
		
		UIListItem newItem;
		// Alternates 0, 1, 0, 1 and adds to each panel's local z, so the first panel moves by 0,
		// the second by 1, the third by 0, and neighbours sit at different depths.
		int test = 0;
		foreach (courseClass c in courses) {
			// The panel prefab is the resource named after the course under coursesPanels.
			GameObject hum = Resources.Load("coursesPanels/" + c.name, typeof(GameObject)) as GameObject;
			newItem = scrollList.CreateItem(hum) as UIListItem;
			SpriteText txt = newItem.transform.GetComponentInChildren<SpriteText>();
			// Label shows open over total, e.g. "3/8".
			txt.Text = c.levelsOpen.ToString() + "/" + c.levelsAll.ToString();
			newItem.transform.localPosition += new Vector3(0,0,test);
			test++;
			if (test == 2) {
				test = 0;
			}
			// selected() matches this course name against courses to open that course's levels.
			newItem.Data = c.name;
		}
    }
    void punchShow(GameObject btn)
    {
        btn.SetActive(true);
    }


      /// <summary>
      /// Coroutine that adds one card per stored level of the chosen course, in XML order: a locked
      /// card, a challenge card or a full card for an open regular level. showCourses stops it if
      /// the player goes back before it finishes.
      /// </summary>
      IEnumerator showCourseLevels(string courseSelected)
    {
        scrollList.snap = false;
        levelNum = 0;
        foreach (level storedLevel in levels)
        {
            if (storedLevel.course == courseSelected)
            {
                int fame = storedLevel.fame;
                string id = storedLevel.id;
					// earlylevel is false on every pass, so the lock test rests on fame, type and
					// unlockedAll alone.
					bool earlylevel = false;
					// Waits 0.05 s before a card whenever levelNum is even; only regular levels
					// raise it, so they arrive about two per pause, while a run of challenge cards
					// waits before each one as long as the count stays even.
					if(levelNum % 2 == 0) {
			            yield return new WaitForSeconds(0.05f);
			        }
				
					UIListItemContainer newItem;
			        // Only regular levels are shown locked, and never when everything is unlocked.
			        // Example: fame 15 against player fame 9 gives a locked card labelled 15.
			        if ((fame > GameData.fame) && storedLevel.type == 0 && GameData.unlockedAll != 1 && !earlylevel)
			        {
			            newItem = scrollList.CreateItem(lockedObj) as UIListItemContainer;
			            ((newItem.transform.GetChild(4)).GetComponent<SpriteText>() as SpriteText).Text = "[#ffff00]" + fame.ToString();
			            levelNum++;
			            // The fame shortfall, 6 in that example, is the number selected() quotes
			            // in the unlock prompt.
			            newItem.Data = (fame - GameData.fame);
						((newItem.transform.GetChild(5)).GetComponent<SpriteText>()).Text = storedLevel.id;
						setImg(newItem,id);
						newItem.transform.GetChild(0).transform.localScale = new Vector3(1,1,1);
			        }
			        else if (fame > GameData.fame && storedLevel.type == 1)
			        {
			            // A challenge whose fame is above the player's shows as a locked present
			            // card, even when all levels are unlocked.
			            newItem = scrollList.CreateItem(presentObj) as UIListItemContainer;
			            ((newItem.transform.GetChild(2)).GetComponent<SpriteText>() as SpriteText).Text = "[#ffff00]" + fame.ToString();
			            ((newItem.transform.GetChild(3)).GetComponent<SpriteText>()).Text = "[#ffffff]Locked";
						setImg(newItem,id);            
			        }
			        else
			        {
			            // Reached when the fame requirement is met, or for a regular level when
			            // all levels are unlocked.
			            if (storedLevel.type == 1)
			            {
			                string status = storedLevel.status;
			                newItem = scrollList.CreateItem(presentObj) as UIListItemContainer;
			                if (status == "pending")
			                {
			                    ((newItem.transform.GetChild(2)).GetComponent<SpriteText>() as SpriteText).Text = "[#ffff00]go";
			                    ((newItem.transform.GetChild(3)).GetComponent<SpriteText>()).Text = "[#ffffff]" + id;
			                    // Only a pending challenge carries its level as Data; a completed
			                    // one gets no Data.
			                    newItem.Data = storedLevel;
			                }
			                else
			                {
			                    ((newItem.transform.GetChild(2)).GetComponent<SpriteText>() as SpriteText).Text = "[#ffff00]";
			                    ((newItem.transform.GetChild(3)).GetComponent<SpriteText>()).Text = "[#ffffff]completed";
			                    
			                }
							setImg(newItem,id);
			            }
			            else
			            {
			                levelNum++;
			                newItem = scrollList.CreateItem(itemObj) as UIListItemContainer;
							setImg(newItem,id);
			                string timetrial = storedLevel.timetrial;
			                checkObjective(timetrial, "timetrial", newItem);
                            string allcoins = storedLevel.allcoins;
			                checkObjective(allcoins, "allcoins", newItem);
			                string alllandings = storedLevel.alllandings;
			                checkObjective(alllandings, "alllandings", newItem);
                            string comboScore = storedLevel.comboscore;
			                checkObjective(comboScore, "comboscore", newItem);
                            string highscore = storedLevel.highscore;
			                setTxt("Score", highscore, "[#ffffff]", newItem);
                            // A level with no high score hides its challenge element.
                            if (highscore == "0")
                            {
                                newItem.GetElement("challenge").gameObject.SetActive(false);
                            }
			                string levelname = storedLevel.name;
			                setTxt("levelName", "\"" + levelname + "\"", "", newItem);
			                setTxt("levelNameShadow", "\"" + levelname + "\"", "", newItem);
                            string timetext = "";
			                float roundedRestSeconds = storedLevel.besttime;
                            // 180 is treated as no recorded time and shows 0:00:00. Otherwise 83.5
                            // gives minutes 1, seconds 23 and hundredths 50, shown as "1:23:50".
                            if (roundedRestSeconds != 180) {
                                int displaySeconds = ((int)roundedRestSeconds) % 60;
                                int displayMinutes = ((int)roundedRestSeconds) / 60;
                                int fractions = ((int)(roundedRestSeconds * 100)) % 100;
                                timetext = string.Format("{0:0}:{1:00}:{2:00}", displayMinutes, displaySeconds, fractions);
                            }
                            else {
                                timetext = "0:00:00";
                            }
			                setTxt("Time", timetext, "[#ffffff]", newItem);
			                newItem.Data = storedLevel;
			                // Recorded after the card is added, so it equals that card's position
			                // in the list.
			                lastLevelOpened = scrollList.Count;
			            }
			        }
			        // Each card gets a random tilt of -4 to 4 degrees about z.
			        newItem.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-4.0f, 4.0f));
            }
        }
    }
	
    /// <summary>
    //first time levels are inited
    /// </summary>
    /// 
    IEnumerator initLevels()
    {
        print("// Initializing levels");

        // Returning here on any call after the first keeps the list from being filled twice.
        if (inited == 1) yield break;

        inited = 1;


        XMLParser parser = new XMLParser();
        XMLNode node = parser.Parse(xml);
        print(xml);

        GameData.gameScore = 0;
        XMLNodeList Levels = node.GetNodeList("careerLevels>0>level");
        foreach (XMLNode objectNode in Levels)
        {
            // Checked once per level, before that level's 0.01 s wait.
            if (breakLevelLoading == 1)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.01f);
			
			UIListItemContainer newItem;
			string id = objectNode["@id"] as string;
			string fame = objectNode["@fame"] as string;
            string course = objectNode["@course"] as string;
			
			if(int.Parse(fame) > GameData.fame && id.IndexOf("challenge") < 0) {
	            newItem = scrollList.CreateItem(lockedObj) as UIListItemContainer;
	            ((newItem.transform.GetChild(3)).GetComponent<SpriteText>() as SpriteText).Text = "[#ffff00]" + fame;
	            newItem.Data = (int.Parse(fame) - GameData.fame);
	            levelNum++;
				// levelNum counts locked and open regular levels together; numbers below 10 get a
				// leading zero, so "LEVEL 07" but "LEVEL 12".
				if(levelNum < 10) {
	            	((newItem.transform.GetChild(4)).GetComponent<SpriteText>()).Text = "LEVEL 0" + levelNum;
				} else {
					((newItem.transform.GetChild(4)).GetComponent<SpriteText>()).Text = "LEVEL " + levelNum;
				}
				// The course picks the locked card's background: beach shows child 0 and docks
				// child 2, both hiding child 1; stadium keeps the prefab's default.
				switch (course){
					case "beach":
						newItem.transform.GetChild(0).transform.localScale = new Vector3(1,1,1);
						newItem.transform.GetChild(1).transform.localScale = new Vector3(0,0,0);
						break;
					case "docks":
						newItem.transform.GetChild(2).transform.localScale = new Vector3(1,1,1);
						newItem.transform.GetChild(1).transform.localScale = new Vector3(0,0,0);
						break;
					case "stadium":
						break;
				}
			} else if (int.Parse(fame) > GameData.fame && id.IndexOf("challenge") >= 0) {
	            newItem = scrollList.CreateItem(presentObj) as UIListItemContainer;
	            ((newItem.transform.GetChild(2)).GetComponent<SpriteText>() as SpriteText).Text = "[#ffff00]" + fame;
	            ((newItem.transform.GetChild(3)).GetComponent<SpriteText>()).Text = "[#ffffff]Locked";
				setImg(newItem,id);
			} else if (int.Parse(fame) <= GameData.fame && id.IndexOf("challenge") >= 0) {
	            string status = objectNode["@status"] as string;
	            newItem = scrollList.CreateItem(presentObj) as UIListItemContainer;
	            if (status == "pending")
	            {
	                ((newItem.transform.GetChild(2)).GetComponent<SpriteText>() as SpriteText).Text = "[#ffff00]go";
	                ((newItem.transform.GetChild(3)).GetComponent<SpriteText>()).Text = "[#ffffff]" + id;
	                // Here Data is the id string rather than a level object.
	                newItem.Data = id;
	            }
	            else
	            {
	                ((newItem.transform.GetChild(2)).GetComponent<SpriteText>() as SpriteText).Text = "[#ffff00]";
	                ((newItem.transform.GetChild(3)).GetComponent<SpriteText>()).Text = "[#ffffff]completed";
	                
	            }
				setImg(newItem,id);
			} else {
				levelNum++;
                newItem = scrollList.CreateItem(itemObj) as UIListItemContainer;
				setImg(newItem,id);
                string timetrial = objectNode["@timetrial"] as string;
                checkObjective(timetrial, "timetrial", newItem);
                string allcoins = objectNode["@allcoins"] as string;
                checkObjective(allcoins, "allcoins", newItem);
                string alllandings = objectNode["@alllandings"] as string;
                checkObjective(alllandings, "alllandings", newItem);
                string comboScore = objectNode["@comboscore"] as string;
                checkObjective(comboScore, "comboscore", newItem);
                string highscore = objectNode["@highscore"] as string;
                setTxt("Score", highscore, "[#fabe29]", newItem);
                print(highscore);
                if (highscore == "0")
                {
                    newItem.GetElement("Challenge").gameObject.SetActive(false);
                }
                string stripedString = highscore.Replace(",", string.Empty);
                GameData.gameScore += int.Parse(stripedString);
                float roundedRestSeconds = float.Parse(objectNode["@besttime"] as string);
                int displaySeconds = ((int)roundedRestSeconds) % 60;
                int displayMinutes = ((int)roundedRestSeconds) / 60;
                int fractions = ((int)(roundedRestSeconds * 100)) % 100;
                // Same minutes, seconds and hundredths format as in showCourseLevels, without the
                // 180 no-time case.
                string timetext = string.Format("{0:0}:{1:00}:{2:00}", displayMinutes, displaySeconds, fractions);
                setTxt("Time", timetext, "[#fabe29]", newItem);
                string levelname = objectNode["@levelname"] as string;
                setTxt("levelname", levelname, "", newItem);
                newItem.Data = id;
                lastLevelOpened = scrollList.Count;
			}
            newItem.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-4.0f, 4.0f));
        }
        // The score goes to the "gamescores" leaderboard only when the local user is signed in;
        // the callback just logs the result.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(GameData.gameScore, "gamescores", success =>
            {
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            });
        }
    }

    /// <summary>
    /// Like setImg, but first switches the img child's material to the shader named "BW".
    /// </summary>
    void setImgBW(UIListItemContainer newItem, string id)
    {
        Shader shader = Shader.Find("BW");
        var uvRect = new Rect(0, 0, 1, 1);
        ((newItem.transform.FindChild("img").GetComponent<MeshRenderer>() as MeshRenderer)).material.shader = shader;
        SimpleSprite lvlImg = (newItem.transform.FindChild("img").GetComponent<SimpleSprite>()) as SimpleSprite;
        if (lvlImg != null)
        {
            lvlImg.SetTexture((Resources.Load("lvlimages/" + id, typeof(Texture2D))) as Texture2D);
            lvlImg.SetUVs(uvRect);
        }
    }
    /// <summary>
    /// Loads lvlimages/&lt;id&gt; from Resources and sets UVs 0,0 to 1,1 so the whole texture
    /// shows; nothing changes if img has no SimpleSprite.
    /// </summary>
    void setImg(UIListItemContainer newItem, string id)
    {
        var uvRect = new Rect(0, 0, 1, 1);
        SimpleSprite lvlImg = (newItem.transform.FindChild("img").GetComponent<SimpleSprite>()) as SimpleSprite;
        if (lvlImg != null)
        {
            lvlImg.SetTexture((Resources.Load("lvlimages/" + id , typeof(Texture2D))) as Texture2D);
            lvlImg.SetUVs(uvRect);
        }
    }
    /// <summary>
    /// The color tag is prefixed to the text; the child is found by name.
    /// </summary>
    void setTxt(string who, string whattxt, string color, UIListItemContainer newItem)
    {
        SpriteText txt = (newItem.transform.FindChild(who).GetComponent<SpriteText>()) as SpriteText;
        if (txt != null)
        {
            txt.Text = color + whattxt;
        }
    }

    /// <summary>
    /// "1" sets radio state 0 and "0" sets state 1; any other value, including a missing attribute,
    /// scales the objective to zero to hide it. The control is then disabled, so it only displays.
    /// </summary>
    void checkObjective(string status, string objective, UIListItemContainer newItem)
    {
        if (status == "1")
        {
            ((newItem.transform.FindChild(objective).GetComponent<UIRadioBtn>() as AutoSpriteControlBase) as UIRadioBtn).SetState(0);
        } else if ( status == "0")
        {
			((newItem.transform.FindChild(objective).GetComponent<UIRadioBtn>() as AutoSpriteControlBase) as UIRadioBtn).SetState(1);
        } else
		{
            newItem.transform.FindChild(objective).localScale = new Vector3(0,0,0);
		}
        (newItem.transform.FindChild(objective).GetComponent<UIRadioBtn>() as AutoSpriteControlBase).controlIsEnabled = false;
    }

    /// <summary>
    /// The click sound plays whenever effects are on, but the view changes only from a course's
    /// levels.
    /// </summary>
    void goBack()
    {
		if(GameData.soundFXState == 1) {
			clickSound.Play();
		}
        if (listID == 2)  // back from a single course level list to all levels list
        {
            showCourses();
        }
    }

    /// <summary>
    /// The activity indicator is shown before the Menu scene starts loading.
    /// </summary>
    void goMenu()
    {
		BurstlyAndroid.showActivity();
        if(GameData.soundFXState == 1) {
			clickSound.Play();
		}
        Application.LoadLevel("Menu");
    }

    void closeFBpanel()
    {
        friendlist.Dismiss();
    }

    void alertButtonClicked(string text)
    {
        if (text == "Yes")
        {
        }
    }

    /// <summary>
    /// GameData.store picks the purchase backend, 1 or 2, and always buys the bundle of the second
    /// storeMoneys entry; the alert is then closed and the course panels redrawn.
    /// </summary>
    void clickedYes()
    {
		if(GameData.store == 1) {
			IABAndroid.purchaseProduct(GameData.storeMoneys[1].storeBundleID);
		}
		else if(GameData.store == 2) {
			AmazonIAP.initiatePurchaseRequest(GameData.storeMoneys[1].storeBundleID);
		}
        notifications.Dismiss();
        showCourses();
    }

    void clickedNo()
    {
        notifications.Dismiss();
    }

    /// <summary>
    /// Checks run in order: no click, a locked card, a control with Data (a course panel) and then
    /// a card whose container has Data (a level card).
    /// </summary>
    void selected()
    {
        if (scrollList.LastClickedControl == null)
        {
			print("null selection");
			return;
		}
        if (scrollList.LastClickedControl.name == "locked")
        {
            notifications.showAlertWithButtons("Fame Points Needed", "Complete " + scrollList.LastClickedControl.Container.Data + " more objectives to unlock this level, or you can unlock all levels now.", new string[] { "Unlock", "Play" }, this, "clickedYes", "clickedNo");
        }
        else if (scrollList.LastClickedControl.Data != null)
        {
            string listSelected = scrollList.LastClickedControl.Data.ToString();
            scrollList.ClearList(true);
            foreach (courseClass c in courses)
            {
                if (listSelected == c.name)
                {
                    StartCoroutine(showCourseLevels(c.name));
                    listID = 2;
                    menuBtn.SetActive(false);
                    punchShow(backBtn);
					if(GameData.soundFXState == 1) {
						clickSound.Play();
					}
                    break;
                }
            }
        } else if (scrollList.LastClickedControl.Container.Data != null) {
			// On a control named "challenge" the level's id, best time and comma-free high score
			// go to the friends list, logging in first when no session is valid.
			if (scrollList.LastClickedControl.name != "challenge") {
				if(GameData.soundFXState == 1) {
                	clickSound.Play();
				}
                // load runs as the loading panel's transition delegate, so the scene changes once
                // that panel is brought in.
                loading.BringIn();
                loading.AddTempTransitionDelegate(load);
			} else {
				level tempLevel = scrollList.LastClickedControl.Container.Data as level;
				if (FacebookAndroid.isSessionValid())
	            {
	               facebookScript.showFBFriendsList(tempLevel.id, tempLevel.besttime, tempLevel.highscore.Replace(",", string.Empty));
	            }
	            else
	            {
	               facebookScript.login(tempLevel.id, tempLevel.besttime, tempLevel.highscore.Replace(",", string.Empty));
	            }				
			}
        }
    }
    /// <summary>
    /// Reads the level id from the clicked card's container Data, marks the game as career, clears
    /// the main camera and loads the loader scene.
    /// </summary>
    void load(UIPanelBase panel, EZTransition tranz)
    {

        GameData.levelToLoad = (scrollList.LastClickedControl.Container.Data as level).id;        
        GameData.Type = GameData.levelType.career;
		
        Camera.mainCamera.DoClear();
        Application.LoadLevel("loader");
    }

    void scrollListDel(IUIObject prms)
    {

    }

    /// <summary>
    /// Brings in the UIPanel on this object's parent.
    /// </summary>
    void bringIn()
    {
        transform.parent.GetComponent<UIPanel>().BringIn(); 
    }
    /// <summary>
    /// Dismisses the UIPanel on this object's parent.
    /// </summary>
    void levelSelectReturn()
    {
        transform.parent.GetComponent<UIPanel>().Dismiss();
    }



    /// <summary>
    /// Per-course totals built in Start; levelsOpen never exceeds levelsAll because both rise on
    /// the same level.
    /// </summary>
    public class courseClass
    {
        public string name;
        public int levelsAll;
        public int levelsOpen;
        public courseClass(string name, int levelsAll, int levelsOpen)
        {
            this.name = name;
            this.levelsAll = levelsAll;
            this.levelsOpen = levelsOpen;
        }
    }
    /// <summary>
    /// One level's XML attributes; type is 1 when the id contains "challenge" anywhere, so
    /// "beach_challenge2" gives 1 and "beach2" gives 0, and objective flags and high score stay
    /// strings.
    /// </summary>
    public class level
    {
        public int type;
		public string id;
		public string name;
		public int fame;
		public string course;
		public string status;
		public string timetrial;
		public string allcoins;
		public string alllandings;
		public string comboscore;
		public string highscore;
		public float besttime;
		
		public level(string id, int fame, string course, string status, string timetrial, string allcoins, string alllandings, string comboscore, string highscore, float besttime, string name)
		{
			if (id.IndexOf("challenge") > -1)
			{
				type = 1;
			} else {
				type = 0;
			}
			this.id = id;
			this.fame = fame;
			this.course = course;
			this.status = status;
			this.timetrial = timetrial;
			this.allcoins = allcoins;
			this.alllandings = alllandings;
			this.comboscore = comboscore;
			this.highscore = highscore;
			this.besttime = besttime;
			this.name = name;
		}
	}
} 
