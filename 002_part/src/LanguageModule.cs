/*
 * Holds the game's English text strings in a static list and returns them by numeric id. Any
 * caller can use returnText directly; it fills the list on first use, so no setup call has to come
 * first. The list position of each string is its id, so the order of the Add calls defines what
 * every id means. A lazily created singleton component is also available through Instance, though
 * the text lookup itself does not go through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageModule : MonoBehaviour {
	/// <summary>
	/// Stays null until Instance is first read; Unity's overloaded equality also makes a destroyed
	/// component compare equal to null.
	/// </summary>
	private static LanguageModule instance = null;
	/// <summary>
	/// Static, so one list is shared by all code and survives scene loads, and it is filled only
	/// once per run. An empty list is the signal that it still needs filling.
	/// </summary>
	static List<string> en = new List<string>();
	
	/// <summary>
	/// Reading this creates the component on demand, so callers never need to place it in a scene
	/// themselves.
	/// </summary>
	public static LanguageModule Instance
	{
		get {
			// The check runs again after the object is destroyed, because Unity's null comparison
			// treats it as null, and a fresh object is built then.
			if (instance == null) {
				Debug.Log ("instantiate");
				GameObject _customEventsObject = new GameObject();
				instance = _customEventsObject.AddComponent<LanguageModule>();
				_customEventsObject.name = "LanguageModule";
				// Keeps the new object alive across scene loads, so later reads return the same
				// instance instead of creating another.
				DontDestroyOnLoad(_customEventsObject);
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Fills the list with 115 strings, giving ids 0 to 114. Any string inserted or removed here
	/// shifts the ids of all those after it.
	/// </summary>
	public static void initLanguages() {
		// A second call returns at once, so returnText can call this on every lookup without
		// adding duplicates. Clearing the list would make the next lookup fill it again.
		if (en.Count >0) {return;}
		// The debug note is printed only when the shared debug flag is on.
		if (GameData.debug) print ("DEBUG: .Init Languages");
		// Id 0; e.g. returnText(0) gives "tutorial". Tutorial and tip texts follow in fixed
		// positions from id 1 onward.
		en.Add("tutorial");
		// Bracketed tags such as [#ffff00] and [#ffffff] are stored as plain text and passed
		// through unchanged to whatever displays the string; \n sequences become line breaks.
		en.Add("Now that you have some Awesomes let's go buy something. Click [#ffff00]Store[#ffffff].");
		en.Add("Pick Helmets and click [#ffff00]buy[#ffffff]\non the [#ffff00]Thunder helmet[#ffffff].");
		en.Add("Success!");
		en.Add("Ok, let's try that again! Take note that doing flips, tricks, even jumps takes a toll on your speed. Avoid them in the next run and I'm sure you'll do great!");
		en.Add("For excellence in performance Max has been awarded with the ability to do the trick [#ffff00]no hands[#ffffff]\n\n By holding down the 'Trick' button, Max can now do amazing tricks which produce outstanding combo scores. The one downside is that you'll have to fill the bar all the way and if you do it while on ground you will crash.");
		en.Add("Great! \nNow, Equip the item to upgrade your abilities.");
		en.Add("Great! You didn't buy the one I told you but I like the initiative.");
		en.Add("Now, Equip the item to upgrade your abilities.");
		en.Add("Excellent! Keep buying gear to improve your abilities.");
		en.Add("There is an obstacle coming up. Hold the [#ffff00]Down Arrow[#ffffff] to duck and avoid it.");
		en.Add("Nice work, Max! [#ffff00]Keep holding[#ffffff] it. There are more.");
		en.Add("It's ok. Everyone has problems the first time. Let's try that again.");
		en.Add("Press and hold the [#ffff00]Down Arrow[#ffffff] now.");
		en.Add("This is the options menu. You can do all sorts of things here.");
		en.Add("You can [#ffff00]restart[#ffffff] the level, [#ffff00]return[#ffffff] to the main menu or the level selection screne, see the [#ffff00]objectives[#ffffff] or turn on/off music and sound effects.");
		en.Add("The most important button is the one with the [#ffff00]lock icon[#ffffff]. Clicking on it you can unlock the buttons allowing you to [#ffff00]place them[#ffffff] wherever you prefer.");
		en.Add("You can choose the positions that feel more comfortable to the way you handle your device.");
		en.Add("[#ffff00]Helmets[#ffffff] improve your [#ffff00]combo score[#ffffff]. [#ffff00]Bikes[#ffffff] improve your [#ffff00]times[#ffffff]. And [#ffff00]Uniforms[#ffffff] multiply your earned [#ffff00]Awesomes[#ffffff].");
		en.Add("Once you buy something, you'll allways have the [#ffff00]maximum stats[#ffffff] no matter what you have equipped on.");
		en.Add("[#ffff00]Everything[#ffffff] in the store can be bought by just [#ffff00]playing[#ffffff] the game.");
		en.Add("You have the ability to do tricks now. You can do them once in every level and they add a great combo to your score.");
		en.Add("While in the air [#ffff00]double tap[#ffffff] and [#ffff00]hold[#ffffff] the [#ffff00]Jump/Duck[#ffffff] button and your trickbar will [#ffff00]rise[#ffffff].");
		en.Add("But beware! If you are still holding it when you land, your trickbar will reset back to zero.");
		en.Add("[#ffff00]Tip:[#ffffff] If you don't want to use the trick in a level, clicking the trickbar will disable it for the rest of the level.");
		// Ids 25 and 26 form one sentence split across two strings, so text split this way needs
		// both ids to read in full.
		en.Add("You have unlocked the ability to Jump. You can still duck by holding the 'Down...");
		en.Add("Arrow' but now you can also jump by tapping it. Try it now.");
		en.Add("Nice! Remember, you can Jump while on springs and just before you leave a ramp to gain extra height.");
		en.Add("Good job! By completing objectives, not only you get [#ffff00]fame points[#ffffff] that help you unlock levels, you also earn [#ffff00]awesomes[#ffffff] which is the currency for the game.");
		en.Add("I'm giving you some extra [#ffff00]awesomes[#ffffff] that I have stashed away.\nLet's go to the store and buy something. Click the [#ffff00]store[#ffffff] button.");
		en.Add("[#ffff00]Click[#ffffff] the button with the lock [#ffff00]now[#ffffff].");
		en.Add("Excellent! Now drag the buttons wherever you want on the screen and click it again.");
		en.Add("Good job. Now click the 'Options' button again to return to the game.");
		en.Add("Your level score takes everything into account. How fast you were, what your comboscore (collectibles and tricks) was and...");
		en.Add("how many objectives you managed to complete.");
		en.Add("Every objective except for levelscore rewards you with an extra bonus of 100 points. ");
		en.Add("Whenever you can, try to complete more than one in a single run.");
		en.Add("Excellent! You won your first [#ffff00]60 awesomes[#ffffff] from a challenge. Now, click the button with the [#ffff00]cup icon[#ffffff] to challenge a friend and make it interesting.");
		en.Add("Here you can download levels shared by your friends or other users. Write [#ffff00]WR[#ffffff] in level ID and click [#ffff00]download[#ffffff].");
		en.Add("If you haven't got any friends playing yet, click [#ffff00]INVITE[#ffffff] and then click the [#ffff00]CHALLENGE[#ffffff] button twice.");
		en.Add("That's it! Great job as always! You have challenged your first friend. Keep doing it and you'll earn Awesomes every time.");
		// Id 41. Short hints follow from here, each a separate id.
		en.Add("Hold the down arrow button to duck.");
		en.Add("Complete objectives for fame & Cash");
		en.Add("Try to flip in every jump to win this challenge.");
		en.Add("Tap the 'Up and Down' arrow to jump.");
		en.Add("Go to the store in the main menu and buy some stuff. It will help you win objectives more easily.");
		en.Add("Login to facebook for extra awesome features like leaderboards with your friends.");
		en.Add("Roller coaster stages are fast. Try to raise your level score by doing tricks & flips.");
		en.Add("You can change the buttons positions in the in-game options.");
		en.Add("Challenge your friends to earn more awesomes!");
		en.Add("Winning challenges gives you special rewards but you can always buy them at the store.");
		en.Add("A big Combo-Score means nothing if it takes you too long to finish your run.");
		en.Add("Disable the trick function by pressing on the Trick Bar.");
		en.Add("Build a level with the Editor and share it with your friends.");
		en.Add("Spend your money wisely. The right store-item can help you turn a hard level into child's play.");
		en.Add("A jump just before you drop will take you further.");
		en.Add("It's not always about speed...");
		en.Add("Try some older levels that you had a problem finishing objectives. You are alot better now :)");
		en.Add("Once you have unlocked the bonus of a store-item you keep it even you change your outfit.");
		en.Add("Ride the waves fast!");
		en.Add("Look for signs with a target on them. They point to a target that is hard to see.");
		en.Add("Checkpoints will lose you a few seconds.");
		en.Add("Fans are hard to master bur really fun when you do.");
		en.Add("Sometimes going for the extra trick is the key to becoming number one.");
		en.Add("Be the best in the 'corridor' and you will have my respect.");
		en.Add("Double-Jumping at the right moment will make all the difference.");
		en.Add("Jumping over 'Bumps' is not always the way to go.");
		en.Add("'Tank levels' are fast but timing is important, too.");
		en.Add("If you hit a 'Bridge' in the center and with enough force it will break.");
		en.Add("Challenge your friends to earn more Awesomes!");
en.Add("Winning challenges gives you special rewards but you can always buy them at the store.");
en.Add("A big Combo-Score means nothing if it takes you too long to finish your run.");
en.Add("Disable the trick function by pressing on the Trick Bar.");
en.Add("Build a level with the Editor and share it with your friends.");
en.Add("Spend your money wisely. The right store-item can help you turn a hard level into child's play.");
en.Add("A jump just before you drop will take you further.");
en.Add("It's not always about speed...");
en.Add("Try some older levels where you had a problem finishing objectives. You are alot better now.");
en.Add("Once you have unlocked the bonus of a store-item you keep it even you change your outfit.");
en.Add("Ride the waves fast!");
en.Add("Look for signs with a target on them. They point to a target that is hard to see.");
en.Add("Checkpoints will lose you a few seconds.");
en.Add("Fans are hard to master bur really fun when you do.");
en.Add("Sometimes going for the extra trick is the key to become number one.");
en.Add("Be the best in the 'corridor' and you will have my respect.");
en.Add("Double-Jumping at the right moment will make all the difference.");
en.Add("Jumping over 'Bumps' is not always the way to go.");
en.Add("'Tank levels' are fast but timing is important also.");
en.Add("If you hit a 'Bridge' in the center and with enough force it will break.");
en.Add("When playing a 'Challenge' level, first try a slow run to see what you have to do to win it.");
en.Add("The 'Spike Towers' will test your 'Jumper' jumping skills.");
en.Add("'Double-Jump' to reach higher placed 'Helmets'.");
en.Add("The right starting point will help you go under the spikes. Look for a tip as to where that is.");
en.Add("Going back is not always a bad thing...");
en.Add("Why go inside when you can go over.");
en.Add("'Targets' sometimes are just that... targets.");
en.Add("Just because there is a 'Jumper' doesn't mean you have to jump on it.");
en.Add("Speed is good, timing is better...");
en.Add("You will need great force to go up against a fan.");
en.Add("When dropping fast, jump to break the drop.");
en.Add("You have learned everything there is to learn.");
// Ids 101 and 102 likewise form one message split in two, with the first ending in "there is...".
en.Add("[#ffff00]Your abilities have been capped![#ffffff] \nYou are too good for this level. To ensure that leaderboards and challenges with your friends are all about skill, there is...");
en.Add("a capping system in place. Different chapters have different caps. \nIf you have bought high-priced gear it will give you stats up to the chapter's cap.");
en.Add("Ok now, Let's see how [#ffff00]challenges[#ffffff] work. It will only take a few seconds...");
en.Add("but I promise you they are [#ffff00]awesome fun[#ffffff] and a great way to enjoy the game with your friends.");
en.Add("I've challenged you on the first level. Win my challenge and get [#ffff00]60 Awesomes[#ffffff].");
en.Add("Click the [#ffff00]cup[#ffffff] with the notification counter and select the [#ffff00]level 1[#ffffff] challenge.");
en.Add("You are not logged into Facebook and you are missing out the [#ffff00]awesome fun[#ffffff] of playing with your friends.");
en.Add("click [#ffff00]more[#ffffff] and then [#ffff00]connect[#ffffff] to login. Do it now and you'll get [#ffff00]200 Awesomes[#ffffff].");
en.Add("By default, the [#ffff00]first challenge[#ffffff] in the level is [#ffff00]selected[#ffffff]. If there are more you will have to click the one you want to play.");
en.Add("Now hit go and try to beat my [#ffff00]Score[#ffffff]. You get better scores when you do tricks, good landings and lots of other [#ffff00]fun[#ffffff] stuff, all, in the best time possible!");
en.Add("Perfect! Now you know how to download custom levels. Try building one to share and [#ffff00]challenge[#ffffff] your friends.");
en.Add("This is a [#ffff00]Challenge Level[#ffffff]. The difference with this type of level is that you will have to complete [#ffff00]all[#ffffff] of the objectives in [#ffff00]one run[#ffffff].");
en.Add("These are more difficult, I know. But it's the way you [#ffff00]climb the ranks[#ffffff] to be the best stuntman and you get a [#ffff00]reward[#ffffff] for every challenge you win!");
// Id 114, the last; a higher id is out of range for the list.
en.Add("You have to purchase the [#ffff00]Ads Free[#ffffff] IAP from the store to continue playing these levels.");
	}
	
	/// <summary>
	/// Returns the string for id in the selected language, filling the list first if it is still
	/// empty.
	/// </summary>
	public static string returnText(int id) {
			string s = string.Empty;
			initLanguages();
			// Only "en" has a case. Any other value, including null, matches nothing and the
			// method returns an empty string.
			switch (GameData.languageSelected) {
			case "en":
				// The list indexer throws ArgumentOutOfRangeException for an id below 0 or above
				// 114.
				s = en[id];
			break;
			}
		return s;
	}
}
