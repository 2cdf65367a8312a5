using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Collects tricks into a combo, banks it after a quiet window and runs the level timer. killed ==
/// 1 drops tricks and empties the combo instead of scoring it.
/// </summary>
public class scoreCount : MonoBehaviour {
	public                  SpriteText                      scoreTxt, timerTxt, comboTxt;
	
	// Time related values.
	public                  int                             countDownSeconds;
	private                 float                           startTime;
	public                  float                           restSeconds;
	public                  int                             roundedRestSeconds;
	private                 int                             displaySeconds, displayMinutes, displayFractions;
	
	/// <summary>
	/// Magic numbers related to score and score feedback.
	/// </summary>
	private                 GameObject                      scoreGO;
	public                  List<trick>                     comboList = new List<trick>();
	private                 float                           comboTimeWindow;
	private                 float                           comboWindowDelta = 3;
	private                 float                           scoreToAdd;
	private                 int                             airBreak;
	private                 int                             tricksCounter;
	private                 bool                            accumulatingPoints;
	public                  int 							killed;
	public                  int 							realScore;
	
	public                  int 							onFire;
	public                  bool 							isTimed = true;
	private                 float 							onFireScore;
	private                 float							onFireBonus = 0.5f;
	public                  SpriteText 						onFireScoreText;
	public                  float 							storedTime;
	
	
	
	// This ticks once when the scoreCount starts.
	void Start () {
		comboTxt.Text = string.Empty;
		scoreGO = GameObject.Find("Score_Text");
	}
	
	/// <summary>
	/// Counts the flips already in the combo (quantity summed across the four flip names). addTrick
	/// only merges a new flip into one of these once the running flip count passes this number, so
	/// flips banked before the break stay separate.
	/// </summary>
	public void breakAirCombo(){
		airBreak = 0;

		if(comboList.Count > 0){
		foreach(trick t in comboList)
		{
			switch(t.name) {
			case "BACKFLIP":
				airBreak += t.quantity;
				break;
			case "DOUBLE BACKFLIP":
				airBreak += t.quantity;
				break;
			case "FRONTFLIP":
				airBreak += t.quantity;
				break;
			case "DOUBLE FRONTFLIP":
				airBreak += t.quantity;
				break;
			}
			
		}
		}
	}
	
	public void addTrick(string trickName, int score) {
	addTrick(trickName, score, string.Empty);
	}
	
