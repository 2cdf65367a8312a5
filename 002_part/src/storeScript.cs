/*
 * Runs the in-game shop and dresses the rider preview. On start it applies the saved helmet,
 * uniform and bike from GameData. setupItems builds six scroll lists once: helmets, uniforms,
 * bikes, tricks, money packs and editor packs. Later calls only refresh the cash text and show the
 * panel. Clicks reach selected, which uses the active list (held in control) and the clicked
 * element's name to buy, equip or preview. It updates GameData, button labels and stats, then
 * saves. Money-pack purchases go through Android billing or Amazon IAP. Their event handlers share
 * inAppBtn, and returnState resets the button and unsubscribes the handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class storeScript : MonoBehaviour {

	/// <summary>
	/// The list currently on screen. openList sets it, and selected reads its name and
	/// LastClickedControl. It must be set before selected runs; setupItems makes sure of this by
	/// opening the helmet list when that list is hidden.
	/// </summary>
	public UIScrollList control;
	public UIScrollList helmetList;
	public UIScrollList uniList;
	public UIScrollList bikeList;
	public UIScrollList trickList;
	public UIScrollList moneyList;
	public UIScrollList editList;
	public UIActionBtn  helmetBtn;
	public UIActionBtn uniBtn;
	public UIActionBtn bikeBtn;
	public UIActionBtn moveBtn;
	public UIActionBtn moneyBtn;
	public UIActionBtn editBtn;
	public GameObject itemTab;
	public UIProgressBar acProgressBar;
	public UIProgressBar acProgressBarGreen;
	public UIProgressBar acProgressBarRed;
	public UIProgressBar fsProgressBar;
	public UIProgressBar fsProgressBarGreen;
	public UIProgressBar fsProgressBarRed;
	public UIProgressBar smProgressBar;
	public UIProgressBar smProgressBarGreen;
	public UIProgressBar smProgressBarRed;
	public SpriteText ac;
	public SpriteText fs;
	public SpriteText sm;
	public SpriteText cashText;
	/// <summary>
	/// Stat values shown in the header, copied from GameData's full* values by setupStats.
	/// </summary>
	float wornAC;
	float wornFS;
	float wornSM;
	/// <summary>
	/// Index into GameData.items of the equipped helmet, uniform and bike. An equip click uses the
	/// old index to set that item's state back from 2 (equipped) to 1 (owned).
	/// </summary>
	int curHelmet;
	int curUniform;
	int curBike;
	/// <summary>
	/// Index into GameData.bikerTricks of the active jump. -1 means no jump is active; the jump buy
	/// path checks for it before resetting the old jump's state.
	/// </summary>
	int curJump=-1;
	int curTrick;
	public GameObject helmet;
	public Renderer uniform;
	public Renderer pants;
	public Renderer bike;
	/// <summary>
	/// Equip buttons of the currently equipped gear and tricks. createLists fills them from items
	/// in state 2. An equip click restores the old button to "EQUIP" and stores the clicked one.
	/// The helmet, uniform and bike equip paths use these without a null check.
	/// </summary>
	UIActionBtn helmetEquip;
	UIActionBtn uniformEquip;
	UIActionBtn bikeEquip;
	UIActionBtn jumpEquiped;
	UIActionBtn trickEquiped;
	public UIPanel store;
	public Notifications notifications;
	public menuFunctions menuCalls;
	public UIBistateInteractivePanel tutPanel;
	/// <summary>
	/// Buy button of the in-app purchase in progress. The purchase result handlers relabel it, and
	/// returnState clears it to null.
	/// </summary>
	UIActionBtn inAppBtn;

	// Use this for initialization
	void Start () {
		// Applies the saved gear to the preview model as soon as the object starts.
		dressMax();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//------------------------------------------------------------------------------------------------------------------------
	//Item/Store setup -------------------------
	//------------------------------------------------------------------------------------------------------------------------
	
	public void setupItems(){
	
		// Shows the helmet list whenever it is hidden, even if another list is showing. This way
		// control always points at an active list before the store appears.
		if (!helmetList.gameObject.activeSelf){
			openList("helmetList");
		}
		// Runs as a coroutine so the list building can spread over frames.
		StartCoroutine(createLists());
	}
	
	void showStore(){
		// Hides the activity indicator before the panel slides in.
		BurstlyAndroid.hideActivity();
		
		store.BringIn();
	}
	
	IEnumerator createLists(){
		// The "#,##" format gives an empty string for zero, so zero is written out by hand. For
		// example, 12345 shows as "12,345".
		if(GameData.dollarsGot>0){
			cashText.Text = "" + GameData.dollarsGot.ToString("#,##");
		}else{
			cashText.Text = "0";
		}
		
		// Lists are built only once. If the helmet list already has items, the store just reopens
		// and notifies the menu, and no more items are created.
		if(helmetList.Count>0){
			showStore();
			menuCalls.storeOpenedForBusiness();
			yield break;
		}
		
		// Full texture rectangle, used for every item image so each icon shows the whole loaded
		// texture.
		Rect uvs = Rect.MinMaxRect(0,0,1f,1f);
		
		for (var i = 0; i < GameData.items.Length; i++){
			
			
			// Pauses every 5 gear items (every 10 in the later loops) so building the lists does
			// not freeze one frame. For example, items 0, 5 and 10 each wait before they are
			// created.
			if(i%5==0){
				yield return new WaitForSeconds(0.001f);
			}
			UIListItemContainer item;
			
			// Gear goes into one of three lists by type. Any type other than "helmet" or "uniform"
			// goes to the bike list.
			if (GameData.items[i].type=="helmet"){
					item=helmetList.CreateItem(itemTab) as UIListItemContainer;
					item.GetTextElement("attribute").Text = "Score\nMultiplier";
					// Shows the multiplier as the stored bonus plus one. For example, sm 0.5 shows
					// as "x1.5".
					item.GetTextElement("attributeNum").Text = "x"+(GameData.items[i].sm + 1);
					
					if(GameData.itemState[i]==1 || GameData.itemState[i]==2){
						// Each owned or equipped helmet overwrites fullsm, so the last one in
						// array order sets the starting score bonus. The uniform and bike branches
						// do the same for fullfs and fullac.
						GameData.fullsm = GameData.items[i].sm;
					}
					
			}else if (GameData.items[i].type=="uniform"){
					item=uniList.CreateItem(itemTab) as UIListItemContainer;
					item.GetTextElement("attribute").Text = "Money\nMultiplier";
					item.GetTextElement("attributeNum").Text = "x"+(GameData.items[i].fs + 1);
					
					if(GameData.itemState[i]==1 || GameData.itemState[i]==2){
						GameData.fullfs = GameData.items[i].fs;
					}
			}else{
					item=bikeList.CreateItem(itemTab) as UIListItemContainer;
					item.GetTextElement("attribute").Text = "Time\nBonus";
					item.GetTextElement("attributeNum").Text = "-"+GameData.items[i].ac+"s";
					
					if(GameData.itemState[i]==1 || GameData.itemState[i]==2){
						GameData.fullac = GameData.items[i].ac;
					}
			}
			

			UIActionBtn buyBtn = item.GetElement("buy_btn") as UIActionBtn;
			UIActionBtn equipBtn = item.GetElement("equip_btn") as UIActionBtn;
			// Stores the item index. selected later reads it back with Data.ToString() and
			// int.Parse to find the item in GameData.items.
			item.Data = i;
			
			SimpleSprite img = item.GetElement("img") as SimpleSprite;
			img.SetTexture(Resources.Load("items/"+ GameData.items[i].imgName, typeof(Texture2D)) as Texture2D);
			img.SetUVs(uvs);
			item.GetTextElement("name").Text = GameData.items[i].name;
			item.GetTextElement("price").Text = ""+GameData.items[i].price;
			// Both buttons start hidden at zero scale. The state check below then shows the right
			// one.
			equipBtn.transform.localScale = Vector3.zero;
			buyBtn.transform.localScale = Vector3.zero;
			
			
			// Item state 0 means not owned: show Buy, enabled only if the player has enough cash.
			// State 1 means owned: show an enabled Equip. Any other value is treated as equipped.
			if(GameData.itemState[i]==0){
				
				buyBtn.transform.localScale = new Vector3(1f, 1f ,1f);
				if(GameData.items[i].price<=GameData.dollarsGot){
					buyBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}else{
					buyBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				}
			}else if(GameData.itemState[i]==1){
				equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
				equipBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				
			}else{
				
				// Records the equipped item and its button for its slot, so a later equip click
				// can undo it.
				if(GameData.items[i].type=="helmet"){
					curHelmet = i;
					helmetEquip = equipBtn;
				}else if(GameData.items[i].type=="uniform"){
					curUniform = i;
					uniformEquip = equipBtn;
				}else{
					curBike = i;
					bikeEquip = equipBtn;
					
				}
				equipBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
				equipBtn.Text = "equipped";
			}
		}
		
		
		// Runs after all gear has been read, so the full* values are final before the header text
		// is written.
		setupStats();
		
		// Tricks start at index 1, so entry 0 of bikerTricks gets no list row. The editor loop
		// below also starts at 1.
		for (var i=1; i<GameData.bikerTricks.Length; i++){
		
			if(i%10==0){
				yield return new WaitForSeconds(0.001f);
			}
			UIListItemContainer trickItem=trickList.CreateItem(itemTab) as UIListItemContainer;
			trickItem.GetTextElement("attribute").Text = "Trick Score";
			trickItem.GetTextElement("attributeNum").Text = ""+GameData.bikerTricks[i].trickScore;
			
			UIActionBtn buyBtn = trickItem.GetElement("buy_btn") as UIActionBtn;
			UIActionBtn equipBtn = trickItem.GetElement("equip_btn") as UIActionBtn;
			trickItem.Data = i;
			trickItem.GetTextElement("name").Text = GameData.bikerTricks[i].trickName;
			trickItem.GetTextElement("price").Text = ""+GameData.bikerTricks[i].trickCost;
			equipBtn.transform.localScale = Vector3.zero;
			buyBtn.transform.localScale = Vector3.zero;
			
			
			SimpleSprite img = trickItem.GetElement("img") as SimpleSprite;
			// Trick images are loaded by the trick's name, not by a separate image field.
			img.SetTexture(Resources.Load("items/"+ GameData.bikerTricks[i].trickName, typeof(Texture2D)) as Texture2D);
			img.SetUVs(uvs);
			
			if(GameData.trickItemState[i]==0){
				
				buyBtn.transform.localScale = new Vector3(1f, 1f ,1f);
				if(GameData.bikerTricks[i].trickCost<=GameData.dollarsGot){
					buyBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}else{
					buyBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				}
			}else if(GameData.trickItemState[i]==1){
				equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
				equipBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				
			}else{				
				equipBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
				
				if(GameData.bikerTricks[i].trickType=="jump"){
					curJump = i;
					jumpEquiped = equipBtn;
					equipBtn.Text = "active";
				}else if(GameData.bikerTricks[i].trickType=="trick"){
					curTrick = i;
					trickEquiped = equipBtn;
					equipBtn.Text = "active";
				}else{
					equipBtn.Text = "passive";
				}
			}
			
			
			// Called once for each trick row created, not once after the loop.
			menuCalls.storeOpenedForBusiness();
		}
		
		for (var i=0; i<GameData.storeMoneys.Length; i++){
			
			if(i%10==0){
				yield return new WaitForSeconds(0.001f);
			}
			UIListItemContainer moneyItem=moneyList.CreateItem(itemTab) as UIListItemContainer;
			moneyItem.GetTextElement("attribute").Text = "Awesomes   ";
			// Money packs are always buyable; the buy button is enabled below no matter how much
			// cash the player has.
			moneyItem.GetTextElement("attributeNum").Text = "+"+GameData.storeMoneys[i].storeMoneyCash+"   ";
			UIActionBtn buyBtn = moneyItem.GetElement("buy_btn") as UIActionBtn;
			UIActionBtn equipBtn = moneyItem.GetElement("equip_btn") as UIActionBtn;
			
			// Two one-time packs get fixed labels. If they are already owned, the buy label reads
			// "Bought", and selected refuses to start a purchase from a button with that label.
			if(GameData.storeMoneys[i].storeMoneyName == "Unlock All"){
				// set the numbers to the number of stages
				moneyItem.GetTextElement("attribute").Text = "3 Stages";
				moneyItem.GetTextElement("attributeNum").Text = "60 levels";
				
				if(GameData.unlockedAll == 1){
					buyBtn.Text = "Bought";
				}
				// if already bought then show bought, for now it's just 1 each
			}
			
			if(GameData.storeMoneys[i].storeMoneyName == "No Ads"){
				moneyItem.GetTextElement("attribute").Text = "ADS";
				moneyItem.GetTextElement("attributeNum").Text = "FREE";
				
				// if already bought then show bought, for now it's just 1 each
				if(GameData.adsFree == 1){
					buyBtn.Text = "Bought";
				}
			}
			
			// For money packs, Data is the store's product id string, not an index. The purchase
			// calls send it to the billing service.
			moneyItem.Data = GameData.storeMoneys[i].storeBundleID;
			equipBtn.transform.localScale = Vector3.zero;
			buyBtn.transform.localScale = Vector3.zero;
			moneyItem.GetTextElement("name").Text = GameData.storeMoneys[i].storeMoneyName;
			moneyItem.GetTextElement("price").Text = GameData.storeMoneys[i].storeMoneyCost;
			SimpleSprite img = moneyItem.GetElement("img") as SimpleSprite;
			img.SetTexture(Resources.Load("items/"+ GameData.storeMoneys[i].storeImgName, typeof(Texture2D)) as Texture2D);
			img.SetUVs(uvs);
			buyBtn.transform.localScale = new Vector3(1f, 1f ,1f);
			buyBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		
		
		
		for (var i=1; i<GameData.editorItems.Length; i++){
			if(i%10==0){
				yield return new WaitForSeconds(0.001f);
			}
				UIListItemContainer editorItem=editList.CreateItem(itemTab) as UIListItemContainer;
			
				editorItem.GetTextElement("attribute").Text = "Items\nin Pack";
				editorItem.GetTextElement("attributeNum").Text = "20";
				
				UIActionBtn buyBtn = editorItem.GetElement("buy_btn") as UIActionBtn;
				UIActionBtn equipBtn = editorItem.GetElement("equip_btn") as UIActionBtn;
				editorItem.Data = i;
				editorItem.GetTextElement("name").Text = GameData.editorItems[i].editorItemName;
				editorItem.GetTextElement("price").Text = ""+GameData.editorItems[i].editorItemPrice;
				equipBtn.transform.localScale = Vector3.zero;
				buyBtn.transform.localScale = Vector3.zero;
			
				
				SimpleSprite img = editorItem.GetElement("img") as SimpleSprite;
				img.SetTexture(Resources.Load("items/"+ GameData.editorItems[i].imgName, typeof(Texture2D)) as Texture2D);
				img.SetUVs(uvs);
				
				// Editor packs use state 0 for not owned. States 1 and 2 both show a disabled
				// "opened" button, since packs are not equipped.
				if(GameData.editorItemsState[i]==0){
					
					buyBtn.transform.localScale = new Vector3(1f, 1f ,1f);
					if(GameData.editorItems[i].editorItemPrice<=GameData.dollarsGot){
						buyBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
					}else{
						buyBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
					}
				}else if(GameData.editorItemsState[i]==1){
					equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
					equipBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);					
					equipBtn.Text = "opened";
				}else{				
					equipBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
					equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
					
					equipBtn.Text = "opened";
					
				}

		}
		
		// all the lists have been created
		showStore();

	}
	
	
	//------------------------------------------------------------------------------------------------------------------------
	//List stuff -------------------------
	//------------------------------------------------------------------------------------------------------------------------
	void openHelmetList(){
		openList("helmetList");
	}
	
	void openBikeList(){
		openList("bikeList");
	}
	
	void openUniList(){
		openList("uniList");
	}
	
	void openTrickList(){
		openList("trickList");
	}
	
	void openEditList(){
		openList("editList");
	}
	
	void openMoneyList(){
		openList("moneyList");
	}
	
	/// <summary>
	/// Shows one list and highlights its tab. First it hides all six lists and gives all six tab
	/// buttons a depth of -6.8. Then it activates the named list, points control at it, and gives
	/// its tab a depth of -1. Any name not matched falls through to the money list.
	/// </summary>
	void openList(string name){
		helmetList.gameObject.SetActive(false);
		bikeList.gameObject.SetActive(false);
		uniList.gameObject.SetActive(false);
		trickList.gameObject.SetActive(false);
		moneyList.gameObject.SetActive(false);
		editList.gameObject.SetActive(false);
		// Only the z position changes; x and y are kept.
		helmetBtn.gameObject.transform.position = new Vector3(helmetBtn.gameObject.transform.position.x, helmetBtn.gameObject.transform.position.y, -6.8f);
		uniBtn.gameObject.transform.position = new Vector3(uniBtn.gameObject.transform.position.x, uniBtn.gameObject.transform.position.y, -6.8f);
		bikeBtn.gameObject.transform.position = new Vector3(bikeBtn.gameObject.transform.position.x, bikeBtn.gameObject.transform.position.y, -6.8f);
		moveBtn.gameObject.transform.position = new Vector3(moveBtn.gameObject.transform.position.x, moveBtn.gameObject.transform.position.y, -6.8f);
		editBtn.gameObject.transform.position = new Vector3(editBtn.gameObject.transform.position.x, editBtn.gameObject.transform.position.y, -6.8f);
		moneyBtn.gameObject.transform.position = new Vector3(moneyBtn.gameObject.transform.position.x, moneyBtn.gameObject.transform.position.y, -6.8f);;
		
		if(name == "helmetList"){
			helmetList.gameObject.SetActive(true);
			control=helmetList;
			helmetBtn.gameObject.transform.position = new Vector3(helmetBtn.gameObject.transform.position.x, helmetBtn.gameObject.transform.position.y, -1f);
		}else if(name == "bikeList"){
			bikeList.gameObject.SetActive(true);
			control=bikeList;
			bikeBtn.gameObject.transform.position = new Vector3(bikeBtn.gameObject.transform.position.x, bikeBtn.gameObject.transform.position.y, -1f);
		}else if(name == "uniList"){
			uniList.gameObject.SetActive(true);
			control=uniList;
			uniBtn.gameObject.transform.position = new Vector3(uniBtn.gameObject.transform.position.x, uniBtn.gameObject.transform.position.y, -1f);
		}else if(name == "trickList"){
			trickList.gameObject.SetActive(true);
			control=trickList;
			moveBtn.gameObject.transform.position = new Vector3(moveBtn.gameObject.transform.position.x, moveBtn.gameObject.transform.position.y, -1f);
		}else if(name == "editList"){
			editList.gameObject.SetActive(true);
			control=editList;
			editBtn.gameObject.transform.position = new Vector3(editBtn.gameObject.transform.position.x, editBtn.gameObject.transform.position.y, -1f);
		}else{
			moneyList.gameObject.SetActive(true);
			control=moneyList;
			moneyBtn.gameObject.transform.position = new Vector3(moneyBtn.gameObject.transform.position.x, moneyBtn.gameObject.transform.position.y, -1f);
		}
	}
	
	//------------------------------------------------------------------------------------------------------------------------
	//Bike Body  ---------------
	//------------------------------------------------------------------------------------------------------------------------
	void dressMax(){
		
		// Builds the preview model from the saved slots. GameData.helmet, uniform and bike are
		// indices into GameData.items.
		GameObject item;
		string rename;

		// hack to lose the texture that comes with the jet pack
		if(GameData.items[GameData.helmet].item == "HelmetRed"){
			rename = "HelmetRedOnly";
		}else if(GameData.items[GameData.helmet].item == "HelmetThunder"){
			rename = "HelmetThunderOnly";
		}else if(GameData.items[GameData.helmet].item == "RugbyHelmet"){
			rename = "RugbyHelmetOnly";
		}else{
			rename = GameData.items[GameData.helmet].item;	
		}
		
		// The new helmet is parented under the helmet holder and placed at the pose of its first
		// child. Then the old "Active" child is destroyed.
		item = Instantiate(Resources.Load("items/"+ rename, typeof(GameObject)))as GameObject;
		item.transform.parent = helmet.transform;
		item.transform.rotation = helmet.transform.GetChild(0).rotation;
		item.transform.position = helmet.transform.GetChild(0).position;
		item.transform.localScale = new Vector3(1f, 1f ,1f);
		// The lookup runs before the rename, so it finds the old helmet and not the new clone.
		// Destroy is deferred to the end of the frame. Renaming the new one to "Active" lets the
		// next swap find it.
		Destroy(helmet.transform.FindChild("Active").gameObject);
		item.gameObject.name = "Active";
		
		// The uniform texture goes on both the shirt and pants renderers.
		uniform.material.mainTexture = Resources.Load("items/"+ GameData.items[GameData.uniform].item, typeof(Texture2D)) as Texture2D ;
		pants.material.mainTexture = Resources.Load("items/"+ GameData.items[GameData.uniform].item, typeof(Texture2D)) as Texture2D ;
		
		bike.material.mainTexture = Resources.Load("items/"+ GameData.items[GameData.bike].item, typeof(Texture2D)) as Texture2D ;
		if(GameData.debug)print("---------------\nItems Length:"+GameData.items.Length+"\nUniform id:"+GameData.uniform+"\nUniform string:"+GameData.items[GameData.uniform].item+"\nuniform.material.mainTexture:"+uniform.material.mainTexture);
	}
	
	//------------------------------------------------------------------------------------------------------------------------
	//Bike Body  ---------------
	//------------------------------------------------------------------------------------------------------------------------
	void checkStats(string id){
		// id is an index into GameData.items, passed as the text of the row's Data. It is used for
		// previews and after equipping.
		int gameDataInt = int.Parse(id);
		Dictionary<string,int> items = new Dictionary<string,int>(){
			{"helmet",GameData.helmet},
			{"uniform",GameData.uniform},
			{"bike",GameData.bike}
			
		};
		
		// Only the piece of the clicked item's type is swapped on the model; GameData's slots are
		// not changed here. Types other than helmet, uniform or bike do nothing.
		switch(GameData.items[gameDataInt].type){
			case "helmet":
				GameObject item;
				string rename;
				// hack to lose the texture that comes with the jet pack
				if(GameData.items[gameDataInt].item == "HelmetRed"){
					rename = "HelmetRedOnly";
				}else if(GameData.items[gameDataInt].item == "HelmetThunder"){
					rename = "HelmetThunderOnly";
				}else if(GameData.items[gameDataInt].item == "RugbyHelmet"){
					rename = "RugbyHelmetOnly";
				}else{
					rename = GameData.items[gameDataInt].item;	
				}
				
				item = Instantiate(Resources.Load("items/"+ rename, typeof(GameObject)))as GameObject;
				item.transform.parent = helmet.transform;
				item.transform.rotation = helmet.transform.GetChild(0).rotation;
				item.transform.position = helmet.transform.GetChild(0).position;
				item.transform.localScale = new Vector3(1f, 1f ,1f);
				Destroy(helmet.transform.FindChild("Active").gameObject);
				item.gameObject.name = "Active";
				
				
			break;
			case "uniform":
				print("items/"+ GameData.items[gameDataInt].item);
				uniform.material.mainTexture = Resources.Load("items/"+ GameData.items[gameDataInt].item, typeof(Texture2D)) as Texture2D ;
				pants.material.mainTexture = Resources.Load("items/"+ GameData.items[gameDataInt].item, typeof(Texture2D)) as Texture2D ;
			break;
			case "bike":
				bike.material.mainTexture = Resources.Load("items/"+ GameData.items[gameDataInt].item, typeof(Texture2D)) as Texture2D ;
			break;
		}
	}
	
	/// <summary>
	/// Copies the full* bonuses into the header. The score and money multipliers get +1 and the
	/// time bonus does not. For example, fullsm 0.5 and fullac 2 show as "x1.5" and "-2".
	/// </summary>
	void setupStats(){
		
		wornSM = GameData.fullsm;
		wornFS = GameData.fullfs;
		wornAC = GameData.fullac;
		wornSM+=1;
		wornFS+=1;
		
		ac.Text = "-"+wornAC;
		
		fs.Text = "x"+wornFS;
		sm.Text ="x"+wornSM;
	}
	
	/// <summary>
	/// Shows each shop tutorial step at most once, using GameData.tutorialFlags. Flag 1 must be set
	/// for steps 1 and 2. Both steps set flags 2 and 3, so showing either step blocks the other.
	/// Step 3 needs both set and flag 5 clear.
	/// </summary>
	void showTut(int id){
		// The tutorial text component is the panel's first child.
		SpriteText tutText = tutPanel.transform.GetChild(0).GetComponent<SpriteText>();
		if((GameData.tutorialFlags[2]==0) && (GameData.tutorialFlags[1]==1 && id==1)){
			string tutBuy = LanguageModule.returnText(6);
			tutText.Text = tutBuy;
			tutPanel.BringIn();
			GameData.tutorialFlags[2] = 1;
			GameData.tutorialFlags[3] = 1;
		}
		
		if((GameData.tutorialFlags[3]==0) &&(GameData.tutorialFlags[1]==1 && id==2)){
			string tutBuy = LanguageModule.returnText(7);
			tutText.Text = tutBuy;
			tutPanel.BringIn();
			GameData.tutorialFlags[2] = 1;
			GameData.tutorialFlags[3] = 1;
			// Chains straight into tutorial step 4 after this message.
			tutPanel.transform.GetComponent<playNextTut>().playNext(4);
		}
		
		if((GameData.tutorialFlags[2]==1 && GameData.tutorialFlags[3]==1) && (GameData.tutorialFlags[5]==0) && (id==3)){
			string tutBuy = LanguageModule.returnText(9);
			tutText.Text = tutBuy;
			tutPanel.BringIn();
			GameData.tutorialFlags[4] = 1;
			
			GameData.tutorialFlags[5] = 1;
			// Step 3 sets flags 4 and 5 and chains into tutorial step 12.
			tutPanel.transform.GetComponent<playNextTut>().playNext(12);
		}
	}
	
	/// <summary>
	/// Alert callback: the "Buy" button sends the player to the money list.
	/// </summary>
	void alertButtonClicked(string text) {
	    if (text == "Buy") {
			openMoneyList();
	    }
	}

	/// <summary>
	/// Callbacks named in the "Awesomes Needed" alert. Buy opens the money list and closes the
	/// alert; Play only closes it.
	/// </summary>
	void clickedBuy(){
		openMoneyList();
		notifications.Dismiss();
	}
	
	void clickedPlay(){
		notifications.Dismiss();
	}
	
	/// <summary>
	/// Handles every click in the store lists. It checks control.name, then the clicked element's
	/// name ("selection", "buy_btn", "equip_btn"). The row's Data holds an item index or a product
	/// id. It always ends with saveState, even when nothing changed.
	/// </summary>
	public void selected(){
		if(	control.name =="editList"){
			switch(control.LastClickedControl.gameObject.name){
			case "selection":
				
				break;
			case "buy_btn":
				
				// Data holds an index into GameData.editorItems. If the player lacks the cash,
				// nothing happens and no alert is shown.
				int itemPrice = GameData.editorItems[int.Parse(control.LastClickedControl.Container.Data.ToString())].editorItemPrice;
				
				if(itemPrice> GameData.dollarsGot){
				}else{
					FlurryBinding.logEvent("Purchased - "+GameData.editorItems[int.Parse(control.LastClickedControl.Container.Data.ToString())].editorItemName, false);
					GameData.dollarsGot = GameData.dollarsGot - itemPrice;
					GameData.editorItemsState[int.Parse(control.LastClickedControl.Container.Data.ToString())] = 1;
					
					UIActionBtn equipBtn = (control.LastClickedControl.Container as UIListItemContainer).GetElement("equip_btn") as UIActionBtn;
					
					// Hides the clicked buy button and shows a disabled "opened" label in its
					// place.
					control.LastClickedControl.transform.localScale = Vector3.zero;
					equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
					equipBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
					
					equipBtn.Text="opened";
					
					if(GameData.dollarsGot>0){
						cashText.Text = ""+GameData.dollarsGot.ToString("#,##");
					}else{
						cashText.Text = "0";
					}
					GameData.saveState(this);
				}
				break;
			}
		}
		
		if(control.name =="helmetList" || control.name =="uniList" || control.name =="BikeList"){
				switch(control.LastClickedControl.gameObject.name){
				case "selection":
					// Tapping the row body only previews the item on the model. Ownership and the
					// equipped slot are left alone.
					checkStats(control.LastClickedControl.Container.Data.ToString());
					
					
				break;
				
				case "buy_btn":

					int itemPrice = GameData.items[int.Parse(control.LastClickedControl.Container.Data.ToString())].price;
					
					if(itemPrice> GameData.dollarsGot){
						// Shows how much cash is missing. For example, a 500 item with 320 in hand
						// asks for 180 more.
						notifications.showAlertWithButtons("Awesomes Needed", "You need "+(itemPrice - GameData.dollarsGot)+" more Awesomes to buy this equipment. You can play more levels or buy more Awesomes now.", new string[]
				        {
			        		"Buy",
			        		"Play"
						}, this, "clickedBuy", "clickedPlay");
					}else{
						
						
						// Check for achievements
						int gearPurchased = PlayerPrefs.GetInt("gearPurchased") + 1;
						// Counts all gear bought in PlayerPrefs. The first purchase posts an
						// achievement. Progress is count/10 as a percent, so the third purchase
						// posts 30.
						PlayerPrefs.SetInt("gearPurchased", gearPurchased);
						if(gearPurchased == 1){
							GameData.postAchiev("gearingup", 100, "Gearing Up", "10 points for purchasing your first gear");
						}
						GameData.postProgress("fashionvictim", (gearPurchased/10.0)*100);
						
						// Chosen item indices feed set achievements. Each set keeps its own
						// PlayerPrefs counter, and progress is count divided by set size. For
						// example, a second skeleton piece posts about 66.7. Indices 8, 10 and any
						// others not listed change nothing.
						switch(int.Parse(control.LastClickedControl.Container.Data.ToString())){
							
						case 29:
						case 30:
						case 9:
							int SkeletonSet = PlayerPrefs.GetInt("SkeletonSet")+1;
							PlayerPrefs.SetInt("SkeletonSet",SkeletonSet);
							GameData.postProgress("skeletonset",(SkeletonSet/3.0)*100);
							break;
							
						case 17:
						case 27:
						case 7:
							int SpartanSet = PlayerPrefs.GetInt("SpartanSet")+1;
							PlayerPrefs.SetInt("SpartanSet",SpartanSet);
							GameData.postProgress("SpartanSet",(SpartanSet/3.0)*100);
							break;
							
						case 21:
						case 11:
							int PizzaSet = PlayerPrefs.GetInt("PizzaSet")+1;
							PlayerPrefs.SetInt("PizzaSet",PizzaSet);
							GameData.postProgress("PizzaSet", (PizzaSet/2.0)*100);
							break;
							
						case 19:
						case 26:
						case 6:
							// This set's counter is stored under the "FootballSet" key and posted
							// as FootballSet progress.
							int PirateSet = PlayerPrefs.GetInt("FootballSet")+1;
							PlayerPrefs.SetInt("FootballSet",PirateSet);
							GameData.postProgress("FootballSet", (PirateSet/3.0)*100);
						
							break;
						case 8:
							break;
						case 10:
							break;
						}
						
						
						FlurryBinding.logEvent("Purchased - "+GameData.items[int.Parse(control.LastClickedControl.Container.Data.ToString())].name, false);
						
						
						// Deducts the price and marks the item owned (state 1). The purchase does
						// not equip it.
						GameData.dollarsGot = GameData.dollarsGot - itemPrice;
						GameData.itemState[int.Parse(control.LastClickedControl.Container.Data.ToString())] = 1;
						
						
						// apply stats straight away without restart
						switch(control.name){
							case "helmetList":
								float fullSM =GameData.items[int.Parse(control.LastClickedControl.Container.Data.ToString())].sm;
								
								
								if(fullSM > GameData.fullsm){
									GameData.fullsm = fullSM;
								}
								break;
							case "uniList":
								float fullFS =GameData.items[int.Parse(control.LastClickedControl.Container.Data.ToString())].fs;
								if(fullFS > GameData.fullfs){
									GameData.fullfs = fullFS;
								}
								break;
							case "BikeList":
								float fullAC =GameData.items[int.Parse(control.LastClickedControl.Container.Data.ToString())].ac;
								if(fullAC > GameData.fullac){
									GameData.fullac = fullAC;
								}
								break;
						}

						setupStats();
							
						// Replaces the buy button with an enabled Equip button.
						UIActionBtn equipBtn = (control.LastClickedControl.Container as UIListItemContainer).GetElement("equip_btn") as UIActionBtn;
						control.LastClickedControl.transform.localScale = Vector3.zero;
						equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
						equipBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			
						
						
						if(GameData.dollarsGot>0){
							cashText.Text = ""+GameData.dollarsGot.ToString("#,##");
						}else{
							cashText.Text = "0";
						}
						
						// show help/tut if none bought
						if(control.name == "helmetList" && itemPrice == 300){
							showTut(1);
						}else{
							showTut(2);
						}
				
					}
				break;
				
				case "equip_btn":
						// Equipping moves the slot to the clicked item. The old item goes back to
						// state 1 and the new one to state 2. The old item's button is re-enabled
						// as "EQUIP", and the clicked button is remembered for next time.
						switch(GameData.items[int.Parse(control.LastClickedControl.Container.Data.ToString())].type){
						case "helmet":
										GameData.helmet = int.Parse(control.LastClickedControl.Container.Data.ToString());
										GameData.itemState[curHelmet] = 1;
										GameData.itemState[GameData.helmet] = 2;
										curHelmet = GameData.helmet;
										helmetEquip.SetControlState(UIButton.CONTROL_STATE.NORMAL);
										helmetEquip.Text = "EQUIP";
										helmetEquip = control.LastClickedControl as UIActionBtn;
										break;
						case "uniform":
										GameData.uniform = int.Parse(control.LastClickedControl.Container.Data.ToString());
										GameData.itemState[curUniform] = 1;
										GameData.itemState[GameData.uniform] = 2;
										curUniform = GameData.uniform;
										uniformEquip.SetControlState(UIButton.CONTROL_STATE.NORMAL);
										uniformEquip.Text = "EQUIP";
										uniformEquip = control.LastClickedControl as UIActionBtn;
										break;
										
						default:
										GameData.bike = int.Parse(control.LastClickedControl.Container.Data.ToString());
										GameData.itemState[curBike] = 1;
										GameData.itemState[GameData.bike] = 2;
										curBike = GameData.bike;
										bikeEquip.SetControlState(UIButton.CONTROL_STATE.NORMAL);
										bikeEquip.Text = "EQUIP";
										bikeEquip = control.LastClickedControl as UIActionBtn;
										break;
						}
						
						// Tutorial step 3 runs after any gear equip.
						showTut(3);
						
					(control.LastClickedControl as UIActionBtn).SetControlState(UIButton.CONTROL_STATE.DISABLED);
					(control.LastClickedControl as UIActionBtn).Text = "equipped";
					
					// Redraws the model with the newly equipped item and refreshes the stat
					// header.
					checkStats(control.LastClickedControl.Container.Data.ToString());
					
					
					
					setupStats();
					
					
					break;
				}
		}else{
			//do tricks
			switch(control.name){
				
			case "trickList":
				
				// Trick purchases deduct the cost and then act by trick type. Passive tricks are
				// owned at once and set game flags by name. "trick" types become equippable (state
				// 1). Jumps are equipped immediately. If the player lacks the cash, nothing
				// happens.
				switch(control.LastClickedControl.gameObject.name){
					
				case "buy_btn":

					int itemPrice = GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickCost;
					
					if(itemPrice> GameData.dollarsGot){
					}else{
						FlurryBinding.logEvent("Purchased - "+GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickName, false);
						
						GameData.dollarsGot = GameData.dollarsGot - itemPrice;
						UIActionBtn equipBtn = (control.LastClickedControl.Container as UIListItemContainer).GetElement("equip_btn") as UIActionBtn;
						
						control.LastClickedControl.transform.localScale = Vector3.zero;
						equipBtn.transform.localScale = new Vector3(1f, 1f ,1f);
						
						if(GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickType =="passive"){
							
							GameData.trickItemState[int.Parse(control.LastClickedControl.Container.Data.ToString())] = 2;
							equipBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
							
							equipBtn.Text="passive";
							
							print(GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickName);
							
							// Only these three passive trick names change gameplay flags; other
							// passive tricks are just marked as owned.
							switch(GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickName){
							case "Wheelie":
								GameData.canDoWheelie = 1;
								break;
								
							case "Air2":
								GameData.doubleControl = 2;
								break;
								
							case "Flip2":
								GameData.doubleFlip = 2;
								break;
							}
						}
						
						if(GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickType=="trick"){
							GameData.trickItemState[int.Parse(control.LastClickedControl.Container.Data.ToString())] = 1;
							equipBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
						}
						
						if(GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickType=="jump"){
							GameData.trickItemState[int.Parse(control.LastClickedControl.Container.Data.ToString())] = 2;
							equipBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
							equipBtn.Text="active";
							
							// Bought jumps replace the active jump. The old jump goes back to
							// owned only if one was recorded; -1 means none.
							if(curJump!=-1){
								GameData.trickItemState[curJump] = 1;
							}
							
							curJump = int.Parse(control.LastClickedControl.Container.Data.ToString());
							GameData.trickItemState[curJump] = 2;
							if(jumpEquiped!=null){
								jumpEquiped.SetControlState(UIButton.CONTROL_STATE.NORMAL);
								jumpEquiped.Text="EQUIP";
							}
							
							jumpEquiped = equipBtn;
							
							
							// Sets how many jumps are allowed from the jump's name. Names not
							// listed leave jumpCount unchanged.
							switch(GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickName){
								
							case "Jump":
								GameData.jumpCount = 1;
								break;
								
							case "Jump2":
								GameData.jumpCount = 2;
								break;
								
							case "Jump3":
								GameData.jumpCount = 3;
								break;
							}
						}
						
						if(GameData.dollarsGot>0){
							cashText.Text = ""+GameData.dollarsGot.ToString("#,##");
						}else{
							cashText.Text = "0";
						}
				
					}
				break;
				
				case "equip_btn":
						
						switch(GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickType){
						case "jump":
							GameData.trickItemState[curJump] = 1;
							// Data was stored as a boxed int for trick rows, so it is cast
							// directly here. The gear paths parse its text instead.
							curJump = (int)control.LastClickedControl.Container.Data;
							GameData.trickItemState[curJump] = 2;
							
							// Unlike the trick case below, this uses jumpEquiped without a null
							// check.
							jumpEquiped.SetControlState(UIButton.CONTROL_STATE.NORMAL);
							jumpEquiped.Text="EQUIP";
							
							jumpEquiped = control.LastClickedControl as UIActionBtn;
							
							
							switch(GameData.bikerTricks[int.Parse(control.LastClickedControl.Container.Data.ToString())].trickName){
								
							case "Jump":
								GameData.jumpCount = 1;
								break;
								
							case "Jump2":
								GameData.jumpCount = 2;
								break;
								
							case "Jump3":
								GameData.jumpCount = 3;
								break;
							}
										break;
						case "trick":
										GameData.trickItemState[curTrick] = 1;
										curTrick = (int)control.LastClickedControl.Container.Data;
										GameData.trickItemState[curTrick] = 2;
										
										if(trickEquiped!=null){
											trickEquiped.SetControlState(UIButton.CONTROL_STATE.NORMAL);
											trickEquiped.Text="EQUIP";
										}
										
										trickEquiped = control.LastClickedControl as UIActionBtn;
										
										// The chosen trick's index becomes the active trick for
										// gameplay.
										GameData.activeBikerTrick = (int)control.LastClickedControl.Container.Data;
										break;
										
						default:		break;
						}
						
					(control.LastClickedControl as UIActionBtn).SetControlState(UIButton.CONTROL_STATE.DISABLED);
					(control.LastClickedControl as UIActionBtn).Text = "active";
					
					break;
				}
			break;
			case "moneyList":
				switch(control.LastClickedControl.gameObject.name){
					
				case "buy_btn":
					
					// Starts a purchase only when the row has a product id and the button does not
					// already read "Bought". The button is kept in inAppBtn so the result handlers
					// can relabel it.
					if(control.LastClickedControl.Container.Data!=null && ((UIActionBtn)control.LastClickedControl).Text!="Bought"){
						inAppBtn = control.LastClickedControl as UIActionBtn;
						
						//possible android iap
						print (((UIActionBtn)inAppBtn).Text);
						((UIActionBtn)inAppBtn).Text = "Buying";
						
							// Store values 0 and 1 take the Android billing path. This calls the
							// billing-supported handler directly with true instead of waiting for
							// the billing event.
							if(GameData.store == 1 || GameData.store ==0){
								HandleIABAndroidManagerbillingSupportedEvent(true);
							}else if(GameData.store == 2){
								//amazon
								print("Purchase in the Amazon Store");
								// For Amazon, the result handlers are subscribed before the
								// request starts so no result is missed. returnState unsubscribes
								// them.
								AmazonIAPManager.purchaseSuccessfulEvent += HandleAmazonIAPManagerpurchaseSuccessfulEvent;
								AmazonIAPManager.purchaseFailedEvent += HandleAmazonIAPManagerpurchaseFailedEvent;
								AmazonIAP.initiatePurchaseRequest((string)control.LastClickedControl.Container.Data.ToString());
							}
					}
					break;
				}
			break;
			}
		}
		
		GameData.saveState(this);
	}
	
	
	
	void HandleIABAndroidManagerbillingSupportedEvent (bool obj)
	{
		// Unsubscribes itself first, so a later billing event does not run this handler again.
		IABAndroidManager.billingSupportedEvent -= HandleIABAndroidManagerbillingSupportedEvent;
		if(obj == true){
			// Checks the connection by fetching a web page before asking the billing service to
			// buy.
			WWW www = new WWW("http://www.google.com");
			StartCoroutine(checkConnection(www));
		}else{
			((UIActionBtn)inAppBtn).Text = "Failed";
			
		}
	}
	
	
	
	IEnumerator checkConnection(WWW www){
		// Waits for the page request to finish. Any error is treated as no internet, and the
		// button resets after the delay in returnState.
		yield return www;
		
		if(www.error != null){
			print("Failed to connect to internet");
			((UIActionBtn)inAppBtn).Text = "No Internet";
			StartCoroutine(returnState(0));
		}else{
			print("Connected to internet");
			// Purchase result handlers are added only once the connection is confirmed.
			// returnState removes them.
			IABAndroidManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseFailedEvent += HandleIABAndroidManagerpurchaseFailedEvent;
			IABAndroidManager.purchaseCancelledEvent += HandleIABAndroidManagerpurchaseCancelledEvent;
			IABAndroid.purchaseProduct((string)control.LastClickedControl.Container.Data.ToString());
			
		}
	}

	void HandleAmazonIAPManagerpurchaseFailedEvent(string obj){
		// "Already Entitled" means the player already owns the product, so it counts as bought.
		// For the two one-time Amazon products the matching flag is set and saved.
		if(obj == "Already Entitled"){
			string stringData =((string)control.LastClickedControl.Container.Data.ToString());
			
			((UIActionBtn)inAppBtn).Text = "Bought";
			
			switch (stringData){
			case "com.zalrizo.maxawesome.android.rowkindle.removeads":
					GameData.adsFree = 1;
					break;
					
			case "com.zalrizo.maxawesome.android.rowkindle.unlockall":
					GameData.unlockedAll =1;
					break;
			}
			
			GameData.saveState(this);
			StartCoroutine(returnState(1));
		}else{
			((UIActionBtn)inAppBtn).Text = "Failed";
			StartCoroutine(returnState(0));
		}
	}
	
	/// <summary>
	/// Marks the button bought. With success 1, returnState keeps the "Bought" label only for the
	/// listed one-time products.
	/// </summary>
	void HandleAmazonIAPManagerpurchaseSuccessfulEvent(AmazonReceipt obj){
		((UIActionBtn)inAppBtn).Text = "Bought";
		StartCoroutine(returnState(1));
	}

	void HandleIABAndroidManagerpurchaseCancelledEvent(string obj){
		((UIActionBtn)inAppBtn).Text = "Canceled";
		StartCoroutine(returnState(0));
	}

	void HandleIABAndroidManagerpurchaseFailedEvent(string obj)
	{ 
		print("Error:"+(obj == "Already Entitled"));
		// An "Already Entitled" failure is shown as bought. Unlike the Amazon path, it sets no
		// GameData flags.
		if(obj == "Already Entitled"){
			Debug.Log("clicked Item:"+control.LastClickedControl.Container.Data.ToString());
			((UIActionBtn)inAppBtn).Text = "Bought";
			StartCoroutine(returnState(1));
		}else{
			((UIActionBtn)inAppBtn).Text = "Failed";
			StartCoroutine(returnState(0));
		}
	}

	void HandleIABAndroidManagerpurchaseSucceededEvent (string obj)
	{
		((UIActionBtn)inAppBtn).Text = "Bought";
		StartCoroutine(returnState(1));
	}
	
	/// <summary>
	/// These result callbacks pass 0 to returnState. So even a success label goes back to "Buy"
	/// after the delay.
	/// </summary>
	void purchaseSuccess(string id, string receipt, int quant){
		((UIActionBtn)inAppBtn).Text = "Bought";
		StartCoroutine(returnState(0));
	}
	
	void receiptValidationSuccessful()
	{
		((UIActionBtn)inAppBtn).Text = "Bought";
		StartCoroutine(returnState(0));
	}
		
	void receiptValidationFailed(string error)
	{
		print("Error:"+error);
		((UIActionBtn)inAppBtn).Text = "Failed";
		StartCoroutine(returnState(0));
	}
	
	// in-app purchase failed
	void purchaseFailed(string error)
	{
		print("Error:"+error);
		((UIActionBtn)inAppBtn).Text = "Failed";
		StartCoroutine(returnState(0));
		}
	
	// in-app purchase was canceled
	void purchaseCanceled(string error)
	{
		((UIActionBtn)inAppBtn).Text = "Canceled";
		StartCoroutine(returnState(0));
	}
	
	/// <summary>
	/// Runs after every purchase result. It waits three seconds so the result label stays visible,
	/// then resets the button and detaches the handlers for the current store.
	/// </summary>
	IEnumerator returnState(int success){
		yield return new WaitForSeconds(3f);

		// Reads the product id from the last clicked control, not from inAppBtn.
		string purchase = ((string)control.LastClickedControl.Container.Data.ToString());
		Debug.Log(purchase);
		// After a success, repeatable packs get their button back as "BUY". The listed one-time
		// products keep "Bought" so they cannot be bought again. Any non-success resets the label
		// to "Buy".
		if(success == 1){
			if(purchase != "com.zalrizo.maxspeed.unlockall" && 
				purchase != "com.zalrizo.maxawesome.android.rowgplay.removeads" &&
				purchase != "com.zalrizo.maxawesome.android.rowgplay.unlockall" &&
				purchase != "com.zalrizo.maxawesome.android.rowkindle.removeads" && 
					purchase != "com.zalrizo.maxawesome.android.rowkindle.unlockall"){
				((UIActionBtn)inAppBtn).Text = "BUY";
			}
		}else{
			((UIActionBtn)inAppBtn).Text = "Buy";
		}
		
		// Clears the pending purchase; the next money-pack click sets it again.
		inAppBtn = null;

		if(GameData.dollarsGot>0){
			cashText.Text = ""+GameData.dollarsGot.ToString("#,##");
		}else{
			cashText.Text = "0";
		}
		
		// Removes the handlers added for this purchase. Without this, each new purchase would add
		// another copy, and the handlers would run more than once per result.
		if(GameData.store == 1 || GameData.store ==0){
			IABAndroidManager.billingSupportedEvent -= HandleIABAndroidManagerbillingSupportedEvent;
			IABAndroidManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
			IABAndroidManager.purchaseFailedEvent -= HandleIABAndroidManagerpurchaseFailedEvent;
			IABAndroidManager.purchaseCancelledEvent -= HandleIABAndroidManagerpurchaseCancelledEvent;
		}else if(GameData.store == 2){
			//amazon
			AmazonIAPManager.purchaseSuccessfulEvent -= HandleAmazonIAPManagerpurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent -= HandleAmazonIAPManagerpurchaseFailedEvent;
		}
		
	}

}
