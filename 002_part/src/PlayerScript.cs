/*
 * Drives a physics motorbike and its rider. Each frame, Update turns keyboard, gamepad and tilt
 * input into wheel torque, drag, centre-of-mass shifts and air torque, and tracks air time, flips,
 * wheelies and landings to award score through ScoreCount. Start loads game data, builds audio
 * sources under the "Audio" child, dresses the rider, bike and ragdolls in the equipped items, and
 * caps the course stats. Public methods such as j, goDuck, idle, flipForward and flipBackward
 * serve on-screen buttons as well as the keyboard path. A crash parks the bike far away and
 * releases prebuilt ragdolls; a coroutine then rebuilds them and returns to a checkpoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerScript : MonoBehaviour
{
		/// <summary>
		/// Grows by trickProgressValue each frame while trickPlaying. Reaching 1 completes the
		/// trick in Update. It is reset to 0 by a crash, by ducking during a trick, and by
		/// rewinding an unfinished trick.
		/// </summary>
		public UIProgressBar acProgressBar;
		public bool trickPlaying;
	  public GameObject trickBtn;
    /// <summary>
    /// Set only by InitAndroidConfigLink, which runs for the device models matched in Awake;
    /// CheckForPhoneSlidedStatus polls it.
    /// </summary>
    private AndroidJavaObject currentConfig;
public enum ControlsA{iPhone, GUIcontrol, Keyboard,Android}
/// <summary>
/// Keyboard mode turns on the key and joystick polling in Update. The mode is also switched
/// automatically in Start and by the slide-status coroutine.
/// </summary>
public ControlsA controls;
	
public enum ControlsB {AccelSpeed, AccelFlip,none}
/// <summary>
/// Decides what tilting does (Input.acceleration.y): AccelSpeed maps it to gas and brake, AccelFlip
/// maps it to flips, and none ignores it.
/// </summary>
public ControlsB accel;
	
	public Transform com;
	
	public WheelCollider FrontRightWheel;
	public WheelCollider BackWheel;
	
	public Animation biker;
	public GameObject bikerGO;
	
	public bool releaseDuckToJump=true;
	public float EngineRPM;
	/// <summary>
	/// Throttle direction: 1 gas, -1 brake, 0 idle. It is multiplied into both wheels' motorTorque
	/// every frame and cleared whenever throttleBtnActive is false.
	/// </summary>
	private int mouseDown=0;
	private bool bothButtonsPressed=false;
	private bool BalanceTheBike=true;
	
	private bool speededUp;
	private bool speededDown;
	private bool RagDollSpawned;
	private GameObject ragdoll;
	private GameObject ragdollbike;
	/// <summary>
	/// Jump state: 0 none, 1 requested by j, 2 the bike has left the ground; it returns to 0 on
	/// landing. While it is nonzero, the 40-unit ground speed cap in Update is skipped.
	/// </summary>
	private int hasJumped;
	public bool airborne;
	private int jumpCount;
	public scoreCount ScoreCount;
	private float airTimeStart;
	private float airTime;
	private float highestAirTime;
	private int flipsForward;
	private int flipsBackward;
	/// <summary>
	/// Local x-axis rotation added up each frame (angular velocity times deltaTime, in radians) and
	/// zeroed while grounded. Reaching +5 or -5 counts a flip and resets it to -1 or +1, so a
	/// second forward flip in the same jump needs 6 radians, about 344 degrees.
	/// </summary>
	public float total;

	public float defaultCenterOfMass=-0.7f;
	/// <summary>
	/// Current centre-of-mass height target. Air flips set it to 1; with no flip input it eases 10%
	/// per frame back toward defaultCenterOfMass.
	/// </summary>
	public float CenterOfMass=-1.5f;//modify this to whatever you like
	public float comZ=-0.03f;//modify this to whatever you like
	/// <summary>
	/// While throttling on the ground, drag = speed / dragDivider clamped to 0..1; for example
	/// speed 30 gives drag 0.3.
	/// </summary>
	public int dragDivider=100;
	
	public float EngineTorque=40;
	public float MaxEngineRPM=30;
	public float rpm=0.1f;
	public float maxRpm=50;
	/// <summary>
	/// Written into the global Physics.gravity y in Start.
	/// </summary>
	public int gravity=-20;
	
	private bool doingWheelie;
	/// <summary>
	/// Seconds a wheelie stays flagged after the bike leaves the ground; when it runs out,
	/// doingWheelie clears and the window refills to 0.2.
	/// </summary>
	private float wheelieTimeWindow=0.2f;
	
	/// <summary>
	/// Each is 1 while its flip input is held, set by the flip methods or by the flipF/flipB string
	/// messages. When both are 0 the bike balances and self-levels.
	/// </summary>
	public int flipBack=0;
	public int flipForw=0;
	/// <summary>
	/// At 0, gas and brake return at once and ignore input.
	/// </summary>
	public int controlsStatus=1;

	/// <summary>
	/// Set by gas, brake and setThrottleBtn. While false, the end of Update clears the throttle and
	/// eases ground drag toward 6.
	/// </summary>
	public bool throttleBtnActive=false;
	
	public GameObject SlipPrefab;
	private WheelHit CorrespondingGroundHit;
	public int fadeSkidSound;
	private float slipVolume;
  private AudioSource skidSource;
    public AudioClip skid;
    private AudioSource crashSource;
    public AudioClip crash;
  private AudioSource bumpSource;
    public AudioClip bump;
  private AudioSource TrickSource;
    public AudioClip TrickSound;
	
          private AudioSource WooHoo;
          public AudioClip wooHooClip;
	          /// <summary>
	          /// Becomes 1 once the cheer has played during the current air time and is reset on
	          /// landing, so the cheer plays at most once per jump.
	          /// </summary>
	          private int maxVoice=0;
	
	
    public GameObject neck;
	private GameObject hips;

	private AnimationState rotAnimation;
	
	public SpriteText acText;
	public SpriteText fsText;
	public SpriteText smText;
	private float AC;
	private float FS;
	private float SM;
	
	public Projector shadowProjector;
	
	public levelLoad levelKeeper;
	
	/// <summary>
	/// Per-frame increment of the trick progress bar, taken from the active trick's data; for
	/// example 0.02 fills the bar in 50 frames.
	/// </summary>
	private float trickProgressValue;
	
public GameObject gui;
	
	public string course;
	
	/// <summary>
	/// Seconds left of the on-fire state. It counts down every frame and is restarted to
	/// maxFireTime by perfect landings.
	/// </summary>
	private float onFireTimeWindow = 6;
	private float maxFireTime = 6;
	
		private float animRotation;
		private float toAnimRotation;
	/// <summary>
	/// Bike pitch (euler x) in whole degrees, mapped into -180..180; for example 350 becomes -10.
	/// </summary>
	private int bikeDirection;
	
  public UIBistateInteractivePanel tutPanel;
	public playNextTut tutScript;

      /// <summary>
      /// Time.time of each wheel's first ground contact after a flip has armed
      /// perfectLandingActive. A value of 0 means that wheel has not touched yet.
      /// </summary>
      private float perfectLandingBackWheelHit;
      private float perfectlandingFrontWheelHit = 0;
      public int perfectLandingActive;
      private int perfectLandingsInaRaw = 0;

      public SpriteText landingText;
      public ParticleEmitter starsGood;
      public ParticleEmitter starsPerfetc;
	public ParticleEmitter wheelsFire;
    public GameObject onFireGO;
    public int jumpDuck;
	private int clickJCount;
	
	/// <summary>
	/// Direction of the last air steering: 1 gas, -1 brake, 0 none since landing. Reversing
	/// direction halves the x velocity.
	/// </summary>
	public int airControling;
    private bool ducked=false;
	
	/// <summary>
	/// Time budget for air steering force. It counts down only while airControling is nonzero, and
	/// it is refilled to airControlMaxWindow when the throttle is released or the steering
	/// direction reverses.
	/// </summary>
	public float airControlWindow=0.005f;
	public float airControlMaxWindow=0.005f;
	
	public int trickPlayed;
	
	public GameObject wheelieCounterGraphic;
	public PackedSprite wheelieCounterAnimation;
	/// <summary>
	/// wheelieCount is the level shown by the counter graphic, 0 to 32. wheelieCounter counts
	/// wheelie frames: flip raises it and Update lowers it while no wheelie is held.
	/// </summary>
	public int wheelieCount;
	private int wheelieCounter;

		/// <summary>
		/// Makes a child GameObject under "Audio", named after the clip, with a non-looping
		/// AudioSource at volume 0; callers set the volume afterwards. With play true the source
		/// starts silently, as the skid source does before Update fades it in through slipVolume.
		/// </summary>
		private AudioSource CreateAudioSource(AudioClip clip,bool play){
        GameObject go = new GameObject(clip.name);
        go.transform.parent = transform.FindChild("Audio");
		go.transform.localPosition=Vector3.zero;
		go.transform.localRotation=Quaternion.identity;
		
			go.AddComponent(typeof(AudioSource));
		
        go.audio.clip = clip;
        go.audio.loop = false;
        go.audio.playOnAwake = false;
        go.audio.volume = 0f;
			if(play){
        			go.audio.Play();
			}
        return go.audio;
    }
	
	/// <summary>
	/// For matched models of one manufacturer, stores 1 under the device pref and starts the
	/// slide-status polling. Every other manufacturer stores 0. Other models of the matched
	/// manufacturer leave the pref untouched.
	/// </summary>
	void Awake(){
		if(SystemInfo.deviceModel.Contains("Sony Ericsson")){
				if(SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i")){
					PlayerPrefs.SetInt("SonyEricssonDevice",1);
					InitAndroidConfigLink();
					StartCoroutine(CheckForPhoneSlidedStatus());
				}
			}else{
				PlayerPrefs.SetInt("SonyEricssonDevice",0);
			}
	}
	
	private void InitAndroidConfigLink(){
			// Reads the current Activity from the UnityPlayer static and then its Resources
			// Configuration. Only the class handle is disposed by the using block; the
			// configuration object is kept.
			using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
            currentConfig = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
        }
	}
	
	/// <summary>
	/// Polls every 2 seconds for as long as the component lives. navigationHidden 1 hides the
	/// on-screen gui and switches to Keyboard; 0 or 2 shows the gui and switches back to the touch
	/// mode.
	/// </summary>
	private IEnumerator CheckForPhoneSlidedStatus() {

        while (true) {
            int nav = currentConfig.Get<int>("navigationHidden");
            print ("NAV:" + nav);
            if(nav==2 || nav==0){ // show keys
            	gui.SetActive(true);
            	controls=ControlsA.iPhone;
            }else if(nav==1){ // phone slided, hide keys, use controls
            	gui.SetActive(false);
            	controls=ControlsA.Keyboard;
            }
            yield return new WaitForSeconds(2);
        }
    }
	
	// Use this for initialization
	void Start ()
	{
           // Game data must be loaded before setUpMax reads the equipped items, the trick table
           // and the stats.
           GameData.loadState();
           GameData.initTutorialFlags();

               Application.targetFrameRate=60;
		Physics.gravity=new Vector3(0,gravity,0);
		// Pause and crash states change timeScale, so it is set back to 1 when the scene starts.
		Time.timeScale=1;
		// setUpMax retextures this hips object, so this exact child path must exist in the rider
		// hierarchy.
		hips=bikerGO.transform.Find("group1/pasted__group/pasted__pasted__Character1_Reference/Max_Hips").gameObject;
		
		// IndexOf greater than 0 matches the substring only when it is not at the very start of
		// the model name.
		if(SystemInfo.deviceModel.IndexOf("R800i")>0 || SystemInfo.deviceModel.IndexOf("Experia")>0){
			controls=ControlsA.Keyboard;
		}
		
		skidSource=CreateAudioSource(skid,true);
		
		crashSource=CreateAudioSource(crash,false);
		crashSource.pitch=1.25f;
		
		crashSource.volume=0.6f;

		bumpSource=CreateAudioSource(bump,false);
		bumpSource.volume=0.7f;
		
				TrickSource=CreateAudioSource(TrickSound,false);
		TrickSource.volume=1f;
		
      // The cheer source exists only outside editor mode. Update tests the mode before it touches
      // WooHoo, so editor mode never reads the missing source.
      if (GameData.Mode != GameData.GameStatus.Editor) {
        WooHoo = CreateAudioSource(wooHooClip, false);
        WooHoo.volume = 0.2f;
      }
		setUpMax();
	}
	
	public void setLevelId(string ehat){
	}
	
	/// <summary>
	/// Swaps the helmet under neck for the equipped prefab in the same pose, retextures the hips
	/// and the bike, and labels the trick button or hides it at scale 0 when the slot holds no
	/// trick. It then copies the stats into GameData, applies course caps in game mode, builds the
	/// ragdolls there, and saves.
	/// </summary>
	void setUpMax (){
      // With trick index 0, trickProgressValue stays 0, so the progress bar never fills.
      if (GameData.activeBikerTrick > 0) {
				trickProgressValue=GameData.bikerTricks[GameData.activeBikerTrick].progressValue;
			}
		
		GameObject helmetRef=neck.transform.FindChild("ActiveHelmet").gameObject;

		GameObject newHelmet=(GameObject)Instantiate(Resources.Load("items/"+GameData.items[GameData.helmet].item,typeof(GameObject)),helmetRef.transform.position,helmetRef.transform.rotation);
       
		// The old helmet is destroyed only after the new one has copied its position. The new one
		// takes the same name so later FindChild lookups still work.
		Destroy(helmetRef);
		newHelmet.transform.parent=neck.transform;
		newHelmet.name="ActiveHelmet";
		
		hips.renderer.material.mainTexture=(Texture2D)Resources.Load("items/"+GameData.items[GameData.uniform].item,typeof(Texture2D));
		renderer.material.mainTexture=(Texture2D)Resources.Load("items/"+GameData.items[GameData.bike].item,typeof(Texture2D));

      if (GameData.bikerTricks[GameData.activeBikerTrick] != null) {
               trickBtn.transform.FindChild("trickText").GetComponent<SpriteText>().Text="[#ffff00]"+GameData.bikerTricks[GameData.activeBikerTrick].trickName;
           trickBtn.transform.FindChild("trickTextShadow").GetComponent<SpriteText>().Text=GameData.bikerTricks[GameData.activeBikerTrick].trickName;
        }else{
            trickBtn.transform.localScale=new Vector3(0, 0, 0);
        }


            
          SM=GameData.fullsm;
          FS=GameData.fullfs;
          AC=GameData.fullac;
          // SM and FS are shown one higher than the stored full values; a stored sm of 0.5 becomes
          // x1.5.
          SM++;
          FS++;

         GameData.ac=AC;
         GameData.fs=FS;
         GameData.sm=SM;

         if (GameData.Mode == GameData.GameStatus.Game) {
           acText.Text = "-" + AC +"s";
           fsText.Text = "x" + FS;
           smText.Text = "x" + SM;

           float capSM=0f;
           float capAC=0f;
           
           // Per-course caps, with 3 for any other course. Example: on "docks" a stored sm of 1.0
           // becomes SM 2.0, which is over 1.6, so it is capped to 1.6, " cap:1.6" is appended and
           // levelCaped is set.
           switch(course){
					case "beach":
						capSM=1.3f;
						capAC=1.2f;
					break;
					case "docks":
						capSM=1.6f;
						capAC=2.4f;
					break;
					default:
						capSM=3;
						capAC=3;
					break;
					
					
					}
           
           
           if(GameData.sm>capSM){
               smText.Text += " cap:"+capSM+""; 
               GameData.sm=SM=capSM;
               levelKeeper.levelCaped=1;
           }
           if(GameData.ac>capAC){
               acText.Text += " cap:"+capAC+"s"; 
               GameData.ac=AC=capAC;
               levelKeeper.levelCaped=1;
           }
		
            // Ragdolls are built only in game mode; spawnRagdoll returns early in editor mode, so
            // it never needs them there.
            setUpRagDolls();
         }
         // Saved after capping, so the capped values are stored.
         GameData.saveState(this);
	}
	
	/// <summary>
	/// Instantiates the rider and bike ragdolls from Resources and parks them as kinematic bodies
	/// at x -500 until spawnRagdoll moves them in. The ragdoll helmet and textures are swapped to
	/// the equipped items the same way as the live rider's. Called from setUpMax and again after
	/// every crash by spawnAngel.
	/// </summary>
	void setUpRagDolls(){
		ragdoll=(GameObject)Instantiate(Resources.Load("ragdoll"));
		ragdoll.transform.position=new Vector3(-500,15,0);
		ragdoll.rigidbody.isKinematic=true;
		
		ragdollbike=(GameObject)Instantiate(Resources.Load("ragdollBike"));
		ragdollbike.transform.position=new Vector3(-500,10,0);
		ragdollbike.rigidbody.isKinematic=true;
		GameObject hurestGo=ragdoll.transform.FindChild("Max_Spine/max_Spine1/max_Neck/ActiveHelmet").gameObject;
		GameObject newHelmetRagdoll=(GameObject)Instantiate(Resources.Load("items/"+GameData.items[GameData.helmet].item,typeof(GameObject)),hurestGo.transform.position,hurestGo.transform.rotation);
		newHelmetRagdoll.transform.localScale=new Vector3(1f,1f,1f);
		newHelmetRagdoll.transform.parent=hurestGo.transform.parent;
		Destroy(hurestGo);
		newHelmetRagdoll.name="RagdollHead";
		ragdoll.renderer.material.mainTexture=(Texture2D)Resources.Load("items/"+GameData.items[GameData.uniform].item,typeof(Texture2D));
		ragdollbike.renderer.material.mainTexture=(Texture2D)Resources.Load("items/"+GameData.items[GameData.bike].item,typeof(Texture2D));
	}
	
	/// <summary>
	/// Shows localized text number N in the tutorial panel and updates tutorial flags. Ids 1, 4 and
	/// 5 pause the game once the panel finishes its transition. Ids 2, 3 and 6 close tutorial
	/// stages through tutScript. Any other id changes nothing.
	/// </summary>
	void showTut(int id){
	
		SpriteText tutMsg=tutPanel.transform.GetChild(0).GetComponent<SpriteText>();  
		if(id==1){
      GameData.tutorialFlags[6]=1;
			string text = LanguageModule.returnText(10);
			tutMsg.Text = text;
			tutPanel.BringIn();
			tutScript.hideBigCollider();
			tutPanel.AddTempTransitionDelegate(pauseGameAfterTransition);
		}
		if(id==2){
      GameData.tutorialFlags[7]=1;
			string text = LanguageModule.returnText(11);
			tutMsg.Text = text;
			tutPanel.BringIn();
			tutScript.endTutorial(2);
		}
		if(id==3){
			string text = LanguageModule.returnText(12);
			tutMsg.Text = text;
			tutPanel.BringIn();
			tutScript.endTutorial();
		}
		
		if(id==4){
      GameData.tutorialFlags[6]=1;
      GameData.tutorialFlags[8]=0;
			string text = LanguageModule.returnText(13);
			tutMsg.Text = text;
			tutPanel.BringIn();
			tutPanel.AddTempTransitionDelegate(pauseGameAfterTransition);
		}
		
		if(id==5){ 
      GameData.tutorialFlags[11]=1;
			string text = LanguageModule.returnText(25);
			tutMsg.Text = text;
			tutPanel.BringIn();
			tutPanel.AddTempTransitionDelegate(pauseGameAfterTransition);
		}
		
		if(id==6){ 
			string text = LanguageModule.returnText(27);
			tutMsg.Text = text;
			tutPanel.BringIn();
				tutScript.endTutorial();
		}
		
		
	}
	
	/// <summary>
	/// Added as a one-time transition delegate, so it pauses once the panel is fully shown. It
	/// freezes UI animation, stops the score timer in game mode, and sets a near-zero timeScale. If
	/// flag 11 is set and flag 12 is not, it also advances the tutorial to step 18.
	/// </summary>
	void pauseGameAfterTransition(UIPanelBase panel, EZTransition trans)
	{
   
		EZAnimator.instance.PauseAll();
      if (GameData.Mode == GameData.GameStatus.Game) {
				ScoreCount.StartTimer(false, true, 0);
      }

		Time.timeScale=0.0000001f;
    if (GameData.tutorialFlags[11] == 1 && GameData.tutorialFlags[12] == 0) {
        tutScript.playNext(18);
    }
	}
	/// <summary>
	/// Undoes pauseGame: resumes the score timer in game mode, sets timeScale back to 1 and
	/// unpauses UI animation.
	/// </summary>
	void unpauseGame(){
      if (GameData.Mode == GameData.GameStatus.Game) {
				ScoreCount.StartTimer(false, false, 0);
      }

		Time.timeScale=1;
		EZAnimator.instance.UnpauseAll();
	}
	
	/// <summary>
	/// The same pause as pauseGameAfterTransition, without the tutorial step.
	/// </summary>
	void pauseGame(){
		EZAnimator.instance.PauseAll();
      if (GameData.Mode == GameData.GameStatus.Game) {
				ScoreCount.StartTimer(false, true, 0);
      }

		Time.timeScale=0.0000001f;
	}
	
	void Update ()
	{
       // When the on-fire window runs out while the state is active, it turns off the wheel fire
       // and the fire object and banks the on-fire score.
       onFireTimeWindow-=Time.deltaTime;
       if (onFireTimeWindow<0 && ScoreCount.onFire==1) {
      	   ScoreCount.onFire=0;
		   wheelsFire.emit=false;
			onFireGO.SetActive(false);
           ScoreCount.addOnFireScore();
       }
		// Moves the jump state from 1 to 2 on takeoff and from 2 to 0 on landing.
		if(hasJumped==1){
		
			if(airborne){
				hasJumped=2;
			}
		}else if(hasJumped==2){
			if(!airborne){
				hasJumped=0;
			}
			
		}

      // Keeps the com transform on the rigidbody's current centre of mass, which this script moves
      // often.
      com.localPosition=rigidbody.centerOfMass;
		
		
		// Holding w or joystick button 0 or 2 ducks; releasing it calls idle, which jumps.
		// Releasing s adds an upward velocity change of 10.
		if(controls==ControlsA.Keyboard ){
			if(Input.GetKey("w") || Input.GetKey("joystick button 2") || Input.GetKey("joystick button 0")){
				goDuck();	
			}
			if(Input.GetKeyUp("s")){
				rigidbody.AddForce(Vector3.up*10,ForceMode.VelocityChange);
				rigidbody.drag=0;
				ducked=false;
			}
			
			if(Input.GetKeyUp("w") || Input.GetKeyUp("joystick button 2") || Input.GetKeyUp("joystick button 0")){
				releaseDuckToJump=true;
				idle();
				
			}
		}
		
		
		
		
		
		// Example: a pitch of 350 degrees becomes -10.
		bikeDirection=(int)(transform.rotation.eulerAngles.x);
		if(bikeDirection>180){
			bikeDirection-=360;
		}
		
		
		// When switching between the air and ground rotation clips, the new clip takes the old
		// clip's time so the pose does not jump.
		if(airborne){
			if(rotAnimation!=biker["RotationAir"]){
				rotAnimation=biker["RotationAir"];
				rotAnimation.time=biker["RotationGround"].time;
			}

		}else{
			if(rotAnimation!=biker["RotationGround"]){
				rotAnimation=biker["RotationGround"];
				rotAnimation.time=biker["RotationAir"].time;
				
			}
		
		}

		if(rotAnimation==biker["RotationGround"] || ((flipBack==0 && flipForw==0))){
		// Target pose time: the middle of the clip, moved 3.6 s for every 90 degrees of pitch,
		// plus 0.03 per unit of forward speed. Example: clip length 7.2, pitch 45, x speed 10
		// gives 3.6 - 1.8 + 0.3 = 2.1. In the air with a flip held, the pitch term is added
		// instead and speed is ignored.
		animRotation=rotAnimation.length/2-(bikeDirection/90f*3.6f)+(rigidbody.velocity.x>0 ? rigidbody.velocity.x*0.03f : 0);
		}else{
			animRotation=rotAnimation.length/2+(bikeDirection/90f*3.6f);
		}
		
		// Eases the clip time toward the target at 5 times deltaTime, so the clip is scrubbed as a
		// pose rather than played.
		toAnimRotation=Mathf.Lerp(rotAnimation.time,animRotation,Time.deltaTime*5);
							rotAnimation.time=toAnimRotation;
		 
		 	// Only when no trick in the air, speed-up, wheelie, brake, jump, start or duck
		 	// animation is running is the rotation clip faded in and frozen at speed 0, so its
		 	// time sets the pose. Otherwise it is parked at its middle.
		 	if(!(trickPlaying && airborne) && !speededUp && !biker.IsPlaying("SpeedUp") && !biker.IsPlaying("wheelie") && !biker.IsPlaying("Brake") && !biker.IsPlaying("Jump") && !biker.IsPlaying("StartAnim") && !biker.IsPlaying("Duck")){
				biker.CrossFade(rotAnimation.name);
				
				rotAnimation.speed=0;
  				rotAnimation.wrapMode= WrapMode.ClampForever;
			}else{
				rotAnimation.time=rotAnimation.length/2;
			
			}
			
				if (BackWheel.rpm < -100 && BackWheel.isGrounded && !ducked) {
						biker["backwards"].speed = 1;
						biker.Play("backwards");
				}
		
		// After a flip arms perfectLandingActive, records when each wheel first touches the
		// ground.
		if(BackWheel.isGrounded && perfectLandingActive==1 && perfectLandingBackWheelHit==0){
			perfectLandingBackWheelHit=Time.time;
		}
		if(FrontRightWheel.isGrounded && perfectLandingActive==1 && perfectlandingFrontWheelHit==0){
			perfectlandingFrontWheelHit=Time.time;
		}
		
		
		if(perfectLandingBackWheelHit>0 && perfectlandingFrontWheelHit>0){
		
			// pref is front touchdown minus back touchdown. 0.02 to 0.05 s is perfect; -0.021 to
			// 0.02 or 0.05 to 0.065 is good; larger gaps either way are bad. Example: back at
			// 10.00 and front at 10.03 gives 0.03, a perfect landing.
			float pref=(perfectlandingFrontWheelHit-perfectLandingBackWheelHit);
			
			
			if(pref>0.02f && pref<0.05f){ //perfect
			
				starsPerfetc.Emit(100);
				
					// Two perfect landings in a row turn on fire for maxFireTime seconds. One
					// perfect landing while already on fire refreshes the timer. Both cases, and
					// every good or bad landing, reset the streak.
					perfectLandingsInaRaw++;
						if(perfectLandingsInaRaw==2){
							ScoreCount.onFire=1;
							wheelsFire.emit = true;
							onFireGO.SetActive(true);
						onFireTimeWindow=maxFireTime;
						perfectLandingsInaRaw=0;
					}else if(perfectLandingsInaRaw==1 && ScoreCount.onFire==1){
						onFireTimeWindow=maxFireTime;
						perfectLandingsInaRaw=0;
					}
					
				sayPerfect ();
				ScoreCount.addTrick("PERFECT LANDING",1000,"[#00ff00]");
				
			}else if((pref>=-0.021f && pref<=0.02f) ||(pref>=0.05f && pref<0.065f)){ //good
			starsGood.Emit(100);
				perfectLandingsInaRaw=0;
				sayGood ();
				ScoreCount.addTrick("GOOD LANDING",300,"[#ffff00]");
				
			}else if(pref>0.065f || pref<-0.021f){ //bad
				perfectLandingsInaRaw=0;
				sayBad ();
				
			}
			
			// Disarms the check and clears both times until the next flip arms it again.
			perfectLandingActive=0;
			
			perfectLandingBackWheelHit=0;
			perfectlandingFrontWheelHit=0;
		}
		
		
		if(!airborne && RagDollSpawned){
			RagDollSpawned=false;
		}

      
		
		EngineRPM = (BackWheel.rpm);



    // A kinematic body counts as grounded too. On the first grounded frame after air time, it
    // resets air time, jump and flip counts and the air combo, and plays the land and bump sounds.
    if (BackWheel.isGrounded || FrontRightWheel.isGrounded || rigidbody.isKinematic) {

      if (this.airborne) {
				airControling=0;

				maxVoice=0;
		// The land clip is loaded from Resources on every landing.
		AudioClip landSound=(AudioClip)Resources.Load("FX/land",typeof(AudioClip)) as AudioClip;
				 audio.volume=0.2f;
		audio.PlayOneShot(landSound);
	
          	airTime=0;
            jumpCount=0;
            flipsForward=0;
            flipsBackward=0;
          if(ScoreCount!=null){
            ScoreCount.breakAirCombo();
          }
		  	bumpSource.volume=0.3f;
            bumpSource.Play();
		}
		
        airborne = false;
        total=0;
      } else {
	  // The air steering budget drains only once steering has started in this jump, and it never
	  // goes below 0.
	  if(airControling!=0){
			airControlWindow-=Time.deltaTime;
	  }
	  
		if(airControlWindow<0){
			airControlWindow=0;
		}
        airborne = true;
		rigidbody.drag=0.1f;
		BalanceTheBike=true;
		// airTime 0 means the jump has not started. The first airborne frame stores the start time
		// and sets 0.1; later frames hold the real duration. The cheer needs more than 0.2 s in
		// the air, a height above 5 and an x speed above 25.
		if(airTime>0){
			airTime=Time.time-airTimeStart;
            if(GameData.Mode != GameData.GameStatus.Editor && airTime > 0.2f && ! WooHoo.isPlaying){
              if (this.transform.position.y > 5 && maxVoice == 0) {
                if (this.rigidbody.velocity.x > 25) {
                  WooHoo.Play();
                  maxVoice = 1;
                }
              }
            }
		}else{
			airTimeStart=Time.time;
			airTime=0.1f;
		}
        
      }
	  
	  // Keyboard: d or joystick button 3 flips forward and a or button 1 flips backward; with
	  // neither held, it balances and clears the flip and wheelie flags. e plays the trick and
	  // releasing e rewinds it. Right arrow or shift is gas, left is brake; with neither held, the
	  // throttle is released and any speed-up pose is reversed.
	  if ( controls == ControlsA.Keyboard ) {
			if ( Input.GetKey("d") || Input.GetKey("joystick button 3") ) {
                flipForward();
			} else if ( Input.GetKey("a") || Input.GetKey("joystick button 1")) {

               flipBackward();

			} else {
				CenterOfMass=Mathf.Lerp(CenterOfMass,defaultCenterOfMass,0.1f);
				BalanceTheBike=true;
				flipBack=0;
				flipForw=0;
				doingWheelie=false;
			
			}
		 
			if(Input.GetKey("e") && GameData.Mode==GameData.GameStatus.Game){
				playTrick();
			}
			
			if(Input.GetKeyUp("e") && GameData.Mode==GameData.GameStatus.Game){
				rewindTrick(true);
			}
			
			if ( Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.RightShift) ) {
					gas();
			} else if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.LeftShift)){ 
					brake ();
			} else {
					throttleBtnActive=false;
			    	mouseDown=0;
    				if(speededUp){
    					revertSpeedUpFast();
    				}
					speededDown=false;
			
			}
			
			
				
		
			
		}
      
 		
		// Tilt beyond a 0.05 dead zone gives a sign. Positive means flip backward or brake and
		// negative means flip forward or gas, depending on accel. Inside the dead zone, the bike
		// levels in the air in touch-flip mode, and on the ground it resets the same way as the
		// keyboard.
		float tilt=0.05f;
		
		float lefty=0;
		float accelY=Input.acceleration.y;
   
 if (Mathf.Abs(accelY) > tilt ) {
		lefty=Mathf.Sign(accelY);
}
	   if(lefty>0){
		   if(accel==ControlsB.AccelFlip){
		   flipBackward();
	   }else if(accel==ControlsB.AccelSpeed){
		   brake();
	   }
	   }else if(Mathf.Abs(lefty)>0){
	   	if(accel==ControlsB.AccelFlip){
		   flipForward();
	   }else if(accel==ControlsB.AccelSpeed){
		   gas();
	   }
	   
	   }else{
		  if(airborne){
			if(controls == ControlsA.iPhone && accel == ControlsB.AccelFlip){
				
				   flipBack=0;
				flipForw=0;
				
				   // relativePos is always (150,0,0), so LookRotation faces world +x and the lerp
				   // turns the bike level toward that heading.
				   Vector3 relativePos = (transform.position+new Vector3(150,0,0)) - transform.position;
        
Quaternion rotation = Quaternion.LookRotation(relativePos);
transform.rotation = Quaternion.Lerp(transform.rotation,rotation,Time.deltaTime*3);
			}
		  }else{
		  if(accel==ControlsB.AccelFlip){
			  
				CenterOfMass=Mathf.Lerp(CenterOfMass,defaultCenterOfMass,0.1f);
				BalanceTheBike=true;
				flipBack=0;
				flipForw=0;
				doingWheelie=false;
			  
		  }else if(accel==ControlsB.AccelSpeed && controls==ControlsA.iPhone){
		
					throttleBtnActive=false;
			    	mouseDown=0;
    				if(speededUp){
    					revertSpeedUpFast();
    				}
					speededDown=false;
		  }}
	   }
	   
	   
	   // With no flip held in the air, the bike levels more slowly, at 0.5 times deltaTime.
	   if(airborne && flipBack==0 && flipForw==0){
			 Vector3 relativePos = (transform.position+new Vector3(150,0,0)) - transform.position;
		  Quaternion rotation = Quaternion.LookRotation(relativePos);
		  transform.rotation = Quaternion.Lerp(transform.rotation,rotation,Time.deltaTime*0.5f);
		  
	   }
	  // During a wheelie, flip owns the centre of mass, so this ground setting is skipped.
	  if(!doingWheelie && !airborne){
		  rigidbody.centerOfMass=new Vector3(rigidbody.centerOfMass.x,CenterOfMass,comZ);
		}
	  
      BackWheel.motorTorque = EngineTorque* mouseDown;
      FrontRightWheel.motorTorque = EngineTorque * mouseDown;
		
	  Vector3 vel=rigidbody.velocity;
		// Caps ground speed when no jump is in progress: a velocity of magnitude 50 is rescaled to
		// 40 in the same direction.
		if (vel.sqrMagnitude >=40*40 && hasJumped==0 && !airborne) {
          
			rigidbody.velocity = vel.normalized * 40;
		}
		
		if(mouseDown!=0 && !airborne){
      		rigidbody.drag=Mathf.Clamp01(rigidbody.velocity.magnitude/dragDivider);
		}
      rpm=BackWheel.rpm;
      // Braking while rolling forward fast sets heavy drag and brake torque; above 200 front-wheel
      // rpm it also leaves skid marks and starts the skid sound. The next block does the same for
      // gas while rolling backward.
      if (mouseDown == -1 && BackWheel.rpm > 100 && BackWheel.isGrounded && FrontRightWheel.isGrounded) {
        rigidbody.drag=5;
        BackWheel.brakeTorque = 40;
        FrontRightWheel.brakeTorque = 40;
        if (FrontRightWheel.rpm>200) {
           
           FrontRightWheel.GetGroundHit(out CorrespondingGroundHit);
           Instantiate(SlipPrefab,CorrespondingGroundHit.point,Quaternion.identity);
          if (!skidSource.isPlaying) {
            skidSource.time=1.5f;
            skidSource.pitch=1.0f;
            skidSource.Play();
            slipVolume=0.7f;
          }
        }
      }
      
      if (mouseDown == 1 && BackWheel.rpm < -100 && BackWheel.isGrounded && FrontRightWheel.isGrounded) {
        rigidbody.drag=5;
        BackWheel.brakeTorque = 50;
        FrontRightWheel.brakeTorque = 50;
        if (BackWheel.rpm<-200) {
           BackWheel.GetGroundHit(out CorrespondingGroundHit);
           Instantiate(SlipPrefab,CorrespondingGroundHit.point,Quaternion.identity);
          if (!skidSource.isPlaying) {
            skidSource.time=1.5f;
            skidSource.pitch=1.0f;
            skidSource.Play();
            slipVolume=0.7f;
          }
        }
      }
      
      // Brake torque is released once the skid sound has stopped.
      if (!skidSource.isPlaying) {
        BackWheel.brakeTorque = 0;
        FrontRightWheel.brakeTorque = 0;
      }
		
		 

		// Angular velocity in local space times deltaTime gives the angle turned this frame.
		Vector3 local_angvel = transform.InverseTransformDirection (rigidbody.angularVelocity);
		local_angvel = local_angvel * Time.deltaTime;
		total += local_angvel.x;
		
		// The shadow shrinks as the spin grows: total 4 gives a field of view of 14 - 6 = 8.
		shadowProjector.fieldOfView=14-Mathf.Abs(total*1.5f);
		
		// A forward flip scores, arms the landing check and adds one to a saved count; the flip
		// achievement is reported at 25, 50, 75 and 100 percent when the count reaches 125, 250,
		// 375 and 500.
		if(total >= 5) //forwards 360 check
      {
		  flipsForward+=1;
		  	  perfectLandingActive=1;
          if(GameData.Mode == GameData.GameStatus.Game) {
            ScoreCount.addTrick("FRONTFLIP",1000,"[#0cfd17]");
          }
		  total=-1;
       int newCount=PlayerPrefs.GetInt("frontflips")+1;
							PlayerPrefs.SetInt("frontflips",newCount);
						  if(newCount==125){
                Social.ReportProgress("frontflip",25, delegate(bool success) {

																			});
						  }else if(newCount==250){
                Social.ReportProgress("frontflip",50, delegate(bool success) {
                                                    });
						  }else if(newCount==375){
                Social.ReportProgress("frontflip",75, delegate(bool success) {
                                                    });
						  }else if(newCount==500){
                Social.ReportProgress("frontflip",100, delegate(bool success) {
                                                    });
						  }
		  if(!levelKeeper.crowd.isPlaying){
		  		levelKeeper.crowd.Play();
		  }
      }
      
       // Backward flips mirror forward flips, but the crowd sound plays only in game mode.
       if(total <= -5) //backwards 360 check
      {
		  flipsBackward+=1;
		  	  perfectLandingActive=1;
          if(GameData.Mode == GameData.GameStatus.Game) {
            ScoreCount.addTrick("BACKFLIP",1000,"[#e65211]");
          }
		  total=1;

       int newCount=PlayerPrefs.GetInt("backflips")+1;
							PlayerPrefs.SetInt("backflips",newCount);
						  if(newCount==125){
                Social.ReportProgress("backflip",25, delegate(bool success) {
                                                    });
						  }else if(newCount==250){
                Social.ReportProgress("backflip",50, delegate(bool success) {
                                                    });
						  }else if(newCount==375){
                Social.ReportProgress("backflip",75, delegate(bool success) {
                                                    });
						  }else if(newCount==500){
                Social.ReportProgress("backflip",100, delegate(bool success) {
                                                    });
						  }
           if(GameData.Mode==GameData.GameStatus.Game){
                   if(!levelKeeper.crowd.isPlaying){
                    levelKeeper.crowd.Play();
                   }
                 }
      }
	
	  // While balancing in the air, x is centred and y moves 10% from CenterOfMass toward the
	  // default. On the ground, y is set straight to the default.
	  if(BalanceTheBike){
		  if(airborne){
			  rigidbody.centerOfMass=new Vector3(0,Mathf.Lerp(CenterOfMass,defaultCenterOfMass,0.1f),comZ);
		  }else{
			  rigidbody.centerOfMass=new Vector3(rigidbody.centerOfMass.x,defaultCenterOfMass,comZ);
		  }
	  }
	  
	  if(flipForw==0 && flipBack==0){
		  BalanceTheBike=true;
	  }
	  
	// While no throttle input is active, the steering budget refills and ground drag eases toward
	// a halt.
	if(throttleBtnActive==false){
    	airControlWindow=airControlMaxWindow;
	  	mouseDown=0;
    	speededDown=false;
		slowDownToHalt();
	}
	
	// The skid fades toward 0.1 at 3 times deltaTime; at 0.2 or below it is cut to 0 and the
	// brakes are released. Below 0.3 the pitch also rises toward 1.1.
	if(slipVolume>0){
		slipVolume=Mathf.Lerp(slipVolume,0.1f,Time.deltaTime*3);
		
			if(slipVolume<=0.2f){
				slipVolume=0;
				BackWheel.brakeTorque = 0;
        FrontRightWheel.brakeTorque = 0;
			}
		skidSource.volume=slipVolume;
		if(slipVolume<=0.3f){
			skidSource.pitch=Mathf.Lerp(skidSource.pitch,1.1f,Time.deltaTime*2);
		}
	}
	
	if(doingWheelie && airborne){
		wheelieTimeWindow-=Time.deltaTime;
			if(wheelieTimeWindow<=0){
				doingWheelie=false;
				wheelieTimeWindow=0.2f;
			}
	}
	
	// Fills the trick bar while a trick plays; for example 0.01 per frame takes 100 frames.
	if(trickPlaying){
		acProgressBar.Value+=trickProgressValue;
	}
	
    // Completing the bar bursts stars, rewinds the trick, posts the first-trick achievement once,
    // and scores the trick in game mode. trickPlayed = 1 stops it from repeating.
    if(acProgressBar.Value>=1 && trickPlayed!=1){
    if (trickPlayed != 1) {
        trickBtn.transform.FindChild("stars").GetComponent<ParticleEmitter>().Emit(50);
    }
    rewindTrick(true);

    if(PlayerPrefs.GetInt("firsttrick")==0){
				GameData.postAchiev("trickster", 100d, "Trickster", "10 points for doing your first trick");
        PlayerPrefs.SetInt("firsttrick",1);
			}
    
      if ( GameData.bikerTricks[GameData.activeBikerTrick] != null && trickPlayed != 1 && GameData.Mode==GameData.GameStatus.Game) {
          ScoreCount.addTrick(GameData.bikerTricks[GameData.activeBikerTrick].trickName,GameData.bikerTricks[GameData.activeBikerTrick].trickScore,"[#ffec00]");
      }
    trickPlayed=1;
	
	}
	
	RaycastHit hit;
	// During a trick, anything within 1 unit below the bike whose parent is not named Target or
	// Coin forces a duck, which ends the trick.
	if(trickPlaying){
		if(Physics.Raycast(transform.position,Vector3.down,out hit,1)){
						 GameObject obs=hit.collider.transform.parent.gameObject;
						if(obs.name!="Target" && obs.name!="Coin"){
						  goDuck();
						}
		}
	}

    // Once a wheelie ends, the wheelie clip is played backward and the frame counter counts down.
    // In game mode, each time the counter reaches a multiple of 10 the level drops by one and the
    // counter animation reverses; the graphic hides at level 1 or below.
    if (!doingWheelie && wheelieCount>0){
    if(biker.IsPlaying("wheelie")){
      biker["wheelie"].wrapMode=WrapMode.Once;
      biker["wheelie"].speed=-1;
      biker.Play("wheelie");
    }
    wheelieCounter--;
      if (wheelieCount<=1) {
          wheelieCounterGraphic.SetActive(false);
      }
      if (GameData.Mode==GameData.GameStatus.Game &&wheelieCounter%10==0) {
      wheelieCount--;
      wheelieCounterAnimation.PlayAnimInReverse(0, wheelieCount);
      }
    }
	
	}

   /// <summary>
   /// Resets the jump count and, in game mode, ends the air combo.
   /// </summary>
   public void breakAir() {
         jumpCount=0;
      if(GameData.Mode==GameData.GameStatus.Game){
         ScoreCount.breakAirCombo();
      }
   }

   /// <summary>
   /// Moves the landing text up with an ease-out over 3 s and fades it out over 1 s. sayGood and
   /// sayBad differ only in text and colour.
   /// </summary>
   void sayPerfect()
   {
      landingText.Text = "PERFECT!";
      Color fromC = new Color(0, 230, 0, 1);
      Color toC = new Color(0, 230, 0, 0);
      Vector3 pol=landingText.transform.localPosition;
      AnimatePosition.Do(landingText.gameObject,EZAnimation.ANIM_MODE.By,new Vector3(pol.x,4,pol.z),new Vector3(pol.x,18,pol.z),new EZAnimation.Interpolator(EZAnimation.expOut),3.0f);
      FadeText.Do(landingText,EZAnimation.ANIM_MODE.By,fromC,toC,new EZAnimation.Interpolator(EZAnimation.expIn),1f);
   }
   void sayGood()
   {
      landingText.Text = "GOOD";
      Color fromC = new Color(255, 255, 0, 1);
      Color toC = new Color(255, 255, 0, 0);
      Vector3 pol=landingText.transform.localPosition;
       AnimatePosition.Do(landingText.gameObject,EZAnimation.ANIM_MODE.By,new Vector3(pol.x,4,pol.z),new Vector3(pol.x,18,pol.z),new EZAnimation.Interpolator(EZAnimation.expOut),3.0f);
      FadeText.Do(landingText,EZAnimation.ANIM_MODE.By,fromC,toC,new EZAnimation.Interpolator(EZAnimation.expIn),1f);
   }
   
   void sayBad()
   {
      landingText.Text = "Awful";
      Color fromC = new Color(230, 0, 0, 1);
      Color toC = new Color(230, 0, 0, 0);
      Vector3 pol=landingText.transform.localPosition;
       AnimatePosition.Do(landingText.gameObject,EZAnimation.ANIM_MODE.By,new Vector3(pol.x,4,pol.z),new Vector3(pol.x,18,pol.z),new EZAnimation.Interpolator(EZAnimation.expOut),3.0f);
      FadeText.Do(landingText,EZAnimation.ANIM_MODE.By,fromC,toC,new EZAnimation.Interpolator(EZAnimation.expIn),1f);
   }
   
   /// <summary>
   /// j performs a jump. While paused (timeScale below 0.1), the first call goes through and marks
   /// clickJCount, and a second call returns; any call at normal speed clears the mark.
   /// </summary>
   public void j() {
	   if(Time.timeScale < 0.1 && clickJCount==0){
			clickJCount=1;   
	   }else if(Time.timeScale < 0.1 && clickJCount==1){
     return;
	   }else{
		   clickJCount=0;
	   } 
      hasJumped=1;
      // In the tutorial stage where flags 11 and 12 are both 1, a jump resumes the game, moves
      // flag 12 to 2 and shows step 6.
      if (GameData.tutorialFlags[12]==1 && GameData.tutorialFlags[11]==1) {
        unpauseGame();
        GameData.tutorialFlags[12]=2;
        showTut(6);
      }
      jumpCount+=1;
      // Jumps are allowed while jumpCount is at most GameData.jumpCount, or at any time with the
      // back wheel grounded. A limit of 2 allows one extra jump in the air.
      if (jumpCount <= GameData.jumpCount || BackWheel.isGrounded) {
        rigidbody.drag=0;
        AudioClip jumpSound=(AudioClip)Resources.Load("FX/jump",typeof(AudioClip));
        audio.PlayOneShot(jumpSound);

        // Falling speed is zeroed first, so every jump gets the full upward change of 10.
        if(rigidbody.velocity.y<0){
          rigidbody.velocity=new Vector3(rigidbody.velocity.x,0,rigidbody.velocity.z);
        }
        rigidbody.AddForce(Vector3.up*10,ForceMode.VelocityChange);
      }

    if (trickPlaying) {
      print ("noliftoff");
    }
    ducked=false;
	  if(!trickPlaying){
		  biker["Jump"].speed=1;
          biker.Play("Jump");
	  }

	}
	
	/// <summary>
	/// On the ground, gas sets mouseDown to 1. In the air below an x speed of 15, switching from
	/// brake halves the x velocity, and the bike is pushed toward +x (-Vector3.left) while the
	/// budget lasts. At 15 or more while moving left, it is pushed right by 60 times deltaTime and
	/// the budget ceiling becomes 1.
	/// </summary>
	void gas () {
		if(controlsStatus==0){
			return;
		}
		throttleBtnActive=true;
				if(!airborne){
					mouseDown=1;
				}else{
	  				
    			float xVel=Mathf.Abs(rigidbody.velocity.x);

    			if(xVel<15){
	  			if(airControling<=0){
		   			airControlWindow=airControlMaxWindow;
	   
         
					if(airControling==-1){
						Vector3 veli=rigidbody.velocity;
						veli.x=veli.x/2;
					if(!rigidbody.isKinematic){
						rigidbody.velocity=veli;
           	}
	   }
	   airControling=1;
	  }

		  		if(airControlWindow>0){
				
					rigidbody.AddForce(-Vector3.left*(20f * GameData.doubleControl * Time.deltaTime),ForceMode.VelocityChange);
				}		
	  
      		}else if(rigidbody.velocity.x<0){
        		rigidbody.AddForce(-Vector3.left*(60 * Time.deltaTime),ForceMode.VelocityChange);
        		airControlMaxWindow=1;
      		} 
    }
    }
    
    /// <summary>
    /// Mirror of gas toward -x. On the ground it also starts the brake pose when moving right
    /// faster than 0.3 and not ducked.
    /// </summary>
    void brake () {
    	if(controlsStatus==0){
			return;
		}
		throttleBtnActive=true;
		
				if(!airborne){
					mouseDown=-1;
				}else{
					
    				float xVel=Mathf.Abs(rigidbody.velocity.x);
    				if(xVel<15){
	  				
	  				if(airControling>=0){
		  				
	  					if(airControling==1){
							Vector3 veli=rigidbody.velocity;
							veli.x=veli.x/2;
                		if(!rigidbody.isKinematic){
							rigidbody.velocity=veli;
                		}
         		}
          					airControlWindow=airControlMaxWindow;
		    			airControling=-1;
	  		}
	  		if(airControlWindow>0){
			
					rigidbody.AddForce(Vector3.left*(20f * GameData.doubleControl * Time.deltaTime),ForceMode.VelocityChange);
	  
				}		
	  
      		}else if(rigidbody.velocity.x>0){
        		rigidbody.AddForce(Vector3.left*(60 * Time.deltaTime),ForceMode.VelocityChange);
        		airControlMaxWindow=1;
      		} 
    }
	if(!biker.IsPlaying("Brake") && !speededDown  && !ducked && !airborne){
			if(rigidbody.velocity.x>0.3f){	
				speedDown();	
			}		
	}


  }
    /// <summary>
    /// Public entry for a normal crash, with no explosion.
    /// </summary>
    public void spawnRagdoll() {
      spawnRagdoll(false,Vector3.zero);
    }

	
	
	/// <summary>
	/// Runs once per crash: RagDollSpawned blocks repeats until the bike is grounded again, and
	/// editor mode never crashes. Deaths are saved and posted as progress; 5 deaths post 50% and
	/// 2.5%.
	/// </summary>
	void spawnRagdoll (bool isBomb,Vector3 pos) {
	
	if(RagDollSpawned || GameData.Mode==GameData.GameStatus.Editor){
			return;
		}
               int cod=PlayerPrefs.GetInt("timesDied")+1;
               PlayerPrefs.SetInt("timesDied",cod);
	
              GameData.postProgress("partoftheprocess",cod/10d*100);
              GameData.postProgress("deathbecomesyou",cod/200d*100);

	
		// Time runs at half speed for the crash; spawnAngel restores it.
		acProgressBar.Value=0;
		Time.timeScale=0.5f;
      if(GameData.Mode==GameData.GameStatus.Game){
		ScoreCount.kill();
      }
		RagDollSpawned=true;

		Vector3 biPoz=bikerGO.transform.position;
		Quaternion biRot=bikerGO.transform.rotation; 
		
		ragdoll.transform.position=biPoz;
		
		
		ragdoll.transform.rotation=biRot;
		ragdoll.rigidbody.isKinematic=false;
		GameObject rokaGo=ragdoll.transform.Find("Smoke Trail").gameObject;
		rokaGo.GetComponent<ParticleEmitter>().Emit(1);
		 
		ragdollbike.transform.position=rigidbody.position+new Vector3(0,0,0);
		ragdollbike.transform.rotation=rigidbody.transform.rotation; 
		
		ragdollbike.rigidbody.isKinematic=false;
		
		
		
		// In a normal crash, the ragdoll bike takes the bike's velocity and spin at mass 250. The
		// rider gets half of them plus an upward force and spin, with its colliders off for 0.1 s.
		// A bomb breaks the bike joints and throws every part from the bomb position.
		if(!isBomb){
			Vector3 veloba=rigidbody.velocity;
			Vector3 rotacija=rigidbody.angularVelocity;
			
			Rigidbody[] bodies; 
			bodies=ragdollbike.GetComponentsInChildren<Rigidbody>();
			
			
			foreach(Rigidbody body in bodies) {
				body.mass=250;
      			body.drag=0;
      			body.velocity=veloba;
      			body.angularVelocity=rotacija;
  			}
			
		   StartCoroutine(onOffColliders(ragdoll.GetComponentsInChildren<Collider>()));
		   
		   ragdoll.rigidbody.AddTorque(Vector3.forward*1500);
		   
		   bodies=ragdoll.GetComponentsInChildren<Rigidbody>();
		   foreach(Rigidbody body2 in bodies) {
      		body2.velocity=veloba/2;
      		body2.angularVelocity=rotacija/2;
			
			body2.AddForce(Vector3.up*1200);
  		}
		}else{
			foreach(FixedJoint fii in ragdollbike.GetComponents<FixedJoint>()){
					fii.breakForce=0;
			}
			
			foreach(Rigidbody by in ragdollbike.GetComponentsInChildren<Rigidbody>()){
				by.mass=2;
				by.AddExplosionForce(3000.0f, pos, 100.0f, 2.0f);
				
			}
			
			foreach(Rigidbody by in ragdoll.GetComponentsInChildren<Rigidbody>()){
				by.mass=2;
				by.AddExplosionForce(4000.0f, pos, 100.0f, 2.0f);
			}
			
		}
		// The camera follows the ragdoll while the live bike and rider are moved to 10000 on every
		// axis.
		CameraControl cc=Camera.main.GetComponent(typeof(CameraControl)) as CameraControl;
		cc.target=ragdoll.transform;
		transform.position=new Vector3(10000,10000,10000);
		bikerGO.transform.position=new Vector3(10000,10000,10000);
		crashSource.Play();
		StartCoroutine(spawnAngel());
	}
	
	/// <summary>
	/// Turns the given colliders off, then back on after 0.1 s of scaled time.
	/// </summary>
	IEnumerator onOffColliders(Collider[] cols){
    foreach(Collider col in cols) {
				col.enabled=false;
		}
    yield return new WaitForSeconds(0.1f);
    foreach(Collider col in cols) {
			col.enabled=true;
    }
   }
   
   /// <summary>
   /// WaitForSeconds uses scaled time, so at half speed the 1.5 s wait lasts 3 real seconds. Then
   /// the angel is spawned, time is restored, and after 2 s the clones are destroyed by their
   /// default clone names, the ragdolls are rebuilt, and the player returns to the checkpoint. A
   /// kinematic body skips the angel and checkpoint and only rebuilds.
   /// </summary>
   IEnumerator spawnAngel(){
   		
   		yield return new WaitForSeconds(1.5f);
      if(!rigidbody.isKinematic){
   			ragdoll.BroadcastMessage("spawnAngel");
   			Time.timeScale=1;
   			yield return new WaitForSeconds(2);
      CameraControl cameraControl = Camera.main.GetComponent(typeof(CameraControl)) as CameraControl;
   		Destroy(GameObject.Find("ragdoll(Clone)"));
   		Destroy(GameObject.Find("ragdollBike(Clone)"));
   		Destroy(GameObject.Find("Angel(Clone)"));
    		
        setUpRagDolls();
        airTime=highestAirTime;
		if(!rigidbody.isKinematic){
        		levelKeeper.returnToCheckpoint();
		cameraControl.revert(transform);
		}
      }else{
        Destroy(GameObject.Find("ragdoll(Clone)"));
        Destroy(GameObject.Find("ragdollBike(Clone)"));
        Destroy(GameObject.Find("Angel(Clone)"));
        setUpRagDolls();
        airTime=highestAirTime;
      }
   }
   
   /// <summary>
   /// Without throttle, ground drag rises toward 6 at 2 times deltaTime.
   /// </summary>
   void slowDownToHalt(){
   		if(!airborne){
   			rigidbody.drag=Mathf.Lerp(rigidbody.drag,6,Time.deltaTime*2.0f);
   		}
   }
   
	    /// <summary>
	    /// flipF, flipB and setThrottleBtn are string-message entries. int.Parse and bool.Parse
	    /// throw FormatException on text they cannot read.
	    /// </summary>
	    public void flipF(string w) {
		flipForw=int.Parse(w);
	    }
	    
		public void flipB(string w) {
		flipBack=int.Parse(w);
	    }
		
		public void setThrottleBtn(string w) {
		throttleBtnActive=bool.Parse(w);
		}

	
/// <summary>
/// In the air without a wheelie, balanceLeft and balanceRight add a small roll torque about z, each
/// in its own direction.
/// </summary>
public void balanceLeft () {
	if(airborne && !doingWheelie){
		CenterOfMass=1;
    		rigidbody.AddTorque(Vector3.forward*10,ForceMode.Acceleration);
	}
}

public void balanceRight () {
	if(airborne && !doingWheelie){
		CenterOfMass=1;
    		rigidbody.AddTorque(-Vector3.forward*10,ForceMode.Acceleration);
	}
}


/// <summary>
/// Ignored while options are showing. The first press in flip-tutorial state 2 resumes time and
/// hides the HoldtoFlip hints. In the air it cancels positive z spin and adds torque of 2000 times
/// doubleFlip times deltaTime about -z.
/// </summary>
public void flipForward () {
  if(levelKeeper.optionsShowing==1){
      return;
  }
  if(GameData.pressTutorial==2){
      GameData.pressTutorial=0;
      Time.timeScale=1;
       GameObject theInstructions=GameObject.Find("HoldtoFlip");
       print(theInstructions);
       foreach(Transform child in theInstructions.transform){
            child.gameObject.SetActive(false);
       }
	 
  }
	 flipForw=1;
	  
	if(airborne && !doingWheelie){
		CenterOfMass=1;
			if(rigidbody.angularVelocity.z>0){
				rigidbody.angularVelocity=(new Vector3(0,0,0));
			}
    		rigidbody.AddTorque(-Vector3.forward*(2000*GameData.doubleFlip)*Time.deltaTime,ForceMode.Acceleration);
	}
} 

/// <summary>
/// Mirror of flipForward. On the ground with wheelies unlocked and gas held, it starts a wheelie
/// through flip; otherwise it clears the wheelie flag.
/// </summary>
public void flipBackward () {
        if(levelKeeper.optionsShowing==1){
            return;
        }
    if(GameData.pressTutorial==2){
      GameData.pressTutorial=0;
      Time.timeScale=1;
       GameObject theInstructions=GameObject.Find("HoldtoFlip");
       foreach(Transform child in theInstructions.transform){
            child.gameObject.SetActive(false);
       }
	 
  }
	flipBack=1;
	if(airborne && !doingWheelie){
		CenterOfMass=1;
			if(rigidbody.angularVelocity.z<0){
				rigidbody.angularVelocity=(new Vector3(0,0,0));
			}
    		rigidbody.AddTorque(Vector3.forward*(2000*GameData.doubleFlip)*Time.deltaTime,ForceMode.Acceleration);
	}else if(GameData.canDoWheelie==1 && mouseDown==1){
    flip(-1);
  }else{
		doingWheelie=false;
	}
}

/// <summary>
/// Trick indices below 2 do nothing. The trick clip plays until the trick completes; after that,
/// each call stops it.
/// </summary>
public void playTrick() {
    if (GameData.activeBikerTrick>=2) {
      if(trickPlayed==0){
        trickPlaying=true;
        biker[GameData.bikerTricks[GameData.activeBikerTrick].trickName].speed=1;
        biker.Play(GameData.bikerTricks[GameData.activeBikerTrick].trickName);
      }else{
        biker.Stop(GameData.bikerTricks[GameData.activeBikerTrick].trickName);
      }
	  }
  }
  
 
  
	/// <summary>
	/// Message form that rewinds without success.
	/// </summary>
	public void rewindTrick(int some) {
	  
      rewindTrick(false);
      
  }
	/// <summary>
	/// An unfinished trick empties the bar. With trick index 2 or more and any progress, the trick
	/// clip plays backward from 0.3 s.
	/// </summary>
	public void rewindTrick(bool success) {
      if (trickPlayed==0 && acProgressBar.Value<1) {
        acProgressBar.Value=0;
        print("reset");
      }
      if (GameData.activeBikerTrick>=2) {
      trickPlaying=false;
      
      trickBtn.transform.FindChild("stars").GetComponent<ParticleEmitter>().emit=false;
      if (GameData.bikerTricks[GameData.activeBikerTrick]!=null && acProgressBar.Value>0) {
         
        biker[GameData.bikerTricks[GameData.activeBikerTrick].trickName].time=0.3f;
        biker[GameData.bikerTricks[GameData.activeBikerTrick].trickName].speed=-1f;
        biker.Play(GameData.bikerTricks[GameData.activeBikerTrick].trickName);
      }
      }
  }

  /// <summary>
  /// Both revert methods play SpeedUp backward from 0.35 s, at -0.2 here and at -0.6 in the fast
  /// version, and clear speededUp.
  /// </summary>
  private void revertSpeedUpSlow () {
    print("ReverseSpeedUp");
		biker["SpeedUp"].time=0.35f;
        biker["SpeedUp"].speed=-0.2f;
        biker.Play("SpeedUp");
    speededUp=false;
  }
  
  private void revertSpeedUpFast () {
		biker["SpeedUp"].time=0.35f;
        biker["SpeedUp"].speed=-0.6f;
        biker.Play("SpeedUp");
    speededUp=false;
  }
  
  /// <summary>
  /// Restarts the brake pose unless ducked; speededDown prevents a restart on later frames.
  /// </summary>
  private void speedDown () {
	if(!ducked){
		 speededDown=true;
		biker.Rewind("Brake");
			biker["Brake"].speed=1;
        biker.CrossFade("Brake");
	}
  }
  
  /// <summary>
  /// Plays the speed-up pose once unless ducked.
  /// </summary>
  private void speedUp () {
	  	if(!ducked){
		biker["SpeedUp"].speed=1;
        biker["SpeedUp"].wrapMode=WrapMode.Once;
        biker.Play("SpeedUp");
		speededUp=true;
	

		}
	  }
 	
    
    /// <summary>
    /// Ducks at 1.5 speed and ends any trick without resetting the bar, unlike goDuck.
    /// </summary>
    public void jumpDuckNow () {
		  trickPlaying=false;
      biker["Duck"].speed=1.5f;
        biker["Duck"].wrapMode=WrapMode.ClampForever;
        biker.Play("Duck");
		ducked=true;
     }
	 
    /// <summary>
    /// During tutorial flags 6=1 and 7=0, ducking resumes the game. A trick in progress is
    /// cancelled and the bar is emptied. The duck pose holds at its last frame (ClampForever).
    /// </summary>
    public void goDuck () {
		if(!ducked){
			if(GameData.tutorialFlags[6]==1 && GameData.tutorialFlags[7]==0){
            unpauseGame();
         }
		  if(trickPlaying){
			  trickPlaying=false;
			  acProgressBar.Value=0;
		  }
      biker["Duck"].speed=2f;
        biker["Duck"].wrapMode=WrapMode.ClampForever;
        biker.Play("Duck");
		ducked=true;
		}
     }
     
     /// <summary>
     /// Releasing duck jumps only when releaseDuckToJump is true.
     /// </summary>
     public void idle () {
		 if(releaseDuckToJump){
			ducked=false;
		jumpDuck=0;
			
			
			j();
		 }
      }
      
      /// <summary>
      /// Jumps with an upward velocity change of 11 and zero drag.
      /// </summary>
      void goJumpButton () {
		
      rigidbody.AddForce(Vector3.up*11,ForceMode.VelocityChange);
		rigidbody.drag=0;
          ducked=false;
	  		biker["Jump"].speed=1;
          biker.Play("Jump");
	 
     }
	 
	 /// <summary>
	 /// Jumps with a raw impulse of 10000 upward, restarting the jump clip.
	 /// </summary>
	 void goJump () {
      rigidbody.AddForce(0,10000,0,ForceMode.Impulse);
          ducked=false;
		  biker.Rewind("Jump");
	  		biker["Jump"].speed=1;
          biker.Play("Jump");
     }

   /// <summary>
   /// Each call holds the wheelie: balancing stops and the centre of mass moves to (0,0,-0.8). In
   /// game mode, every 5th call scores 10, or 200 once the level is 32, and every 3rd call raises
   /// the level, capped at 32; 96 calls reach 32 and start the held wheelie clip.
   /// </summary>
   void flip (float power) {
		BalanceTheBike=false;
		if(power>0){
			power*=1.6f;
		}else{
			power*=1.1f;
		}
    	doingWheelie=true;  
   
    	rigidbody.centerOfMass=new Vector3(0,0,-0.8f);
   
        wheelieCounter+=1;
        if(wheelieCount>0 && !wheelieCounterGraphic.activeSelf){
          wheelieCounterGraphic.SetActive(true);
        }

        if (GameData.Mode==GameData.GameStatus.Game) {
        if (wheelieCounter%5==0) {
            if (wheelieCount<32) {
                ScoreCount.addTrick("WHEELIE",10,"[#4edad9]");
            }else{
                ScoreCount.addTrick("MAX WHEELIE",200,"[#FFee00]");
            }
        }
          
        if (wheelieCounter%3==0) {
            wheelieCount+=1;
            if (wheelieCount>32) {
              wheelieCount=32;
            }
              if (wheelieCount==32 && !biker.IsPlaying("wheelie")) {
                biker["wheelie"].wrapMode=WrapMode.ClampForever;
                biker["wheelie"].speed=1;
              biker.Play("wheelie");
              }
            wheelieCounterAnimation.PlayAnim(0,  wheelieCount);
        }
        }
   }
	
	
	

	
	/// <summary>
	/// A vertical impact above 15 plays a quick brake pose unless ducked. Only contacts on the
	/// collider named max_Neck can kill. Tube, Cube and cone are ignored, Ark1 (when not ducked)
	/// and Hammer always kill, and any other neck hit kills when spin squared exceeds 20 or speed
	/// squared exceeds 5; a speed of 2.3 gives 5.29 and kills.
	/// </summary>
	void OnCollisionEnter (Collision collision) {
		if(!ducked){
			if(collision.relativeVelocity.y >15){
				biker.Rewind("Brake");
			biker["Brake"].time=0.1f;
			biker["Brake"].speed=1.3f;
					biker.CrossFade("Brake");
			}

			
		}
		
		foreach (ContactPoint contact in collision.contacts) {
		     if(contact.thisCollider.name=="max_Neck"){
				 
				 if(contact.otherCollider.transform.parent!=null && contact.otherCollider.transform.parent.parent!=null && contact.otherCollider.transform.parent.parent.gameObject.name=="Tube"){
					 return;
				 }
				 if(contact.otherCollider.gameObject.name=="Cube" || contact.otherCollider.gameObject.name=="cone"){
					 return;
				 }

            
				if((contact.otherCollider.gameObject.name=="Ark1" && !ducked) || contact.otherCollider.gameObject.name=="Hammer"){
					if(GameData.tutorialFlags[6]==1 && GameData.tutorialFlags[7]==0){
						GameData.tutorialFlags[6]=0;
						GameData.tutorialFlags[8]=1;
						showTut(3);
					}
					spawnRagdoll();
				}else if(!ducked){
					float ang=rigidbody.angularVelocity.sqrMagnitude;
					float vel=rigidbody.velocity.sqrMagnitude;
					if(ang>20 || vel>5){
						spawnRagdoll();
					}
				}
				 
				  
			 }
		} 
	}
	
	
	/// <summary>
	/// obstacleTrigger shows tutorial step 2. Spikes push the bike and kill at once. Flame or Saw
	/// stop it, pop it up, and kill after 0.01 s. Bomb causes an explosive crash from the bomb's
	/// position and pulses the bomb.
	/// </summary>
	void OnTriggerEnter (Collider collision) {
		
		if(collision.name=="obstacleTrigger" && GameData.tutorialFlags[7]==0 && GameData.tutorialFlags[6]==1){
				showTut(2);
		}
	
		if(collision.transform.parent.gameObject.name=="Spikes"){
			rigidbody.AddForce(new Vector3(1,1,0)*10,ForceMode.VelocityChange);
			spawnRagdoll();
		}
		if(collision.gameObject.name=="Flame" || collision.transform.parent.gameObject.name=="Saw"){
			
			rigidbody.velocity=Vector3.zero;
			rigidbody.AddForce(new Vector3(0,1,0)*15,ForceMode.VelocityChange);
			
			StartCoroutine(waitToDie());
		}
		if(collision.transform.parent.gameObject.name=="Bomb"){
			spawnRagdoll(true,collision.transform.position);
			PunchScale.Do(collision.gameObject,new Vector3(1.1f,1.1f,1.1f),1f,0,null,returnToScale);
		}
	}
	
	/// <summary>
	/// Restores the pulsed object to unit scale when the punch animation ends.
	/// </summary>
	void returnToScale(EZAnimation ez){
		GameObject go=ez.GetSubject() as GameObject;
		go.transform.localScale=new Vector3(1,1,1);
	}
	
	/// <summary>
	/// Delays the crash by 0.01 s so the upward pop is applied first.
	/// </summary>
	IEnumerator waitToDie(){
		yield return new WaitForSeconds(0.01f);
		spawnRagdoll();
	}
}