	/// <summary>
	/// Each call restarts the combo window. A matching entry is changed in place or its count
	/// raised, else a new entry is added. Rules are checked in list order and the first match sets
	/// found, but a rename sets found false and rewrites trickName so the renamed trick is added as
	/// a new entry.
	/// </summary>
	public void addTrick(string trickName, int score, string color)
	{
			
			tricksCounter++;
		if(killed ==1){
			return;
		}
		comboTimeWindow = comboWindowDelta;
		// Check if the trick is already in the list. In this case we'll
		// increment the quantity property instead of 
		bool found = false;
		int index = 0;
		trick storedTrick = null;
		
		int indexToRemove = 0;
		int airTricksQuantity = 0;
		
		// Let's search the list for the element
		foreach(trick t in comboList)
		{
			
			// switcheroo!
			
			if((t.name == "DOUBLE BACKFLIP")&&(trickName == "BACKFLIP")) {
				print("FOUND THE TRICK AND TRYING TO CHANGE IT -  airTricksQuantity:" + airTricksQuantity);
				airTricksQuantity += t.quantity;
				print("storedTrick.quantity is:" + t.quantity + " And now airTricksQuantity is: " + airTricksQuantity);
				
				if(airBreak < airTricksQuantity){
					indexToRemove = index;
					
					found = true;
					storedTrick = t;
					t.name = "DANCE OF DEATH";
					t.color = "[#cccccc]";
					t.score = 7000;
				}
				
			}
			
			if((t.name == "DOUBLE FRONTFLIP")&&(trickName == "FRONTFLIP")&&(!found)) {
				airTricksQuantity += t.quantity;
				
				if(airBreak < airTricksQuantity){
					indexToRemove = index;
					found = true;
					storedTrick = t;
					t.name = "DANCE OF DEATH";
					t.color = "[#cccccc]";
					t.score = 7000;
				}
				

			}
			
			// Mixing directions, a backflip on a double frontflip or a frontflip on a double
			// backflip, scores 8000.
			if((t.name == "DOUBLE FRONTFLIP")&&(trickName == "BACKFLIP")&&(!found)) {
				airTricksQuantity += t.quantity;
				
				if(airBreak < airTricksQuantity){
					indexToRemove = index;
					found = true;
					storedTrick = t;
					t.name = "UDIDWHAT?";
					t.color = "[#FF0000]";
					t.score = 8000;
				}

				
			}
			if((t.name == "DOUBLE BACKFLIP")&&(trickName == "FRONTFLIP")&&(!found)) {
				airTricksQuantity += t.quantity;
				if(airBreak < airTricksQuantity){
					indexToRemove = index;
					found = true;
					storedTrick = t;
					t.name = "UDIDWHAT?";
					t.color = "[#FF0000]";
					t.score = 8000;
				}

				
			}
			

			
			
			 		// With quantity 1 the entry becomes HANGOVER. With more, one is split off and
			 		// re-added as a new HANGOVER entry.
			 		if(((t.name == "BACKFLIP")&&(trickName == "FRONTFLIP")||(t.name == "FRONTFLIP")&&(trickName == "BACKFLIP"))&&(!found)) {
				
				airTricksQuantity += t.quantity;

				if(airBreak < airTricksQuantity){
					indexToRemove = index;
				
					storedTrick = t;
				if(t.quantity == 1){
					found = true;
					t.name = "HANGOVER";
					t.color = "[#ffe310]";
					t.score = 4000;
				} else {
					found = false;
					trickName = "HANGOVER";
					color = "[#ffe310]";
					score = 4000;
					t.quantity--;
				}	
				}	
			}
			
			// A second flip of the same kind turns a single flip into a double. With quantity 2 or
			// more, one is taken off and a new double is added. Below the airBreak threshold the
			// count is simply raised.
			if(t.name == trickName) {
				
				found = true;
				storedTrick = t;
				indexToRemove = index;
			
				switch(trickName) {
					case "BACKFLIP":
					airTricksQuantity += t.quantity;
					if(airBreak < airTricksQuantity){
					if(t.quantity == 1){
								t.name = "DOUBLE BACKFLIP";
								t.score = 3500;
								
							} else {
								found = false;
								trickName = "DOUBLE BACKFLIP";
								score = 3500;
								t.quantity--;
							}
					} else {
					t.quantity++;	
					}
						break;
						
					case "FRONTFLIP":
					airTricksQuantity += t.quantity;
					if(airBreak < airTricksQuantity){	
						if(t.quantity == 1){
							t.name = "DOUBLE FRONTFLIP";
							t.score = 2500;
						} else {
							found = false;
							trickName = "DOUBLE FRONTFLIP";
							score = 2500;
							t.quantity--;
						}	
					}
					else {
					t.quantity++;	
					}
						break;
					
					
					case "HELMETS":
						t.quantity++;
						break;
					
					// A trick renamed above that is already in the list is counted on it.
					case "HANGOVER":
					case "DOUBLE BACKFLIP":
					case "DOUBLE FRONTFLIP":
						t.quantity++;
						break;
					
					case "TARGETS":
						t.quantity++;
						break;
					
					case "WHEELIE":
						t.quantity++;
						break;
					
					case "MAX WHEELIE":
						t.quantity++;
						break;
				}
			}
			
			
			index++;
			
		}
		
		// If it's not found add it and assign a quantity of 1
		if(!found)
		{
			// It's a new item. Add it to the list.
			trick t = new trick();
			t.name = trickName;
			t.score = score;
			t.quantity = 1;
			t.color = color;
			
			// Only new entries add to the on-fire bonus, half their score each (onFireBonus 0.5):
			// a 2500 double frontflip adds 1250.
			comboList.Add(t);
		
//			 This trick increments to score that will sum over the next combo trick
			if(onFire == 1){
			onFireScore += score * onFireBonus;
			}
		}
		else {
		 // Moves the touched entry to the end so showCombos, which lists the first two and then
		 // the last, always shows the latest trick.
		 if(comboList.Count > 1 ){  
			 if(indexToRemove < comboList.Count-1)
			 {
				comboList.RemoveAt(indexToRemove);
				comboList.Insert(comboList.Count,storedTrick);
			 }
			}

		}
		
		if(onFire == 1){
		onFireScoreText.Text = onFireScore.ToString(); //These would only appear when they have onFire == 1
		}
		// Update the text
		if((trickName != "WHEELIE")&&(trickName != "MAX WHEELIE")){
			showCombos(true);
		} else {
			showCombos(false);
		}
	}
	
