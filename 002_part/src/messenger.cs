/*
 * Shows a popup panel with a message and an icon, then dismisses it through a transition callback.
 * Start must run first, because it finds the panel, its text button and its sprite.
 */
using UnityEngine;

public class messenger : MonoBehaviour {
	UIBistateInteractivePanel popup;
	UIActionBtn text;
	SimpleSprite img;
	// Use this for initialization
	void Start () {
		popup=GetComponent<UIBistateInteractivePanel>();
		text = popup.GetComponentInChildren <UIActionBtn>();
		img = popup.GetComponentInChildren <SimpleSprite>();
	}
	
	public void message(int type,string msg) {
		// The callback is registered before BringIn so that it is attached to the bring-in
		// transition.
		popup.AddTempTransitionDelegate(dismissit);
		popup.BringIn();
		text.Text= msg;
		Rect r = Rect.MinMaxRect(0.0f,0.0f,1.0f,1.0f);
		// With no sprite child, only the text is shown; a type other than 0 or 1 keeps the
		// previous icon.
		if(img != null)
		{	if(type ==1) {
				img.SetTexture(Resources.Load("msgicons/says",typeof(Texture2D)) as Texture2D);
				// UVs from 0 to 1 map the whole loaded texture onto the sprite.
				img.SetUVs(r);
			}
			if(type ==0) {
				img.SetTexture(Resources.Load("msgicons/info",typeof(Texture2D)) as Texture2D);
				img.SetUVs(r);
			}
		}
	}

	/// <summary>
	/// The same as message, except that its callback starts the "Dismiss Back" transition instead
	/// of calling Dismiss.
	/// </summary>
	public void messageWithDelay(int type,string msg) {
		popup.AddTempTransitionDelegate(dismissDelay);
		popup.BringIn();
		text.Text= msg;
		Rect r = Rect.MinMaxRect(0.0f,0.0f,1.0f,1.0f);
		if(img != null)
		{	if(type ==1) {
				img.SetTexture(Resources.Load("msgicons/says",typeof(Texture2D)) as Texture2D);
				img.SetUVs(r);
			}
			if(type ==0) {
				img.SetTexture(Resources.Load("msgicons/info",typeof(Texture2D)) as Texture2D);
				img.SetUVs(r);
			}
		}
	}
	void dismissit(UIPanelBase pan, EZTransition trans) {
		popup.Dismiss();
	}
	
	void dismissDelay(UIPanelBase pan , EZTransition trans) {
		popup.StartTransition("Dismiss Back");
	}
}
