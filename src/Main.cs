/*
 * Keeps the game's global state in static fields and drives it from one MonoBehaviour. Start finds
 * the scene's audio objects, reads or creates the saved profile, builds a shared pop-up menu and
 * sets the first MenuStatus. Update then runs a string state machine on MenuStatus: a logo movie
 * on iOS, a loading wait, the lobby, building a Game for a level, recording its score and moving
 * to the next level, and the running game. Static helpers build textured quad meshes, share ten
 * effect voices and one music source, and hit-test rectangles given as four corners. Start must
 * run before Update and before any other code uses the static audio sources.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	public static int MessState = 0;
	public static string DebugText;
	public static int MissileCurentType;
	public static int TypeShackeBlock;
	/// <summary>
	/// Set true when the left button is released while the cursor is over the gun rectangle;
	/// nothing here sets it back to false.
	/// </summary>
	public static bool Fire;
	/// <summary>
	/// Score of the level in play: zeroed in NewGame, set by the F1 to F3 keys, and copied into
	/// ByLevelScore in NextLevel.
	/// </summary>
	public static int ScoreCount;
	public static int TotalScoreCount;
	/// <summary>
	/// One score per level, sized to StatusMapCount in Start once the settings have been read.
	/// </summary>
	public static int[] ByLevelScore;		
	public string ScoreTxt;
	#region PREFABS
	public static Mat mMat;
	#endregion
	public Button[] bButton;
	public int GameButtonCount;
	#region STATUS
	public static Vector3 GameCenter;
	/// <summary>
	/// Update checks this string against ShowMovie, Loading, MenuLobby, NewGame, NextLevel and
	/// Game, and runs one branch per frame.
	/// </summary>
	public static string MenuStatus;
	/// <summary>
	/// Set to Game, or to StepLesson0 for level 0, each time a new Game is built.
	/// </summary>
	public static string GameStatus;
	/// <summary>
	/// MenuPlay or MenuTrophy: chosen when Loading finishes or when progress passes the last level.
	/// </summary>
	public static string MenuLobbyStatus;	
	/// <summary>
	/// Holds Time.deltaTime, refreshed at the start of each Update's status handling.
	/// </summary>
	public static float Timer;
	public static Game gGame;
	#region CURSOR
	public static Vector3 MousePoint0, MousePoint1;	
	/// <summary>
	/// Normal along +z through (1,0,0), which is the z = 0 plane; cursor rays are cut against it to
	/// get world x and y.
	/// </summary>
	private Plane MapPlane;
	/// <summary>
	/// World x and y of the mouse on the z = 0 plane, refreshed by InputUpdate.
	/// </summary>
	public static Vector2 CursorPos0;
	public static Vector2 CursorPos1;
	public static float MapMove;
	public static Vector3 MapPos;
	public static Vector3 GunPos; 
	public static Vector3 GunDir;
	public static Quaternion GunRot; 
	private Vector2 Pos2d0, Pos2d1;
	private float enter0,enter1;
	private Ray ray0,ray1;	
	/// <summary>
	/// True while the left mouse button is held, as of the last InputUpdate.
	/// </summary>
	public static bool KeyMouse0;
	public static float GunAngle;
	
	private float frameCount;
	
	
	private float nextUpdate;
	
	public GameObject GameText;
	public TextMesh GameTextTM;
	public GameObject GameText1;
	public TextMesh GameTextTM1;
	public static int PrevLevel = 0; 
	/// <summary>
	/// Index of the current level: 0 after Start, raised by NextLevel, and used to index StatusMap
	/// and ByLevelScore.
	/// </summary>
	public static int CurentLivel;
	public static Vector2 touchpos;
	public static bool touchGun;
	public static Rect GunRect = new Rect(250,0,350,100);
	public static Rect FireRect = new Rect(0,0,100,200);
	public static Vector3 vGunRectPos = new Vector3(0,7,0);
	public static Vector2 v2GunRect = new Vector2(2.9f,1f);
	/// <summary>
	/// Starts as four zero vectors; while all corners are equal, RectContains returns false for
	/// every point because its tests are strict.
	/// </summary>
	public static Vector3[] v3GunRect = new Vector3[4];
	
	
	/// <summary>
	/// Only the flag that matches Application.platform is set in Start; on any other player all
	/// three stay false.
	/// </summary>
	public static bool iDeviceBuild;
	public static bool AndroidBuild;
	public static bool WEBuild;
	
	public static SaveLoadXml mSaveLoadXml;
	public static Lobby mLobby;


	#endregion
	#endregion
	#region AUDIO
	public GameObject GameCam;			
	/// <summary>
	/// Music source; Source0 to Source9 are effect voices, and Source5 is kept for SoundWeapon,
	/// which Sound skips.
	/// </summary>
	public static AudioSource Source;
	public static AudioSource Source0;
	public static AudioSource Source1;
	public static AudioSource Source2;
	public static AudioSource Source3;
	public static AudioSource Source4;
	public static AudioSource Source5;
	public static AudioSource Source6;
	public static AudioSource Source7;
	public static AudioSource Source8;
	public static AudioSource Source9;	
	public static AudioClip Clip;
	public static AudioClip Clip0;
	public static AudioClip Clip1;
	public static AudioClip Clip2;
	public static AudioClip Clip3;
	public static AudioClip Clip4;
	public static AudioClip Clip5;
	public static AudioClip Clip6;
	public static AudioClip Clip7;
	public static AudioClip Clip8;
	public static AudioClip Clip9;
	public GameObject Music0;
	public GameObject Sound0;	
	public GameObject Sound1;	
	public GameObject Sound2;	
	public GameObject Sound3;	
	public GameObject Sound4;	
	public GameObject Sound5;	
	public GameObject Sound6;	
	public GameObject Sound7;	
	public GameObject Sound8;	
	public GameObject Sound9;	
	
	/// <summary>
	/// Sound toggled by BoilerSoundOn; its clip is set once in Start.
	/// </summary>
	public static AudioSource BoilerSource;
	public static AudioClip BoilerClip;
	public GameObject BoilerSound;

	public static bool MusicMute;
	public static bool SoundMute;
	/// <summary>
	/// SoundUpdate applies these every frame; Start does not set them, so as statics they begin at
	/// 0f.
	/// </summary>
	public static float MusicVolume;
	public static float SoundVolume;
	
	/// <summary>
	/// NextLevel turns a 0 into 1 for the level it moves to and leaves any other value as it is.
	/// </summary>
	public static int[] StatusMap;							// открытые уровни		
	public static int[] RewardMap;			
	/// <summary>
	/// CheckPuzzle reads entries 0 to 40, so the array must hold at least 41 entries when it runs.
	/// </summary>
	public static int[] StatusRewards;				// Trofey	
	public static int[] StatusFigure;					// Trofey
	public static int[] StatusPazle;					// Trofey
		
	public static int[] StatusGems;						// Trofey	
	/// <summary>
	/// Set by CheckPuzzle: each is true only when every StatusRewards entry in its range is at
	/// least 1.
	/// </summary>
	public static bool PazzleComlite1;
	public static bool PazzleComlite2;
	public static bool PazzleComlite3;
		
	public static int BarrelChemicalsCount;
	public static int BarrelDynamiteCount;
	public static int BowlingCount;
	public static int LightCount;
	public static int SandTimeCount;
	
	/// <summary>
	/// Clip names under Sounds/ that Music plays in a cycle; MusicCollectCount must match the array
	/// length.
	/// </summary>
	public static string[] MusicCollect;
	public static int MusicCollectCount;
	public static int MusicCurrent;
			
	/// <summary>
	/// Gates the Music call in the lobby and game branches; NewGame forces it to true.
	/// </summary>
	public static bool MusicOn;
	#endregion
	
	/// <summary>
	/// Pop-up with seven buttons in fixed slots: 0 BuyNow, 1 RateNow, 2 Yes, 3 No, 4 OutYes, 5
	/// OutNo, 6 Exit. The show and hide methods index these slots directly.
	/// </summary>
	public Menu MessageMenu;	

	public Button ButtonBuyNow;	
	public Button ButtonRateNow;	
	public Button ButtonYes;
	public Button ButtonNo;
	public Button ButtonOutYes;
	public Button ButtonOutNo;
	public Button ButtonOutNow;	
	
	
	/// <summary>
	/// While true, Update calls MessageMenuBuy every frame; choosing Yes or No clears it.
	/// </summary>
	public bool ShowMenuBuy;
	public bool ShowMenuRate;
	
	public static Vector2 MouseDown;
	public static Vector2 MouseUP;
	/// <summary>
	/// True only for the frame in which the button is released less than 0.2 world units from where
	/// it went down.
	/// </summary>
	public static bool MouseClick;
	public static bool MouseOn;
	
	#region GAMEOUT
	/// <summary>
	/// Set true in Start. While true, NextLevel keeps progress below level 12, CheckPuzzle adds no
	/// level packs, and NewGame shows the buy or rate prompts.
	/// </summary>
	public static bool LiteVersion;
	/// <summary>
	/// Lets the rate prompt show at the first NewGame even in the full version. NewGame clears it
	/// whatever the level.
	/// </summary>
	public static bool ShowBunnerRate;
	public static bool ShowGameOutMenu;
	public static bool GameOut;
	#endregion	
	#region INIT
	/// <summary>
	/// The order of steps matters: the audio sources must exist before Update calls SoundUpdate,
	/// ByLevelScore needs StatusMapCount from XmlSettings, and mLobby must be built before
	/// CheckPuzzle sets its counts.
	/// </summary>
	void Start () {
		GameCenterBinding.authenticateLocalPlayer();
		LiteVersion = true;
		ShowBunnerRate = true;
		CurentLivel = 0;
				
		// GameObject.Find returns null when no object has the exact name, and the GetComponent
		// calls below would then throw.
		GameCam = GameObject.Find("Main Camera");		
		Music0 = GameObject.Find("Music0");
		Sound0 = GameObject.Find("Sound0");
		Sound1 = GameObject.Find("Sound1");
		Sound2 = GameObject.Find("Sound2");
		Sound3 = GameObject.Find("Sound3");
		Sound4 = GameObject.Find("Sound4");		
		Sound5 = GameObject.Find("Sound5");		
		Sound6 = GameObject.Find("Sound6");		
		Sound7 = GameObject.Find("Sound7");		
		Sound8 = GameObject.Find("Sound8");
		Sound9 = GameObject.Find("Sound9");		
		
		Source = Music0.GetComponent<AudioSource>();
		Source0 = Sound0.GetComponent<AudioSource>();
		Source1 = Sound1.GetComponent<AudioSource>();
		Source2 = Sound2.GetComponent<AudioSource>();
		Source3 = Sound3.GetComponent<AudioSource>();
		Source4 = Sound4.GetComponent<AudioSource>();
		Source5 = Sound5.GetComponent<AudioSource>();
		Source6 = Sound6.GetComponent<AudioSource>();
		Source7 = Sound7.GetComponent<AudioSource>();
		Source8 = Sound8.GetComponent<AudioSource>();
		Source9 = Sound9.GetComponent<AudioSource>();
		// BoilerSound
		BoilerSound = GameObject.Find("BoilerSound");
		BoilerSource = BoilerSound.GetComponent <AudioSource>();
		BoilerClip = Resources.Load("Sounds/Boiler") as AudioClip;
		BoilerSource.audio.clip = BoilerClip;
		


		
		SoundMute = false;
		MusicMute = false;
		
		MusicOn = true;
		
		// Three track names; Music advances MusicCurrent before loading, so the first track it
		// plays is index 1.
		MusicCollect = new string[3];
		MusicCollect[0] = "Music0";
		MusicCollect[1] = "Music1";
		MusicCollect[2] = "Music2";
		MusicCollectCount = 3;
		MusicCurrent = 0;
		
		for (int i = 0; i < MusicCollect.Length; i++) {
			Clip = Resources.Load("Sounds/"+MusicCollect[MusicCurrent]) as AudioClip;
		}
		
		Clip = Resources.Load("Sounds/1") as AudioClip;
		Clip = Resources.Load("Sounds/2") as AudioClip;
		Clip = Resources.Load("Sounds/3") as AudioClip;
		Clip = Resources.Load("Sounds/Allelyia") as AudioClip;
		Clip = Resources.Load("Sounds/Boiler") as AudioClip;
		Clip = Resources.Load("Sounds/Boom_dunam") as AudioClip;
		Clip = Resources.Load("Sounds/Button") as AudioClip;
		Clip = Resources.Load("Sounds/eBlock") as AudioClip;
		Clip = Resources.Load("Sounds/eBomb") as AudioClip;
		Clip = Resources.Load("Sounds/eChemical") as AudioClip;
		Clip = Resources.Load("Sounds/eGold") as AudioClip;
		Clip = Resources.Load("Sounds/eMolotov") as AudioClip;
		Clip = Resources.Load("Sounds/FlorDown") as AudioClip;
		Clip = Resources.Load("Sounds/GameOver") as AudioClip;
		Clip = Resources.Load("Sounds/GameWin") as AudioClip;
		Clip = Resources.Load("Sounds/GameWinSalut") as AudioClip;
		Clip = Resources.Load("Sounds/gPetard") as AudioClip;
		Clip = Resources.Load("Sounds/Gun") as AudioClip;
		Clip = Resources.Load("Sounds/molotov	") as AudioClip;
		Clip = Resources.Load("Sounds/quake2") as AudioClip;
		Clip = Resources.Load("Sounds/rolling") as AudioClip;
		Clip = Resources.Load("Sounds/thronebreak2") as AudioClip;




		// Platform flags are fixed here once for the session.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			iDeviceBuild = true;
		}
		if (Application.platform == RuntimePlatform.Android) {
			AndroidBuild = true;
		}
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			WEBuild = true;
		}
		
		
		#region INIT SINGLTONS	
		// Turns off the layout pass for OnGUI, which only draws a label in a fixed Rect.
		useGUILayout = false;
		// The menu and its buttons are placed as offsets from the camera position.
		GameCenter = GameCam.transform.position;
		mMat = new Mat();
		mSaveLoadXml = new SaveLoadXml();
		mSaveLoadXml.XmlSettings();
		ByLevelScore = new int[mSaveLoadXml.StatusMapCount];
		// On Android, a fresh profile is written when no profile file exists under
		// persistentDataPath, so the read below has a file to read.
		if(AndroidBuild && !System.IO.File.Exists(Application.persistentDataPath + SaveLoadXml.FileNamePrifile) ){
			mSaveLoadXml.ProfileNew();
		}
		mSaveLoadXml.ProfileTryRead();
		mLobby = new Lobby();
		#endregion
		MapPlane = new Plane(Vector3.forward,new Vector3(1,0,0));
				
		// Built after mMat exists, since its material comes from mMat.MatMenuLobby.
		MessageMenu = new Menu("MessageMenu",mMat.MatMenuLobby[12],
				new Vector2(4,4),
				GameCenter+new Vector3(0,0,0),
				GameCenter+new Vector3(0,0,0),
				-8.0f,
				1.0f,
				false);
		ButtonBuyNow = new Button("BuyNow",GameCenter+new Vector3(0,-1.56f,0),new Vector2(5, 5),-8.1f);		
		ButtonRateNow = new Button("RateNow",GameCenter+new Vector3(0,-1.56f,0),new Vector2(5, 5),-8.1f);			
		ButtonYes = new Button("Yes",GameCenter+new Vector3(0,0.3f,0),new Vector2(3, 3),-8.1f);
		ButtonNo = new Button("No",GameCenter+new Vector3(0,1.66f,0),new Vector2(3, 3),-8.1f);
		
		ButtonOutNow = new Button("Exit",GameCenter+new Vector3(0,-1.56f,0),new Vector2(5, 5),-8.1f);		
		ButtonOutYes = new Button("Yes",GameCenter+new Vector3(0,0.3f,0),new Vector2(3, 3),-8.1f);
		ButtonOutNo = new Button("No",GameCenter+new Vector3(0,1.66f,0),new Vector2(3, 3),-8.1f);

		// Hit rectangles of plus or minus 1 by 0.5 around each button; a ButtonPos of (2,3) gives
		// corners from (1,2.5) to (3,3.5).
		ButtonOutYes.ButtonVectorRect = RectToVector3(ButtonOutYes.ButtonPos,new Vector2(1f,0.5f));
		ButtonOutNo.ButtonVectorRect  = RectToVector3(ButtonOutNo.ButtonPos,new Vector2(1f,0.5f));
		
		ButtonYes.ButtonVectorRect = RectToVector3(ButtonYes.ButtonPos,new Vector2(1f,0.5f));
		ButtonNo.ButtonVectorRect  = RectToVector3(ButtonNo.ButtonPos,new Vector2(1f,0.5f));
		
		// Slot numbers here must match the indices that GameOutMenu, MessageMenuRate,
		// MessageMenuBuy and MessageMenuHide use.
		MessageMenu.MenuButtonSet(ButtonBuyNow,0);
		MessageMenu.MenuButtonSet(ButtonRateNow,1);
		
		MessageMenu.MenuButtonSet(ButtonYes,2);
		MessageMenu.MenuButtonSet(ButtonNo,3);
		MessageMenu.MenuButtonSet(ButtonOutYes,4);
		MessageMenu.MenuButtonSet(ButtonOutNo,5);		
		MessageMenu.MenuButtonSet(ButtonOutNow,6);
		
		// Parenting makes these buttons follow the menu object's transform.
		ButtonBuyNow.ButtonGO.transform.parent = MessageMenu.MenuGO.transform;
		ButtonRateNow.ButtonGO.transform.parent = MessageMenu.MenuGO.transform;
		
		ButtonYes.ButtonGO.transform.parent = MessageMenu.MenuGO.transform;
		ButtonNo.ButtonGO.transform.parent = MessageMenu.MenuGO.transform;
		
		ButtonOutYes.ButtonGO.transform.parent = MessageMenu.MenuGO.transform;
		ButtonOutNo.ButtonGO.transform.parent = MessageMenu.MenuGO.transform;
		MessageMenu.MenuOnHide();
		
		#region CheckPuzzle
		CheckPuzzle();
		#endregion
	
		// iOS builds start with the logo movie; other builds go straight to Loading.
		MenuStatus = "Loading";				
		if (iDeviceBuild) {
			MenuStatus= "ShowMovie";
		}
	}	
	#endregion
	/// <summary>
	/// Sets three completion flags from three ranges of StatusRewards. In the full version each
	/// completed range adds 12 level icons and 1 to DelayPosCount, on top of bases of 60 and 5. For
	/// example, ranges 1 and 3 complete gives 84 and 7.
	/// </summary>
	public void CheckPuzzle(){
		PazzleComlite1 = true;
		PazzleComlite2 = true;
		PazzleComlite3 = true;
		// Each flag starts true and any entry below 1 clears it; the ranges are 12, 12 and 17
		// entries long.
		for(int i=0;i<12;i++){	if(StatusRewards[i] < 1) {PazzleComlite1 = false;} }
		for(int i=12;i<24;i++){ if(StatusRewards[i] < 1) {PazzleComlite2 = false;} }
		for(int i=24;i<41;i++){ if(StatusRewards[i] < 1) {PazzleComlite3 = false;} }
		
		// Resetting to the base values first lets repeat calls recompute the counts rather than
		// add to them.
		mLobby.LobbyIconLevelPackCount = 60;
		mLobby.DelayPosCount = 5;
		if(!LiteVersion && PazzleComlite1) { mLobby.LobbyIconLevelPackCount+=12; mLobby.DelayPosCount+=1; }
		if(!LiteVersion && PazzleComlite2) {mLobby.LobbyIconLevelPackCount+=12; mLobby.DelayPosCount+=1; }
		if(!LiteVersion && PazzleComlite3) { mLobby.LobbyIconLevelPackCount+=12; mLobby.DelayPosCount+=1; }
		
		
	}
	
	
	#region KEY MENU SYNTHETO
	/// <summary>
	/// Runs every frame while ShowGameOutMenu is true. It re-shows the exit buttons and polls slots
	/// 4 and 5: Yes sets GameOut, No only closes the menu. Clearing ButtonON keeps a press from
	/// counting twice.
	/// </summary>
	public void GameOutMenu() {
		MessageMenu.MenuGO.active = true;
		MessageMenu.MenuButton[6].ButtonGO.active = true;
		MessageMenu.MenuButton[4].ButtonGO.active = true;
		MessageMenu.MenuButton[5].ButtonGO.active = true;		
		
		MessageMenu.MenuButton[4].ButtonActive = true;
		MessageMenu.MenuButton[5].ButtonActive = true;
		
		MessageMenu.MenuButton[4].ButtonUpdate();
		MessageMenu.MenuButton[5].ButtonUpdate();
		
		// ButtonON is read right after ButtonUpdate, in the same frame.
		if(MessageMenu.MenuButton[4].ButtonON){
			MessageMenu.MenuButton[4].ButtonON = false;
			ShowGameOutMenu = false;
			GameOut = true;
			MessageMenuHide();
		}
		if(MessageMenu.MenuButton[5].ButtonON){
			MessageMenu.MenuButton[5].ButtonON = false;
			ShowGameOutMenu = false; 
			MessageMenuHide();
		}

	}	
	#endregion
	/// <summary>
	/// Same polling as GameOutMenu, with RateNow in slot 1 and the shared Yes and No in slots 2 and
	/// 3. Yes also opens a store page in the browser.
	/// </summary>
	public void MessageMenuRate(){
		MessageMenu.MenuGO.active = true;
		MessageMenu.MenuButton[1].ButtonGO.active = true;
		MessageMenu.MenuButton[2].ButtonGO.active = true;
		MessageMenu.MenuButton[3].ButtonGO.active = true;		
		
		MessageMenu.MenuButton[2].ButtonActive = true;
		MessageMenu.MenuButton[3].ButtonActive = true;
		
		MessageMenu.MenuButton[2].ButtonUpdate();
		MessageMenu.MenuButton[3].ButtonUpdate();
		
		if(MessageMenu.MenuButton[2].ButtonON){
			MessageMenu.MenuButton[2].ButtonON = false;
			ShowMenuRate = false;
			MessageMenuHide();
			Application.OpenURL("http://itunes.apple.com/ru/app/example-game/idRATE_APP_ID");
		}
		if(MessageMenu.MenuButton[3].ButtonON){
			MessageMenu.MenuButton[3].ButtonON = false;
			ShowMenuRate = false; 
			MessageMenuHide();
		}



		
		
	}
	
	/// <summary>
	/// Like MessageMenuRate, but with BuyNow in slot 0; Yes opens the store page for the full
	/// version.
	/// </summary>
	public void MessageMenuBuy(){
		MessageMenu.MenuGO.active = true;
		MessageMenu.MenuButton[0].ButtonGO.active = true;
		MessageMenu.MenuButton[2].ButtonGO.active = true;
		MessageMenu.MenuButton[3].ButtonGO.active = true;		
		
		MessageMenu.MenuButton[2].ButtonActive = true;
		MessageMenu.MenuButton[3].ButtonActive = true;
		
		MessageMenu.MenuButton[2].ButtonUpdate();
		MessageMenu.MenuButton[3].ButtonUpdate();
		
		// Buy and Rate share slots 2 and 3. When both prompts are set, Update polls Buy first, so
		// one press closes only the buy prompt, and MessageMenuRate shows the menu again in the
		// same frame.
		if(MessageMenu.MenuButton[2].ButtonON){
			MessageMenu.MenuButton[2].ButtonON = false;
			ShowMenuBuy = false;
			MessageMenuHide();
			Application.OpenURL("http://itunes.apple.com/ru/app/example-game/idFULL_APP_ID");
		}
		if(MessageMenu.MenuButton[3].ButtonON){
			MessageMenu.MenuButton[3].ButtonON = false;
			ShowMenuBuy = false; 
			MessageMenuHide();
		}
	}
	
	/// <summary>
	/// Turns off the menu and all seven slot objects; each show method turns on only its own
	/// buttons.
	/// </summary>
	public void MessageMenuHide() {
		MessageMenu.MenuGO.active = false;
		MessageMenu.MenuButton[0].ButtonGO.active = false;
		MessageMenu.MenuButton[1].ButtonGO.active = false;
		MessageMenu.MenuButton[2].ButtonGO.active = false;
		MessageMenu.MenuButton[3].ButtonGO.active = false;
		MessageMenu.MenuButton[4].ButtonGO.active = false;
		MessageMenu.MenuButton[5].ButtonGO.active = false;
		MessageMenu.MenuButton[6].ButtonGO.active = false;
	}
	
	#region UPDATE
	/// <summary>
	/// Prompts, orientation and audio settings are handled before the MenuStatus chain. Only one
	/// status branch runs per frame, so a status set in one branch takes effect on the next frame.
	/// </summary>
	void Update () {
		if(ShowMenuBuy) {MessageMenuBuy();}
		if(ShowMenuRate) {MessageMenuRate();}
		
		if(iDeviceBuild){
			TurnScreen();
		}
		
		if(ShowGameOutMenu) {GameOutMenu();}
		
		SoundUpdate();
		
		Timer = Time.deltaTime;
				
		// Starts the movie, plays its sound on the music source and moves to Loading, which waits
		// for that sound to end.
		if(Main.MenuStatus == "ShowMovie") {
			iPhoneUtils.PlayMovie("LogoMovie.mp4",Color.black,iPhoneMovieControlMode.Hidden, iPhoneMovieScalingMode.AspectFit);
			Clip = Resources.Load("LogoMovieSound") as AudioClip;
			Source.audio.clip = Clip; 
			Source.audio.Play();		 
			MenuStatus = "Loading";
		}
		else if(MenuStatus == "Loading") { if(!Source.audio.isPlaying) {				
				MenuStatus= "MenuLobby";
				// The end of the lite edition comes back through here to the trophy room.
				if(MenuLobbyStatus != "MenuTrophy") {MenuLobbyStatus = "MenuPlay";}				
			} 	
		}
		
		else if(MenuStatus == "MenuLobby"){							
			// Music only starts a track when the music source is idle, so calling it every frame
			// is cheap.
			if(MusicOn) {Music();}
			InputUpdate();
			mLobby.LobbyUpdate();			
		}
		
		else if(MenuStatus == "NewGame") {			
			
			// Lite prompts begin after level 3: even levels ask to buy and odd levels ask to rate.
			// Level 4 shows buy, level 5 shows rate, level 3 shows neither.
			if(LiteVersion&&CurentLivel > 3 && CurentLivel%2 == 0){ShowMenuBuy = true;}
			if(LiteVersion&&CurentLivel > 3 && CurentLivel%2 == 1){ShowMenuRate = true;}
			// In the full version the rate prompt shows only if the first NewGame is at an odd
			// level above 3, because the flag is cleared right after.
			if(ShowBunnerRate  && CurentLivel > 3 && CurentLivel%2 == 1){ShowMenuRate = true;}			
			
			ShowBunnerRate = false;
			 
			// After Stop the source is idle, so Music loads the next track in the cycle and Play
			// starts it.
			MusicOn = true;
			Source.audio.Stop();
			if(MusicOn) {Music();}
			Source.audio.Play();
			// The profile is saved before the new level is built.
			mSaveLoadXml.ProfileTrySave();
			// A level, new, restarted or next, starts from 0.
			ScoreCount = 0;
			
			// An existing Game is torn down with GameDelete before a new one is built; level 0
			// opens in the lesson state.
			if(gGame == null) {
				gGame = new Game(CurentLivel);
				MenuStatus = "Game";
				GameStatus = "Game";
				if(CurentLivel == 0){
					GameStatus = "StepLesson0";
				}
			}else{
				gGame.GameDelete();
				gGame = new Game(CurentLivel);
				MenuStatus = "Game";
				GameStatus = "Game";
				if(CurentLivel == 0){
					GameStatus = "StepLesson0";
				}
			}
		} 
		
		else if(MenuStatus == "NextLevel") {
			
			// The score goes to the slot of the level that was played, before the level moves on.
			ByLevelScore[CurentLivel] = ScoreCount;
			CheckPuzzle();
			
			// Below the pack count the level advances and NewGame follows; at the count the lobby
			// opens on the trophy page.
			if(CurentLivel < mLobby.LobbyIconLevelPackCount) {					
				CurentLivel +=1;
				MenuStatus = "NewGame";
			}else{ 
				MenuStatus = "MenuLobby";
				MenuLobbyStatus = "MenuTrophy";				
				
			}	 
			// In lite mode, reaching 12 takes the step back, leaving CurentLivel at 11, and
			// returns to the lobby's trophy page through ShowMovie and Loading.
			if(LiteVersion&&CurentLivel >= 12){
				CurentLivel -=1;
				MenuStatus = "ShowMovie";
				MenuLobbyStatus = "MenuTrophy";								
			}
			
			// StatusMap is updated for the level that will be played next.
			if(StatusMap[CurentLivel] == 0) {StatusMap[CurentLivel] = 1;}
			
			// StatusMap and ByLevelScore are indexed by CurentLivel, which can reach
			// LobbyIconLevelPackCount (60 to 96). Both arrays must be longer than that.
			// The total is rebuilt from every per-level slot, so replaying a level overwrites its
			// slot instead of adding to the total. For example, slots of 100 and 250 report 350.
			TotalScoreCount=0;
			for(int i=0; i<mSaveLoadXml.StatusMapCount; i++){
				TotalScoreCount+=ByLevelScore[i];
			}  
			// The total is reported only when the service is available and the player is signed
			// in.
			if(GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated()){
				GameCenterBinding.playerIdentifier();	
				GameCenterBinding.reportScore(TotalScoreCount,LeaderboardID);			
			}
			
			
			
			// Saved after the score, StatusMap and level have been updated.
			mSaveLoadXml.ProfileTrySave();
						
		}
		
		else if(MenuStatus == "Game") {						
			gGame.GameUpdate();
			if(MusicOn) {Music();}
			InputUpdate();
			// Outlines the gun rectangle in red with debug lines each frame.
			DrawRect(v3GunRect,Color.red);
		} 
	}
		#endregion
	
	/// <summary>
	/// Leaderboard key that NextLevel passes to reportScore.
	/// </summary>
	public static string LeaderboardID = "TopSniperList";
	
	
	#region INPUT
	/// <summary>
	/// Called each frame by the lobby and game branches. It handles debug keys, maps the mouse onto
	/// the z = 0 plane, and works out the gun touch, fire and click flags used by other code.
	/// </summary>
	public void InputUpdate() {
		if(Input.GetKey(KeyCode.Escape)) {
			// Escape sets the lobby's back button as pressed, so the lobby reacts to it like a
			// tap.
			mLobby.ButtonBack.ButtonON = true;
		}
		// F1 to F3 win the level with 100%, 60% or 30% of MapScoreCount, rounded; a map worth 250
		// gives 250, 150 or 75.
		if(Input.GetKey(KeyCode.F1)) {
			gGame.GameWin = true;
			ScoreCount = gGame.MapScoreCount;
		}
		if(Input.GetKey(KeyCode.F2)) {
			gGame.GameWin = true;
			ScoreCount = (int)Mathf.Round(gGame.MapScoreCount*0.6f);
		}
		if(Input.GetKey(KeyCode.F3)) {
			gGame.GameWin = true;
			ScoreCount = (int)Mathf.Round(gGame.MapScoreCount*0.3f);
		}
		if(Input.GetKey(KeyCode.F4)) {
			gGame.GameOver = true;
		}		
		// F10 writes a fresh profile.
		if(Input.GetKey(KeyCode.F10)) {
			mSaveLoadXml.ProfileNew();
		}		
		
		if(Input.GetKey(KeyCode.Space)) {
			// Space sets the game timer to 20 seconds.
			gGame.GameTimer = 20.0f;
		}
			
		
		#region CURSOR	
		// Both cursor slots take the same mouse position, so the 0 and 1 values always match.
		Pos2d0 = Input.mousePosition;
		Pos2d1 = Input.mousePosition;
		
		ray0 = Camera.main.ScreenPointToRay(Pos2d0);
		ray1 = Camera.main.ScreenPointToRay(Pos2d1);
	
		MapPlane.Raycast(ray0,out enter0);
		MapPlane.Raycast(ray1,out enter1);

		
		MousePoint0 =ray0.GetPoint(enter0);
		MousePoint1 =ray1.GetPoint(enter1);
		
		CursorPos0.x = MousePoint0.x;
		CursorPos0.y = MousePoint0.y;

		CursorPos1.x = MousePoint1.x;
		CursorPos1.y = MousePoint1.y;		

		if(Input.GetKey("mouse 0")){
			KeyMouse0 = true;
		}else {
			KeyMouse0 = false;
		}		
		#endregion
		// Tests the cursor against the gun corners each frame.
		if(Main.RectContains(v3GunRect,CursorPos0)){touchGun = true;} else{touchGun = false;}
	
		// A shot fires on release, not press, and only if the cursor is over the gun at that
		// moment.
		if(Input.GetKeyUp("mouse 0")&&touchGun){
			Fire = true;
		} 
		
		#region для кнопкок
		// Cleared on every call, so a click lasts one frame.
		MouseClick = false;		

		if(Input.GetKeyDown("mouse 0")) {
			MouseDown = CursorPos0;	
			MouseOn = true;	
		}
		
		if(Input.GetKeyUp("mouse 0")) {
			MouseUP = CursorPos0;	
			MouseOn = false;	
			// Down at (0,0) and up at (0.1,0.1) are about 0.14 apart, so that is a click; (0.2,0)
			// is not, because the test is strict.
			if(Vector2.Distance(MouseDown,MouseUP) < 0.2f) {
				MouseClick = true; 
			}
			
		}
		#endregion	
	}		
	#endregion	
	#region ORIENTATION	
	/// <summary>
	/// Only the two portrait orientations are followed; a landscape or flat device leaves the
	/// screen orientation as it is.
	/// </summary>
	void TurnScreen() {		

		if(Input.deviceOrientation == DeviceOrientation.Portrait) {	
			if(iPhoneSettings.screenOrientation != iPhoneScreenOrientation.Portrait){
				iPhoneSettings.screenOrientation = iPhoneScreenOrientation.Portrait;
			
		}	
		}
		
		if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown) {	
			if(iPhoneSettings.screenOrientation != iPhoneScreenOrientation.PortraitUpsideDown){
				iPhoneSettings.screenOrientation = iPhoneScreenOrientation.PortraitUpsideDown;
				
		}		
		}
	}	
	#endregion	
	#region PUBLIC STATIC METHODS		
	#region CreateTile
	/// <summary>
	/// Builds a quad in the z = 0 plane centred on the origin, with half-sizes w+s and h+s and UVs
	/// from 0 to 1. With w=1, h=0.5 and s=0.1 it spans x from -1.1 to 1.1 and y from -0.6 to 0.6.
	/// </summary>
	public static GameObject CreateTile(string Name, float w, float h, float s) {		  
		GameObject GO = new GameObject(Name);
		GO.AddComponent(typeof(MeshFilter));
		GO.AddComponent(typeof(MeshRenderer));
		Mesh meshTile = GO.GetComponent<MeshFilter>().mesh;
		
		// Vertex order is bottom-left, top-left, bottom-right, top-right; the UV and triangle
		// arrays depend on it.
		Vector3[] verticesTile = {
			new Vector3(-w-s,-h-s,0),
			new Vector3(-w-s,h+s,0),
			new Vector3(w+s,-h-s,0),
			new Vector3(w+s,h+s,0)			
		};
		
		Vector2[] uvsTile = {
			new Vector2(0,0),
			new Vector2(0,1),
			new Vector2(1,0),
			new Vector2(1,1)			
		};
		
		Vector3[] normalsTile = {
			new Vector3(0,0,-1),
			new Vector3(0,0,-1),
			new Vector3(0,0,-1),
			new Vector3(0,0,-1)			
		};
		
		// Two triangles wound clockwise as seen from -z, which matches the -z normals, so the face
		// is seen from a camera looking along +z.
		int[] trianglesTile = {
			0,1,2,
			2,1,3			
		}; 
		
		meshTile.vertices = verticesTile;
		meshTile.uv = uvsTile;
		meshTile.triangles = trianglesTile;
		meshTile.normals = normalsTile;
		
		return GO;
	}
	#endregion	
	#region CreateTileBlock
	/// <summary>
	/// Same quad as CreateTile, but its UVs map the corners of RectUV, so it shows one region of a
	/// texture.
	/// </summary>
	public static GameObject CreateTileBlock(string Name, float w, float h, float s, Rect RectUV) {		  
		GameObject GO = new GameObject(Name);
		GO.AddComponent(typeof(MeshFilter));
		GO.AddComponent(typeof(MeshRenderer));
		Mesh meshTile = GO.GetComponent<MeshFilter>().mesh;
		
		Vector3[] verticesTile = {
			new Vector3(-w-s,-h-s,0),
			new Vector3(-w-s,h+s,0),
			new Vector3(w+s,-h-s,0),
			new Vector3(w+s,h+s,0)			
		};
		
		Vector2[] uvsTile = {			
			new Vector2(RectUV.xMin,RectUV.yMin),
			new Vector2(RectUV.xMin,RectUV.yMax),
			new Vector2(RectUV.xMax,RectUV.yMin),
			new Vector2(RectUV.xMax,RectUV.yMax)			
		};
		
		Vector3[] normalsTile = {
			new Vector3(0,0,-1),
			new Vector3(0,0,-1),
			new Vector3(0,0,-1),
			new Vector3(0,0,-1)			
		};
		
		int[] trianglesTile = {
			0,1,2,
			2,1,3			
		}; 
		
		meshTile.vertices = verticesTile;
		meshTile.uv = uvsTile;
		meshTile.triangles = trianglesTile;
		meshTile.normals = normalsTile;
		
		return GO;
	}
	#endregion	
	#region SetTileTex
	/// <summary>
	/// Replaces only the UVs of an existing tile, in the same vertex order as CreateTileBlock, to
	/// switch it to another texture region.
	/// </summary>
	public static void SetTileTex(GameObject GO,Rect RectUV) {	
		Mesh meshTile = GO.GetComponent<MeshFilter>().mesh;
		
		Vector2[] uvsTile = {			
			new Vector2(RectUV.xMin,RectUV.yMin),
			new Vector2(RectUV.xMin,RectUV.yMax),
			new Vector2(RectUV.xMax,RectUV.yMin),
			new Vector2(RectUV.xMax,RectUV.yMax)			
		};
		
		meshTile.uv = uvsTile;		
	}
	#endregion
	#region Sound
	/// <summary>
	/// Pushes the mute flags and volumes to every source each frame: effects and boiler use the
	/// sound settings, the music source uses the music settings.
	/// </summary>
	public static  void SoundUpdate() {
		Source0.mute =  SoundMute;
		Source0.audio.volume = SoundVolume;
		Source1.mute = SoundMute;
		Source1.audio.volume = SoundVolume;
		Source2.mute = SoundMute;
		Source2.audio.volume = SoundVolume;
		Source3.mute = SoundMute;
		Source3.audio.volume = SoundVolume;
		Source4.mute = SoundMute;
		Source4.audio.volume = SoundVolume;
		Source5.mute = SoundMute;
		Source5.audio.volume = SoundVolume;
		Source6.mute = SoundMute;
		Source6.audio.volume = SoundVolume;
		Source7.mute = SoundMute;
		Source7.audio.volume = SoundVolume;
		Source8.mute = SoundMute;
		Source8.audio.volume = SoundVolume;
		Source9.mute = SoundMute;
		Source9.audio.volume = SoundVolume;
		Source.mute = MusicMute;
		Source.audio.volume = MusicVolume;
		
		BoilerSource.mute = SoundMute;
		BoilerSource.audio.volume = SoundVolume;
	}	
	/// <summary>
	/// Uses Source5 alone; a request made while it is still playing is dropped.
	/// </summary>
	public static void SoundWeapon(string Type) {
		if(!Source5.audio.isPlaying) {
			Clip5 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source5.audio.clip = Clip5; 
			Source5.audio.Play();
			return;
		}		
	}
	/// <summary>
	/// Stops the boiler sound when off; when on, it starts it only if it is not already playing, so
	/// repeated calls don't restart it.
	/// </summary>
	public static void BoilerSoundOn(bool on) {
		if(!on) {
			BoilerSource.audio.Stop();
		}else{
			if(!BoilerSource.audio.isPlaying){
				BoilerSource.audio.Play();
			}
		}
	}
	/// <summary>
	/// Plays on the first idle voice, checking 0 to 4 and then 6 to 9, and skipping 5. If all nine
	/// are busy the sound is dropped; each call loads the clip again by name.
	/// </summary>
	public static void Sound(string Type) {
		if(!Source0.audio.isPlaying) {
			Clip0 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source0.audio.clip = Clip0; 
			Source0.audio.Play();
			return;
		} 
		if(!Source1.audio.isPlaying) {
			Clip1 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source1.audio.clip = Clip1; 
			Source1.audio.Play();
			return;
		} 
		if(!Source2.audio.isPlaying) {
			Clip2 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source2.audio.clip = Clip2; 			
			Source2.audio.Play();
			return;
		}
		if(!Source3.audio.isPlaying) {
			Clip3 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source3.audio.clip = Clip3; 			
			Source3.audio.Play();
			return;
		}		
		if(!Source4.audio.isPlaying) {
			Clip4 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source4.audio.clip = Clip4; 			
			Source4.audio.Play();
			return;
		}				
		if(!Source6.audio.isPlaying) {
			Clip6 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source6.audio.clip = Clip6; 			
			Source6.audio.Play();
			return;
		}
		if(!Source7.audio.isPlaying) {
			Clip7 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source7.audio.clip = Clip7; 			
			Source7.audio.Play();
			return;
		}
		if(!Source8.audio.isPlaying) {
			Clip8 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source8.audio.clip = Clip8; 			
			Source8.audio.Play();
			return;
		}
		if(!Source9.audio.isPlaying) {
			Clip9 = Resources.Load("Sounds/"+Type) as AudioClip;
			Source9.audio.clip = Clip9; 			
			Source9.audio.Play();
			return;
		}				
	}
	/// <summary>
	/// When the music source is idle, MusicCurrent advances with wraparound and that track starts.
	/// With 3 tracks the order is 0, 1, 2, 0, and so on.
	/// </summary>
	public static	void Music() {
		if(!Source.audio.isPlaying) {
							
			if(MusicCurrent<(MusicCollectCount-1)) {
				MusicCurrent++;				
			}else{
				MusicCurrent = 0;				
			}
			Clip = Resources.Load("Sounds/"+MusicCollect[MusicCurrent]) as AudioClip;
			Source.audio.clip = Clip; 
			Source.audio.Play();			
		}
	}
	/// <summary>
	/// Replaces the current music; once it ends, the next Music call goes on with the cycle.
	/// </summary>
	public static void MusicGameOver() {
		Clip = Resources.Load("Sounds/GameOver") as AudioClip;
		Source.audio.clip = Clip; 
		Source.audio.Play();			
	}
	public static void MusicGameWin() {
		Clip = Resources.Load("Sounds/GameWin") as AudioClip;
		Source.audio.clip = Clip; 
		Source.audio.Play();			
	}	
	#endregion	
	/// <summary>
	/// Strict test against corner 0 as the minimum and corner 2 as the maximum, which is the layout
	/// RectToVector3 produces; points on an edge are outside.
	/// </summary>
	public static bool RectContains(Vector3[] VectorRect, Vector3 vVector) {
		bool bTouch = false;
		if(vVector.x > VectorRect[0].x && vVector.x < VectorRect[2].x && vVector.y > VectorRect[0].y && vVector.y < VectorRect[2].y) {
			bTouch = true;
		}
		return bTouch;
	}	
	
	/// <summary>
	/// Same test as RectContains, for a Vector2 point.
	/// </summary>
	public static bool RectContains2(Vector3[] VectorRect, Vector2 vVector) {
		bool bTouch = false;
		if(vVector.x > VectorRect[0].x && vVector.x < VectorRect[2].x && vVector.y > VectorRect[0].y && vVector.y < VectorRect[2].y) {
			bTouch = true;
		}
		return bTouch;
	}
	
	/// <summary>
	/// Corners around RectPos, where rRect holds half-extents, listed counterclockwise from the
	/// minimum corner with z set to 0.
	/// </summary>
	public static Vector3[] RectToVector3(Vector3 RectPos,Vector2 rRect) {
		Vector3[] aVectorRect = new Vector3[4];
		aVectorRect[0] = new Vector3(RectPos.x - rRect.x,RectPos.y - rRect.y,0);
		aVectorRect[1] = new Vector3(RectPos.x + rRect.x,RectPos.y - rRect.y,0);
		aVectorRect[2] = new Vector3(RectPos.x + rRect.x,RectPos.y + rRect.y,0);
		aVectorRect[3] = new Vector3(RectPos.x - rRect.x,RectPos.y + rRect.y,0);
		return aVectorRect;
	}	
	/// <summary>
	/// Draws the four edges as debug lines in corner order, for one frame.
	/// </summary>
	public static void DrawRect(Vector3[] VectorRect,Color color) {
		Debug.DrawLine(VectorRect[0],VectorRect[1],color);
		Debug.DrawLine(VectorRect[1],VectorRect[2],color);
		Debug.DrawLine(VectorRect[2],VectorRect[3],color);
		Debug.DrawLine(VectorRect[3],VectorRect[0],color);		
	}	
	/// <summary>
	/// Reverses the string's UTF-16 code units.
	/// </summary>
	public static string ReverseString(string s){
        char[] charArray = s.ToCharArray();
        System.Array.Reverse(charArray);
        return new string(charArray);
    }	
	#endregion
	
	/// <summary>
	/// Draws DebugText in the top-left corner every GUI pass.
	/// </summary>
	void OnGUI() {
		GUI.Label(new Rect(0,0,100,100),DebugText);
	}
	
}