	public void kill(){
		killed = 1;
	}
	
	public void unKill(){
		killed = 0;
	}
	
	/// <summary>
	/// Banks the combo: the sum of score times quantity, multiplied by GameData.sm when above 1.
	/// For example two 3500 entries with sm 2 give 14000.
	/// </summary>
	public void sumCombosScore() {
		if(killed == 1){
			comboList.Clear();
			comboTxt.Text = string.Empty;
		
		} else {
		
		accumulatingPoints = true;
		scoreToAdd = 0;
		foreach(trick t in comboList) {
			scoreToAdd += t.score * t.quantity;
	    }
		if(GameData.sm > 1) {
			scoreToAdd *= GameData.sm;
		}
		// realScore updates at once, while incrementScore only animates the visible text toward
		// it.
		realScore = realScore + Mathf.RoundToInt(scoreToAdd);
		addScore();
		}
	}
		
	/// <summary>
	/// Sets the score outright and drops any pending combo. The running count-up is stopped first
	/// so it cannot add to the new value.
	/// </summary>
	public void flushScore(int score) {
		
		flushComboList();
		
		// Stop the accumulation of comboscore.
		StopCoroutine("incrementScore");
		animationBack();
		
		scoreToAdd = 0;
		
		realScore = score;
		comboTxt.Text = string.Empty;
		scoreTxt.Text = score + string.Empty;
		breakAirCombo();
		tricksCounter = 0;
		comboTimeWindow = comboWindowDelta;
		
	}
	
	public void setStartingTime(float setTime) {
		storedTime = setTime;
		startTime = Time.time;
	}
	
	public void flushComboList() {
		comboList = new List<trick>();
	}
	
	private void showCombos(bool animated) {
		string comboString = string.Empty;
		int count = 0;
		foreach(trick x in comboList) {
			count++;
	
			// From the third entry on, the last entry is printed once in place of the rest, so at
			// most three lines show.
			if(count > 2) {
				trick lastCombo = comboList[comboList.Count-1];
				comboString += lastCombo.quantity + "x" + lastCombo.color 
					+ lastCombo.name + "[#FFFFFF]x" + lastCombo.score + " \n";               
				break;
			}
			// We only want to diaplay the first two tricks of the combo.
			comboString += x.quantity + "x" + x.color 
					+ x.name + "[#FFFFFF]x" + x.score + " \n";
			
	   	}
	
		comboString += "[#FFFFFF]" + (GameData.sm > 1 ? "[#08dd21]x" + GameData.sm + "\n" : string.Empty);
			if(killed == 0){
			comboTxt.Text = comboString;
			}
			
	
		if(animated) { 
			// SCALING THE COMBOTEXT TEXT
			AnimateScale.Do(comboTxt.gameObject, EZAnimation.ANIM_MODE.To, 
				new Vector3(1.2f,1.2f,0),
				EZAnimation.linear,
				0.1f,
				0.0f,
				null,
				scaleBack);
		}
	}
	
