/*
 * Shows fame and the formatted game score from GameData on startup; setScore refreshes the score
 * label later.
 */
using UnityEngine;

public class profile : MonoBehaviour {
	
	public SpriteText famePoints;
	public SpriteText GlobalRank;
	public SpriteText gameScore;



	// Use this for initialization
	private int gs;
	void Start () {
		gs = GameData.gameScore;
		famePoints.Text = GameData.fame+string.Empty;
		// The "#,##" format turns zero into an empty string, so zero is written out; 1234567
		// becomes "1,234,567".
		gameScore.Text = "[#ffff00]Game Score: [#ffffff]"+((gs==0) ? "0" : gs.ToString("#,##"))+" points";
	}
	
	public void setScore(){
		
		if(GameData.gameScore >0){
			gameScore.Text = "[#ffff00]Game Score: [#ffffff]"+GameData.gameScore.ToString("#,##")+" points";
		}else{
			gameScore.Text = "[#ffff00]Game Score: [#ffffff]0 points";
		}
	}
}
