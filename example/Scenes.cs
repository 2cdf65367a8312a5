using UnityEngine;

// The scenes the scripts name, built from blank placeholder objects; each scene's own file adds its
// build and its placeholder assets.
public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("logo", Logo);
		Engine.RegisterScene("warningSign", delegate { });
		RegisterMenu();
		RegisterCareer();
		RegisterLevel();
		RegisterEditor();
		RegisterScreens();
	}

	static partial void RegisterMenu();
	static partial void RegisterCareer();
	static partial void RegisterLevel();
	static partial void RegisterEditor();
	static partial void RegisterScreens();

	// The logo clip ends with goMenu; a full-screen button taps fastMenu.
	static void Logo()
	{
		GameObject logo = Host.Obj("logo", null);
		loadMenu script = logo.AddComponent<loadMenu>();
		Animation anim = logo.AddComponent<Animation>();
		anim.AddClip(Clip("logo", 4f, "goMenu"), "logo");
		anim.clip = anim["logo"].clip;
		Host.Button("logoButton", logo, script, "fastMenu");
	}

	// The scene's popups under <parent> (null: roots): the messenger (its text and icon) and the alert box
	// "Notifications" (title, text and two buttons), both out.
	public static messenger Popups(GameObject parent, out Notifications alertBox)
	{
		UIBistateInteractivePanel popup = Host.Panel<UIBistateInteractivePanel>("messenger", parent, false);
		Host.Add<UIActionBtn>("text", popup.gameObject);
		Host.Add<SimpleSprite>("img", popup.gameObject);
		UIPanel alert = Host.Panel("Notifications", parent, false);
		alertBox = alert.gameObject.AddComponent<Notifications>();
		alertBox.spriteTitle = Host.Add<SpriteText>("title", alert.gameObject);
		alertBox.spriteText = Host.Add<SpriteText>("text", alert.gameObject);
		alertBox.btn1 = Host.Add<UIActionBtn>("btn1", alert.gameObject);
		alertBox.btn2 = Host.Add<UIActionBtn>("btn2", alert.gameObject);
		return popup.gameObject.AddComponent<messenger>();
	}

	// A placeholder clip of <length> seconds whose last frame sends <endEvent>.
	public static AnimationClip Clip(string name, float length, string endEvent)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		if (endEvent != null)
		{
			AnimationEvent e = new AnimationEvent();
			e.time = length;
			e.functionName = endEvent;
			clip.AddEvent(e);
		}
		return clip;
	}
}