	private void scaleBack(EZAnimation ez) {
		GameObject go = ez.GetSubject() as GameObject;
		AnimateScale.Do(go, EZAnimation.ANIM_MODE.To, 
			new Vector3(1f,1f,0),
			EZAnimation.linear,
			0.1f,
			0f,
			null, 
			null);
	}
	
	public void addOnFireScore() {
		
		// animate scale score the visible score
		AnimateScale.Do(scoreGO, EZAnimation.ANIM_MODE.To, 
			new Vector3(1.4f,1.4f,1.4f),
			EZAnimation.elasticOut,
			0.6f,
			0.0f,
		    null,   
		    null);
		// Reset ONFIrevisible score to nothing
		onFireScoreText.Text = string.Empty;	
		
		StartCoroutine(incrementOnFireScore(onFireScore));
		
		realScore += Mathf.RoundToInt(onFireScore);
		onFireScore = 0;
	}
	
	public void addScore() {
		// animate scale score the visible score
		
		AnimateScale.Do(scoreGO, EZAnimation.ANIM_MODE.To, 
			new Vector3(1.4f,1.4f,1.4f),
			EZAnimation.elasticOut,
			0.6f,
			0.0f,
		    null,   
		    null);
		
		// flush the combo list when this adds score is finally added.
		comboList = new List<trick>();
		comboTxt.Text = string.Empty;
		
		breakAirCombo();
		
		tricksCounter = 0;
		StartCoroutine("incrementScore");
		
        
	}
	
	public void jumpAddScore(string trickName, int score, string color) {
		
			// The visible text is parsed back as the running total. It must hold only digits and
			// commas, or int.Parse throws.
			string stripedString = scoreTxt.Text.Replace(",",string.Empty);
			int summedScore = int.Parse(stripedString) + score;
			scoreTxt.Text = summedScore.ToString("#,##");
		
		
		
		
		string comboToAdd = string.Empty;
		
	
	
	 		// animate scale score the visible score
		AnimateScale.Do(scoreGO, EZAnimation.ANIM_MODE.To, 
			new Vector3(1.4f,1.4f,1.4f),
			EZAnimation.elasticOut,
			0.6f,
			0.0f,
		    null,   
		    null);
		
		// Text and realScore change only while not killed, but the visible score above is raised
		// anyway.
		comboToAdd = "EXCELLENT!\n" 
				+ color + trickName + "x[#FFFFFF]" + score;
		
			if(killed == 0){
				realScore += score;
				comboTxt.Text = comboToAdd;
			}
		
		AnimateScale.Do(comboTxt.gameObject, EZAnimation.ANIM_MODE.To, 
				new Vector3(1.2f,1.2f,0),
				EZAnimation.linear,
				0.1f,
				0.0f,
				null,
				scaleBack);
	}
	
	// Method for accumulating points onto the score integer.
	// For increase such score to big quantities fast, here we increase
	// by 10 for the first 51 steps, from HERE onwards
	// we add straight to the score integer the remaining points
	// to get instantly there and have the shortest time for the
	// the animation method.
	
	IEnumerator incrementOnFireScore(float score) {
		// Adds 10 per wait for up to 51 steps, then the rest in one go. 1000 points take 51 steps
		// plus one jump of 490. With "#,##" a total of 0 formats as an empty string and the next
		// Parse would fail.
		float incr = 0;
	
		while(score > 0) {
		if(incr <= 50) {
		yield return StartCoroutine(WaitForSeconds(0.0001f));
				// Strip out formating from score.
				string stripedString = scoreTxt.Text.Replace(",",string.Empty);
				int summedScore = int.Parse(stripedString) + 10;
				score -= 10;
				scoreTxt.Text = summedScore.ToString("#,##");		
		} else {
			
				string stripedString = scoreTxt.Text.Replace(",",string.Empty);
				int summedScore = int.Parse(stripedString) + Mathf.CeilToInt(score);
				
				score = 0;
				scoreTxt.Text = summedScore.ToString("#,##");
				
			}
		incr ++;	
			
		}
		
		animationBackOnFire();
		
	}
	
	
	/// <summary>
	/// Same count-up as incrementOnFireScore, but it uses the scoreToAdd field, so a flushScore
	/// that zeroes it ends the loop.
	/// </summary>
	IEnumerator incrementScore() {
		float incr = 0;
	
		while(scoreToAdd > 0) {
		if(incr <= 50) {
		yield return StartCoroutine(WaitForSeconds(0.0001f));
				// Strip out formating from score.
				string stripedString = scoreTxt.Text.Replace(",",string.Empty);
				int summedScore = int.Parse(stripedString) + 10;
				scoreToAdd -= 10;
				scoreTxt.Text = summedScore.ToString("#,##");		
		} else {
			
				string stripedString = scoreTxt.Text.Replace(",",string.Empty);
				int summedScore = int.Parse(stripedString) + Mathf.CeilToInt(scoreToAdd);
				
				scoreToAdd = 0;
				scoreTxt.Text = summedScore.ToString("#,##");
				
			}
		incr ++;	
			
		}
		
		animationBack();
		
	}

