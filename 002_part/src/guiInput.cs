/*
 * One component serves several on-screen control buttons, and the GameObject's name decides what
 * each instance does. Start finds the PlayerScript on "MainBody". The "Button_Lock" instance owns
 * the Buttons array: it lays the buttons out from GameData, and DragToggle switches layout editing
 * on and off and saves the result. Every other button except the accel toggle routes EZGUI pointer
 * events into EZTouchEvent, which handles colour feedback and the Button_D duck, double-press and
 * trick timing. Update watches the button's control state and acts when the button is released.
 * The static isDragging flag makes all instances ignore presses while the layout is being edited.
 */
using UnityEngine;
using System.Collections.Generic;

public class guiInput : MonoBehaviour
{

    /// <summary>
    /// Static, so it is shared by every instance; DragToggle sets it, and while it is true each
    /// non-lock button turns every event except RELEASE_OFF into NO_CHANGE.
    /// </summary>
    public static bool isDragging = false;
    private PlayerScript controlScript;
    private UIActionBtn control;
    /// <summary>
    /// Holds ptr.activeTime of the last airborne Button_D press; the next press compares against
    /// it, and so does the release check in Update, which uses Time.time.
    /// </summary>
    private float lastClickTime;
    private int tricking = 0;
    /// <summary>
    /// Trick counter: an airborne double press sets it to 0.1, each later NO_CHANGE event while
    /// airborne adds 0.1, and the trick starts once it exceeds 1, so after roughly nine or ten such
    /// events.
    /// </summary>
    private float maybeTricking = 0;
    private int jumpPressed = 0;
    public float fadeOut = 1;
    /// <summary>
    /// Five entries whose order matters: AccelToggle addresses them by index, and
    /// GameData.buttonsDefault is sized to match.
    /// </summary>
    public Transform[] Buttons = new Transform[5];
    /// <summary>
    /// Limits Button_D presses while time is nearly stopped: the first such press sets it to 1 and
    /// goes on, later ones return early, and any press at normal time scale resets it to 0.
    /// </summary>
    private int clickJCount = 0;
    /// <summary>
    /// Last control state seen by Update; it is only ever set to NORMAL or ACTIVE.
    /// </summary>
    UIButton.CONTROL_STATE state;

    /// <summary>
    /// Seconds allowed between two Button_D presses, or between a press and its release, for them
    /// to count as quick.
    /// </summary>
    private const float dblClickThreshold = 0.3f;

    public UIBistateInteractivePanel tutPanel;
    public playNextTut tutScript;

    ///flags
    int accelToggleState = 0;
    static Dictionary<string, int> toggleMap;

    static Dictionary<string, int> buttonMap;


