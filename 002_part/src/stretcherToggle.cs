/*
 * Resizes a toggle button to fit its child text whenever the selected language changes, checking
 * the language once per frame.
 */
using UnityEngine;

public class stretcherToggle : MonoBehaviour {
	
	public int correction;
	string lang;
	SpriteText theText;
	UIStateToggleBtn thePaper;

	// Use this for initialization
	void Start () {
		lang = GameData.languageSelected;
		thePaper=gameObject.GetComponent<UIStateToggleBtn>();
		theText =gameObject.GetComponentInChildren<SpriteText>();
	}
	
	// Update is called once per frame
	void Update () {
		if (lang == GameData.languageSelected) { return; } 
		print ("Width:"+theText.TotalWidth);
		// The new width is the text width plus 2 plus the correction; the height is kept.
		thePaper.SetSize(theText.TotalWidth+2 + correction,thePaper.height);
		lang = GameData.languageSelected;
		print ("stretch");

	}
}