	// Corotine that waits the amount of seconds sent
	// in the arhument.
	IEnumerator WaitForSeconds(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}	
	
	private void animationBack() {
		AnimateScale.Do(scoreGO, EZAnimation.ANIM_MODE.To, 
			new Vector3(1f,1f,1f),
			EZAnimation.elasticInOut,
			1.4f,
			0.0f,
			fadeOutCombos,
     	    null);
		// Clears the flag that keeps Update from banking another combo while this one is being
		// counted.
		accumulatingPoints = false;
	}
	private void animationBackOnFire() {
		AnimateScale.Do(scoreGO, EZAnimation.ANIM_MODE.To, 
			new Vector3(1f,1f,1f),
			EZAnimation.elasticInOut,
			1.4f,
			0.0f,
			fadeOutCombos,
     	    null);
	}
	
	private void fadeOutCombos(EZAnimation anim) {

	}
	
	// This will execute every frame!
	void Update () {
		
//		 This is for the combo time show.
		if(comboTimeWindow > 0) {
			comboTimeWindow -= Time.deltaTime;
		} else {
			// Banks only after the window has run out and no count-up is running, so combos never
			// overlap.
			if((!accumulatingPoints) && ((comboTimeWindow <= 0) && (comboList.Count > 0)))
			{
				sumCombosScore();
			}
		}
		
		if(isTimed){
		// Elapsed play time counts up from startTime, plus any time carried in through storedTime.
		float seconds = Time.time - startTime + storedTime ;
		string timerColor = "[#ffffff]";
		restSeconds = seconds;
		roundedRestSeconds = Mathf.FloorToInt(restSeconds);
		displaySeconds = roundedRestSeconds % 60;
		displayMinutes = roundedRestSeconds / 60;
		displayFractions = (int)(restSeconds * 100f % 100f);
		
		// Yellow in the last 3 seconds before countDownSeconds, red once it is reached or passed.
		if(countDownSeconds - 3 <= roundedRestSeconds) {
			timerColor = "[#ffff00]";	
		}
		if(countDownSeconds <= roundedRestSeconds) {
			timerColor = "[#ff0000]";	
		}
		if((displayFractions >= 0)&&(displaySeconds >= 0)) {
		timerTxt.Text = timerColor
				+ string.Format("{0:0}:{1:00}:{2:00}", displayMinutes, displaySeconds, displayFractions);
		}
		}
		
	}
	
	/// <summary>
	/// start resets the clock, offset by GameData.ac seconds. isPaused only stops the display from
	/// updating; the time base keeps running.
	/// </summary>
	public void StartTimer(bool start,bool isPaused, float wait){
		// This is here for leveling purposes, it will allow me to actually start the timer
		// until the plaayer can move.
		if(start) {
		startTime = Time.time + GameData.ac;
		storedTime = 0;
		if(timerTxt){
		timerTxt.Text = "0:00:00";
		}
		}
		if(isPaused){
			isTimed = false;
		} else {
			isTimed = true;
		}
	}
	
}