    // Use this for initialization
    void Start()
    {
        // Requires a "MainBody" object with a PlayerScript, because every input path calls into
        // controlScript.
        controlScript = GameObject.Find("MainBody").GetComponent<PlayerScript>();
        // Only the lock button, with its array assigned, sets up the shared layout.
        if (Buttons[0] != null && name == "Button_Lock")
        {
            initButtonsPositions();
        }

        // The lock and accel-toggle buttons get no pointer delegates; every other instance must
        // carry a UIActionBtn, or control is null here.
        if (name != "Button_Lock" && name != "Button_Accel_toggle")
        {
            control = GetComponent(typeof(UIActionBtn)) as UIActionBtn;
            control.AddInputDelegate(EZTouchEvent);
            control.AddDragDropDelegate(OnEZDragDrop);
        }
    }
    /// <summary>
    /// On the first call of a session (no defaults yet), this records the design positions as
    /// defaults, shrinks and nudges the buttons on iPad, and saves. Otherwise it restores the saved
    /// positions and only resizes. In both branches Button_D shows either its duck or its duck-jump
    /// icon.
    /// </summary>
    void initButtonsPositions()
    {
        int j = 0;
        if (GameData.buttonsDefault == null)
        {
            if (GameData.debug)
            {
                print("DEBUG: Buttons Set");
            }
            GameData.buttonsDefault = new Vector3[5];
            foreach (Transform b in Buttons)
            {
                // The default is stored before the iPad nudge below, so it holds the unshifted
                // position.
                GameData.buttonsDefault[j] = b.localPosition;

                if (SystemInfo.deviceModel.IndexOf("iPad") > -1)
                {
                    if (b.gameObject.name == "Button_D")
                    {
                        b.FindChild("duck").GetComponent<PackedSprite>().SetSize(40, 40);
                        b.FindChild("duckJump").GetComponent<PackedSprite>().SetSize(40, 40);
                    } else {
                        b.GetComponent<UIActionBtn>().SetSize(40,40);
                    }

                    switch(b.gameObject.name) {
						case "Button_D":
							// The nudge moves the world position, not localPosition.
							b.transform.position += new Vector3(8, -10, 0);
							break;
						case "Button_B":
						case "Button_F":
							b.transform.position += new Vector3(8, 0, 0);
							break;
						case "Button_Arrow_B":
						case "Button_Arrow_F":
							b.transform.position -= new Vector3(8,0,0);
							break;
                    }
                }
                j++;

                if (b.gameObject.name == "Button_D")
                {
                    // A jumpCount below 1 leaves only the plain duck icon; otherwise only the
                    // duck-jump icon is shown. The hidden child is both deactivated and scaled to
                    // zero.
                    if(GameData.jumpCount < 1) {
                        b.transform.FindChild("duckJump").gameObject.SetActive(false);
                        b.transform.FindChild("duckJump").localScale = new Vector3(0,0,0);
                    } else {
                        b.transform.FindChild("duck").gameObject.SetActive(false);
                        b.transform.FindChild("duck").localScale = new Vector3(0,0,0);
                    }
                }
            }

            // Arrays are reference types, so both fields now point to the same array, and
            // setButtonPositions writes the nudged positions into it.
            GameData.buttonsPositions = GameData.buttonsDefault;
            setButtonPositions();
        }
        else
        {
            foreach (Transform b in Buttons)
            {
                // The saved array must have at least as many entries as Buttons.
                b.localPosition = GameData.buttonsPositions[j];

                // No nudge happens here, because saved positions were taken after the first-run
                // nudge was applied.
                if (SystemInfo.deviceModel.IndexOf("iPad") > -1)
                {
                    if (b.gameObject.name == "Button_D")
                    {
                        b.FindChild("duck").GetComponent<PackedSprite>().SetSize(40, 40);
                        b.FindChild("duckJump").GetComponent<PackedSprite>().SetSize(40, 40);
                    } else {
                        b.GetComponent<UIActionBtn>().SetSize(40,40);
                    }
                }
                j++;

                if (b.gameObject.name == "Button_D")
                {
                    if(GameData.jumpCount < 1) {
                        b.transform.FindChild("duckJump").gameObject.SetActive(false);
                        b.transform.FindChild("duckJump").localScale = new Vector3(0,0,0);
                    } else {
                        b.transform.FindChild("duck").gameObject.SetActive(false);
                        b.transform.FindChild("duck").localScale = new Vector3(0,0,0);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Copies each button's current localPosition into GameData.buttonsPositions, in Buttons order,
    /// and persists it through GameData.saveState; that array must already exist.
    /// </summary>
    void setButtonPositions()
    {
        int i = 0;
        foreach (Transform b in Buttons)
        {
            GameData.buttonsPositions[i] = b.localPosition;
            i++;
        }
        GameData.saveState(this);
    }

    //this function allows the containing UI control to know about your drop before the sprite does.
    void OnEZDragDrop(EZDragDropParams parms)
    {
        // Only a cancelled drag is marked as handled on the dragged object; other drag events are
        // left alone.
        if (parms.evt == EZDragDropEvent.CancelDone)
        {
            ((IEZDragDrop)parms.dragObj).DropHandled = true;
        }
    }

    //the main magic of the script is in the event function, most events you can catch are captured
    //by ezgui and then can be delegated back to you through events.
    //this event is sent for all the conceivable undefined events.
    void EZTouchEvent(ref POINTER_INFO ptr)
    {
        // Null when the event target is not a UIActionBtn; the colour branches below use it.
        UIActionBtn b = ptr.targetObj as UIActionBtn;

        // Duck handling runs before the generic branches, so a Button_D press also gets the
        // full-opacity colour below unless the layout is being dragged.
        if ((name == "Button_D") && (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS))
        {
            // While the press tutorial is pending, the first duck press resumes normal time and
            // hides every child of "HoldtoDuck".
            if (GameData.pressTutorial == 1)
            {
                GameData.pressTutorial = 0;
                Time.timeScale = 1;
                GameObject arrows = GameObject.Find("HoldtoDuck");
                foreach (Transform child in arrows.transform)
                {
                    child.gameObject.SetActive(false);
                }
            }

            //disable flipgauge pausing
            if (Time.timeScale < 0.1 && clickJCount == 0)
            {
                clickJCount = 1;
            }
            else if (Time.timeScale < 0.1 && clickJCount == 1)
            {
                return;
            }
            else { clickJCount = 0; }

            //jump disable in air for 0.3; enable trick in air if double clicked
            if (controlScript.airborne == true)
            {
                // A second airborne press within 0.3 s, at normal time, with a trick selected and
                // none played yet, arms the trick counter instead of ducking. Example: presses at
                // 2.00 and 2.25 differ by 0.25, which is within 0.3, so the trick is armed.
                if (ptr.activeTime - lastClickTime <= dblClickThreshold && Time.timeScale == 1 && GameData.activeBikerTrick > 0 && controlScript.trickPlayed == 0)
                {
                    maybeTricking = 0.1f;
                    jumpPressed = 0;
                }
                else { controlScript.goDuck(); }
                jumpPressed++;
                lastClickTime = ptr.activeTime;
            }
            else { controlScript.goDuck(); }
        }

        if (isDragging == true && name != "Button_Lock")
        {
            if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
            {
                // ptr is passed by ref, so rewriting evt changes what the button itself sees;
                // RELEASE_OFF is let through so a drag can still finish.
                ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            // A pressed button shows at full opacity, and a released one drops back to 0.6 alpha,
            // except the options button.
            fadeOut = 1;
            b.SetColor(new Color(1, 1, 1, 1));
            switch (name)
            {
                case "Button_D":
                    break;
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            fadeOut = 1;
            if (name != "Button_options")
            {
                b.SetColor(new Color(1, 1, 1, 0.6f));
            }
        }

        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE && name == "Button_D")
        {
            // NO_CHANGE events on Button_D drive the armed trick: the counter grows while
            // airborne, and landing before the trick starts resets everything and ducks.
            if (maybeTricking >= 0.1f && tricking != 1)
            {
                if (controlScript.airborne == true) { maybeTricking += 0.1f; }
                else
                {
                    print("Landed");
                    maybeTricking = 0;
                    tricking = 0;
                    b.Text = string.Empty;
                    b.SetState(0);
                    controlScript.goDuck();
                    controlScript.acProgressBar.Value = 0;
                }
            }

            // Past 1, the trick plays once; tricking = 1 stops the counter from growing further.
            if (maybeTricking > 1 && tricking != 1)
            {
                tricking = 1;
                controlScript.playTrick();
                b.Text = "TRICK";
                b.SetState(3);
            }

            // When the trick finishes on its own, the label and state are cleared so a new double
            // press can arm another.
            if (tricking == 1 && controlScript.trickPlaying == false)
            {
                maybeTricking = 0;
                tricking = 0;
                b.Text = string.Empty;
                b.SetState(0);
            }
        }
    }

    void Update()
    {
        // The lock and accel-toggle instances have no control and skip all of this.
        if (control == null) return;
        if (state == control.controlState) return;
        // Release is detected as a change into NORMAL. The states stored below are only NORMAL or
        // ACTIVE, so passing through another state still fires this on the return to NORMAL.
        if (state != control.controlState && control.controlState == UIButton.CONTROL_STATE.NORMAL)
        {
            state = control.controlState;

            // Releasing a throttle or flip button clears the matching PlayerScript flag.
            if (name == "Button_Arrow_F") { controlScript.throttleBtnActive = false; }
            if (name == "Button_Arrow_B") { controlScript.throttleBtnActive = false; }
            if (name == "Button_B") { controlScript.flipBack = 0; }
            if (name == "Button_F") { controlScript.flipForw = 0; }
            // A Button_D release cancels an armed trick and rewinds one that is playing.
            if (name == "Button_D") { maybeTricking = 0;
                if (tricking == 1)
                {
                    controlScript.rewindTrick(true);
                    tricking = 0;
                    control.Text = string.Empty;
                    control.SetState(0);
                }
                // A release within 0.3 s of the last airborne press time calls j(); otherwise the
                // progress bar is reset and the player goes idle. Example: press stamp 5.0,
                // release at 5.2, so j() is called.
                if ((Time.time - lastClickTime) <= dblClickThreshold)
                {
                    controlScript.j();
                }
                else
                {
                    controlScript.acProgressBar.Value = 0;
                    controlScript.idle();
                }
            }



        }

        // Only NORMAL and ACTIVE are remembered, so other states never overwrite the last real
        // state.
        if ((control.controlState == UIButton.CONTROL_STATE.NORMAL) || (control.controlState == UIButton.CONTROL_STATE.ACTIVE))
        {
            state = control.controlState;
        }
    }

    /// <summary>
    /// Runs on the lock instance and flips IsDraggable on every button; isDragging ends up with the
    /// last button's value. Turning dragging on brightens the buttons and stops the Trick button
    /// repeating. Turning it off dims them, restores the Trick repeat, and saves positions
    /// afterwards.
    /// </summary>
    public void DragToggle()
    {
        UIActionBtn button;
        int done = 0;
        foreach (Transform b in Buttons)
        {
            button = b.GetComponent<UIActionBtn>();
            button.IsDraggable = !button.IsDraggable;
            isDragging = button.IsDraggable;

            if (isDragging == true)
            {
                if (b.gameObject.name == "Button_D")
                {
                    b.transform.FindChild("duck").GetComponent<PackedSprite>().SetColor(new Color(1, 1, 1, 1));
                    b.transform.FindChild("duckJump").GetComponent<PackedSprite>().SetColor(new Color(1, 1, 1, 1));
                }
                else
                {
                    button.SetColor(new Color(1, 1, 1, 1));
                }
                if (button.name == "Trick") {
                    button.repeat = false;
                    button.methodToInvoke = string.Empty;
                }
                // This tutorial check runs once per button in the loop, because this branch never
                // sets flag 14.
                if ((GameData.tutorialFlags[9] == 1) && (GameData.tutorialFlags[14] == 0))
                {
                    SpriteText label = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
                    string tText = LanguageModule.returnText (31);
                    label.Text = tText;
                    tutScript.endTutorial();
                }
            }
            else
            {
                if (b.gameObject.name == "Button_D")
                {
                    b.transform.FindChild("duck").GetComponent<PackedSprite>().SetColor(new Color(1, 1, 1, 0.6f));
                    b.transform.FindChild("duckJump").GetComponent<PackedSprite>().SetColor(new Color(1, 1, 1, 0.6f));
                }
                else
                {
                    button.SetColor(new Color(1, 1, 1, 0.6f));
                }
                if (button.name == "Trick") {
                    button.methodToInvoke = "playTrick";
                    button.repeat = true;
                }
                // Marks that dragging ended, so the new layout is saved after the loop.
                done = 1;
                if ((GameData.tutorialFlags[9] == 1) && (GameData.tutorialFlags[14] == 0))
                {
                    // Setting flag 14 on the first button means the off-branch tutorial text is
                    // applied only once per toggle.
                    GameData.tutorialFlags[14] = 1;
                    SpriteText label = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
                    string tText = LanguageModule.returnText (32);
                    label.Text = tText;
                    tutScript.endTutorial();
                }
            }
        }
        if (done > 0)
        {
            setButtonPositions();
        }
    }

    ///// accelerometer
    void AccelToggle()
    {
        if (accelToggleState == 0)
        {
            accelToggleState = 1;
            controlScript.accel = PlayerScript.ControlsB.AccelFlip;
            Buttons[0].gameObject.SetActive(true);
            Buttons[1].gameObject.SetActive(true);
            Buttons[2].gameObject.SetActive(false);
            Buttons[3].gameObject.SetActive(false);
            Buttons[4].gameObject.SetActive(true);
        }
        else if (accelToggleState == 1)
        {
            accelToggleState = 2;
            controlScript.accel = PlayerScript.ControlsB.AccelSpeed;
            Buttons[0].gameObject.SetActive(false);
            Buttons[1].gameObject.SetActive(false);
            Buttons[2].gameObject.SetActive(true);
            Buttons[3].gameObject.SetActive(true);
            Buttons[4].gameObject.SetActive(true);
        }
        else if (accelToggleState == 2)
        {
            accelToggleState = 0;
            controlScript.accel = PlayerScript.ControlsB.none;
            Buttons[0].gameObject.SetActive(true);
            Buttons[1].gameObject.SetActive(true);
            Buttons[2].gameObject.SetActive(true);
            Buttons[3].gameObject.SetActive(true);
            Buttons[4].gameObject.SetActive(true);
        }
    }


}
