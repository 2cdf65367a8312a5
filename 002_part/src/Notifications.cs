/*
 * Sets a notification panel's title, text and two action buttons, then shows or hides it through
 * the UIPanel on this object; Awake applies inspector values, showAlertWithButtons applies runtime
 * values.
 */
using UnityEngine;

public class Notifications : MonoBehaviour {

	public MonoBehaviour scriptWithMethodToInvoke;
	public string Title,Text,btn1Title,btn2Title;
	public string methodToInvoke=string.Empty;
	public SpriteText spriteTitle,spriteText;
	public UIActionBtn btn1,btn2;
	private UIPanel panel;

	void Awake(){
		panel = GetComponent<UIPanel>();
		if(scriptWithMethodToInvoke!=null){
			spriteTitle.Text = Title;
			spriteText.Text = Text;
			
			btn1.Text = btn1Title;
			btn2.Text = btn2Title;
			
			btn1.scriptWithMethodToInvoke = scriptWithMethodToInvoke;
			// The button's title is appended in parentheses, e.g. "OnChoice" and "Yes" give
			// "OnChoice(Yes)".
			btn1.methodToInvoke = methodToInvoke + "(" + btn1Title + ")";
			
			btn2.scriptWithMethodToInvoke = scriptWithMethodToInvoke;
			btn2.methodToInvoke = methodToInvoke + "(" + btn2Title + ")";
		}
	}
	
	public void showAlertWithButtons (string title,string text,string[] buttonsTitle,MonoBehaviour script, string methodBtn1 , string methodBtn2) {
		spriteTitle.Text = title;
		spriteText.Text = text;
		
		// buttonsTitle needs at least two entries: index 0 labels btn1 and index 1 labels btn2.
		btn1.Text = buttonsTitle[0];
		btn2.Text = buttonsTitle[1];
		
		btn1.scriptWithMethodToInvoke = script;
		btn1.methodToInvoke = methodBtn1;
		
		btn2.scriptWithMethodToInvoke = script;
		btn2.methodToInvoke = methodBtn2;
		
		Pop();
	}
	
	
	/// <summary>
	/// Relies on panel, which is assigned in Awake.
	/// </summary>
	void Pop(){
		panel.BringIn();
	}	
	
	public void Dismiss(){
		panel.Dismiss();
	}
}
