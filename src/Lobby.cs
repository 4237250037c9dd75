/*
 * Builds and runs the lobby menus. The constructor creates each menu panel, button, level icon and
 * reward icon once, parents them under LobbyMenuGO or the trophy panel, and hides most of them.
 * LobbyUpdate is meant to be called repeatedly: it reads Main.MenuLobbyStatus, shows the panel for
 * that state, polls button flags and moves the state on by writing Main.MenuLobbyStatus,
 * Main.MenuStatus and Main.CurentLivel. The level-select and trophy screens are horizontal strips
 * that follow a drag and snap to fixed page positions when the pointer is released. The nested
 * Icon and IconLevel classes each own one tile and show or hide it from an active flag and a
 * status read from Main's tables.
 */
using UnityEngine;

public class Lobby{

  /// <summary>
  /// Index into LobbyMenu of the panel that MenuHide unhides. LobbyUpdate sets it to 0 Loading, 1
  /// Play, 2 Credits, 3 SelectLevel, 4 Options or 5 TrophyMenu.
  /// </summary>
  public int LobbyCurentMenu;
  public Menu[] LobbyMenu;
  /// <summary>
  /// Length of LobbyMenu (20). Only slots 0–10 are filled, so the loops over it check each slot for
  /// null.
  /// </summary>
  public int LobbyMenuCount;
  public Button ButtonPlay;
  public Button ButtonBack;
  public Button ButtonCredits;
  public Button ButtonOptions;
  public Button ButtonTrophy;
  public Button ButtonForward;
  public Button ButtonRegame;
  public Button ButtonSelectLevel;
  public Button ButtonNextLevel;
  public Button ButtonSound;
  public Button ButtonMusic;
  public Button KeyCoper;
  public Button KeySilver;
  public Button KeyGold;
  public Button ChestCoper;
  public Button ChestSilver;
  public Button ChestGold;
  /// <summary>
  /// One icon per level, and the array index equals the level number. The icons are laid out as
  /// LevelMaxY rows by LevelMaxX columns.
  /// </summary>
  public IconLevel[] LobbyIconLevelPack;
  public int LobbyIconLevelPackCount;
  public Icon[] IconRewards;
  public int IconRewardsCount;
  public Vector3[] IconRewardsPos;
  public Icon IconCoper;
  public Icon IconSilver;
  public Icon IconGold;
  public Icon IconGlow;
  public GameObject IconLevelNumGO;
  public GameObject IconsLevelPackGO;
  /// <summary>
  /// Position the level strip is shown at. IconsLevelPackPos is the position a drag starts from,
  /// and IconsLevelPackPosStop is the page the strip snaps to on release.
  /// </summary>
  public Vector3 IconsLevelPackPosCurent;
  public Vector3 IconsLevelPackPos;
  public Vector3 IconsLevelPackPosStop;
  public int DelayPosCount;
  /// <summary>
  /// X positions of IconsLevelPackGO at which each 12-level page is in view. These are the snap
  /// targets of the level strip.
  /// </summary>
  public float[] DelayPos;
  public GameObject LobbyMenuGO;
  public Menu mFrame1;
  public Menu mFrame3;
  public Menu mFrame0;
  public Menu mFrame2;
  public Menu BackGround;
  /// <summary>
  /// Grows with Main.Timer while the play or select screen shows. It drives both the background
  /// texture scroll and the cogwheel angle.
  /// </summary>
  public float ProgressAnim;
  public GameObject LobbyCogwheelGO;
  public int LevelMaxX;
  public int LevelMaxY;
  /// <summary>
  /// The three x values the trophy panel snaps to.
  /// </summary>
  public float[] TrophyMenuPosX;
  /// <summary>
  /// Snap target chosen from TrophyMenuPosX on each call. The panel eases toward it while the
  /// pointer is up.
  /// </summary>
  public Vector3 TrophyMenuPosStop;
  public Vector3 TrophyMenuPosCurrent;
  public Icon IconPazzleComlite1;
  public Icon IconPazzleComlite2;
  public Icon IconPazzleComlite3;

  public Lobby()
  {
    LobbyMenuGO =  new GameObject("LobbyMenu");
    IconsLevelPackGO = new GameObject("IconsLevelPack");

    // The array has twenty slots, but only 0–10 are filled below. The slot index is the value
    // LobbyCurentMenu selects.
    LobbyMenu = new Menu[20];
    LobbyMenu[00] = new Menu("Loading",		Main.mMat.MatMenuLobby[1],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    LobbyMenu[01] = new Menu("Play",      	Main.mMat.MatMenuLobby[1],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    LobbyMenu[02] = new Menu("Credits",      	Main.mMat.MatMenuLobby[2],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    LobbyMenu[03] = new Menu("SelectLevel", 	Main.mMat.MatMenuLobby[3],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    LobbyMenu[04] = new Menu("Options",     	Main.mMat.MatMenuLobby[4],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    // The trophy panel is the only one sized 18 and given a second position 12 units to the left.
    // Its x is later dragged between -12 and 12.
    LobbyMenu[05] = new Menu("TrophyMenu",     	Main.mMat.MatMenuLobby[5],	new Vector2(18.0f,18f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(-12,0,0),-5,1,false);
    LobbyMenu[06] = new Menu("Trophy1",     	Main.mMat.MatMenuLobby[6],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    LobbyMenu[07] = new Menu("Trophy2",     	Main.mMat.MatMenuLobby[7],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    LobbyMenu[08] = new Menu("end",     	Main.mMat.MatMenuLobby[8],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    LobbyMenu[09] = new Menu("win",	     	Main.mMat.MatMenuLobby[9],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);
    LobbyMenu[10] = new Menu("chest",     	Main.mMat.MatMenuLobby[10],	new Vector2(8.0f,8f),Main.GameCenter + new Vector3(0,0,0),Main.GameCenter + new Vector3(0,0,0),-5,1,false);

    BackGround = new Menu("BackGround",  	Main.mMat.MatMenuLobby[11],	new Vector2(16f,16f),Main.GameCenter + new Vector3(0,0,0), Main.GameCenter + new Vector3(0,0,0),-4f,1.0f,false);

    // The four frame pieces are switched together by MenuFrameActive. Frames 1 and 3 are offset
    // ±13.27 in x, and frames 0 and 2 are offset 10.86 and -11.73 in y.
    mFrame1	= new Menu("Frame1", 		Main.mMat.MatMenuLobby[13],	new Vector2(8f,8f),Main.GameCenter + new Vector3(0,0,-1),Main.GameCenter + new Vector3(13.27f,0,-1),-8f,1.0f,false);
    mFrame3	= new Menu("Frame3", 		Main.mMat.MatMenuLobby[14],	new Vector2(8f,8f),Main.GameCenter + new Vector3(0,0,-1),Main.GameCenter + new Vector3(-13.27f,0,-1),-8f,1.0f,false);

    mFrame0	= new Menu("Frame0", 		Main.mMat.MatGui[0],	new Vector2(5.8f,5.8f),Main.GameCenter + new Vector3(0,0,-1),Main.GameCenter + new Vector3(0,10.86f,-1),-5f,1.0f,false);
    mFrame2= new Menu("Frame2", 		Main.mMat.MatGui[02],	new Vector2(5.8f,5.8f),Main.GameCenter + new Vector3(0,0,-1),Main.GameCenter + new Vector3(0,-11.73f,-1),-5f,1.0f,false);

    LobbyMenu[00].MenuGO.active = false;
    // Only the Play panel starts visible.
    LobbyMenu[01].MenuGO.active = true;
    LobbyMenu[02].MenuGO.active = false;
    LobbyMenu[03].MenuGO.active = false;
    LobbyMenu[04].MenuGO.active = false;
    LobbyMenu[05].MenuGO.active = false;
    LobbyMenu[06].MenuGO.active = false;
    LobbyMenu[07].MenuGO.active = false;
    LobbyMenu[08].MenuGO.active = false;
    LobbyMenu[09].MenuGO.active = false;
    LobbyMenu[10].MenuGO.active = false;

    LobbyMenuCount = 20;

    // Several buttons share a position. Forward, Trophy, NextLevel and SelectLevel sit at (-3,7),
    // and Back, Options and Regame sit at (3,7). MenuButtonSet below attaches them to the panels
    // they belong to.
    ButtonForward = new Button("MenuLobbyForward",    Main.GameCenter +  new Vector3(-3.0f,7.0f,0.0f), new Vector2(1.5f,1.5f),-5.5f);
    ButtonBack = new Button("MenuLobbyBack",      Main.GameCenter +  new Vector3(3.0f,7.0f,0.0f), new Vector2(1.5f,1.5f),-5.5f);
    ButtonCredits = new Button("MenuLobbyCredits",    Main.GameCenter +  new Vector3(3.0f,-7.4f,0.0f), new Vector2(1.2f,1.2f),-5.5f);
    ButtonPlay = new Button("MenuLobbyPlay",      Main.GameCenter +  new Vector3(0f,7.0f,0.0f), new Vector2(2.5f,2.5f),-5.5f);
    ButtonOptions= new Button("MenuLobbyOptions",   Main.GameCenter +  new Vector3(3.0f,7.0f,0.0f), new Vector2(1.5f,1.5f),-5.5f);
    ButtonTrophy = new Button("MenuLobbyTrophy",    Main.GameCenter +  new Vector3(-3f,7.0f,0.0f), new Vector2(1.7f,1.7f),-5.5f);

    // Music and Sound are the two slider knobs of the Options panel. Only their x changes: it is
    // set from the stored volume here and from the cursor in LobbyUpdate.
    ButtonMusic = new Button("Scroll", Main.GameCenter +  new Vector3(-1.90f,-0,0.0f), new Vector2(2f,2f),-5.5f);
    ButtonSound = new Button("Scroll", Main.GameCenter +  new Vector3(-1.90f,3.9f,0.0f), new Vector2(2f,2f),-5.5f);

    ButtonNextLevel = new Button("MenuLobbyForward",Main.GameCenter +  new Vector3(-3.0f,7.0f,0.0f), new Vector2(1.5f,1.5f),-5.5f);
    ButtonRegame= new Button("Regame",Main.GameCenter +  new Vector3(3.0f,7.0f,0.0f), new Vector2(1.5f,1.5f),-5.5f);
    ButtonSelectLevel = new Button("LevelMenu",Main.GameCenter +  new Vector3(-3.0f,7.0f,0.0f), new Vector2(1.5f,1.5f),-5.5f);



    ChestCoper = new Button("ChestCoper",    Main.GameCenter +  new Vector3(-3.31f,-2.06f,0.0f), new Vector2(4.6f,4.6f),-5.5f);
    ChestSilver = new Button("ChestSilver",    Main.GameCenter +  new Vector3(2.93f,-2.06f,0.0f), new Vector2(4.6f,4.6f),-5.5f);
    ChestGold = new Button("ChestGold",    Main.GameCenter +  new Vector3(-0.28f,-4.92f,0.0f), new Vector2(4.6f,4.6f),-5.5f);

    IconCoper = new Icon("IconCoper",     Main.GameCenter +  new Vector3(0f,0f,0f), new Vector2(1f,1f),-5.6f);
    IconSilver = new Icon("IconSilver",   Main.GameCenter +  new Vector3(0f,0f,0f), new Vector2(1f,1f),-5.6f);
    IconGold = new Icon("IconGold",       Main.GameCenter +  new Vector3(0f,0f,0f), new Vector2(1f,1f),-5.6f);

    IconGlow = new Icon("IconGlow",       Main.GameCenter +  new Vector3(0f,0f,0f), new Vector2(5f,5f),-5.1f);

    // Icon shows its tile only when IconStatus is above 0, and IconStatus defaults to 0. These
    // four therefore get status 1 so they can be shown.
    IconCoper.IconStatus = 1;
    IconSilver.IconStatus = 1;
    IconGold.IconStatus = 1;
    IconGlow.IconStatus = 1;



    KeyCoper = new Button("KeyCoper",    Main.GameCenter +  new Vector3(-2.56f,3.31f,0.0f), new Vector2(2.3f,2.3f),-5.5f);
    KeySilver = new Button("KeySilver",  Main.GameCenter +  new Vector3(2.25f,3.31f,0.0f), new Vector2(2.3f,2.3f),-5.5f);
    KeyGold = new Button("KeyGold",      Main.GameCenter +  new Vector3(0.01f,3.3f,0.0f), new Vector2(2.3f,2.3f),-5.5f);

    // The key buttons start hidden, and MenuCloseAll hides them again.
    KeyCoper.ButtonGO.active = false;
    KeySilver.ButtonGO.active = false;
    KeyGold.ButtonGO.active = false;

    LobbyMenu[0].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[1].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[2].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[3].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[4].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[5].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[6].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[7].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[8].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[9].MenuGO.transform.parent = LobbyMenuGO.transform;
    LobbyMenu[10].MenuGO.transform.parent = LobbyMenuGO.transform;

    BackGround.MenuGO.transform.parent = LobbyMenuGO.transform;

    ButtonForward.ButtonGO.transform.parent = LobbyMenuGO.transform;
    ButtonBack.ButtonGO.transform.parent = LobbyMenuGO.transform;
    ButtonCredits.ButtonGO.transform.parent = LobbyMenuGO.transform;
    ButtonPlay.ButtonGO.transform.parent = LobbyMenuGO.transform;
    ButtonOptions.ButtonGO.transform.parent = LobbyMenuGO.transform;
    ButtonTrophy.ButtonGO.transform.parent = LobbyMenuGO.transform;
    ButtonNextLevel.ButtonGO.transform.parent = LobbyMenuGO.transform;
    IconsLevelPackGO.transform.parent = LobbyMenuGO.transform;

    KeyCoper.ButtonGO.transform.parent = LobbyMenuGO.transform;
    KeySilver.ButtonGO.transform.parent = LobbyMenuGO.transform;
    KeyGold.ButtonGO.transform.parent = LobbyMenuGO.transform;

    ChestCoper.ButtonGO.transform.parent = LobbyMenuGO.transform;
    ChestSilver.ButtonGO.transform.parent = LobbyMenuGO.transform;
    ChestGold.ButtonGO.transform.parent = LobbyMenuGO.transform;

    IconCoper.IconGO.transform.parent = LobbyMenuGO.transform;
    IconSilver.IconGO.transform.parent = LobbyMenuGO.transform;
    IconGold.IconGO.transform.parent = LobbyMenuGO.transform;
    IconGlow.IconGO.transform.parent = LobbyMenuGO.transform;

    // The second argument is the button's slot within that panel. One button object can be
    // attached to several panels, as Back and Trophy are.
    LobbyMenu[1].MenuButtonSet(ButtonCredits,0);
    LobbyMenu[1].MenuButtonSet(ButtonPlay,1);
    LobbyMenu[1].MenuButtonSet(ButtonTrophy,2);
    LobbyMenu[1].MenuButtonSet(ButtonOptions,3);

    LobbyMenu[3].MenuButtonSet(ButtonBack,0);
    LobbyMenu[3].MenuButtonSet(ButtonTrophy,1);

    LobbyMenu[4].MenuButtonSet(ButtonBack,0);
    LobbyMenu[4].MenuButtonSet(ButtonMusic,1);
    LobbyMenu[4].MenuButtonSet(ButtonSound,2);

    LobbyMenu[5].MenuButtonSet(ButtonBack,0);

    LobbyMenu[6].MenuButtonSet(ButtonBack,0);
    LobbyMenu[6].MenuButtonSet(ButtonForward,1);

    LobbyMenu[7].MenuButtonSet(ButtonBack,0);

    LobbyMenu[8].MenuButtonSet(ButtonRegame,0);
    LobbyMenu[8].MenuButtonSet(ButtonSelectLevel,1);
    LobbyMenu[9].MenuButtonSet(ButtonRegame,0);
    LobbyMenu[9].MenuButtonSet(ButtonNextLevel,1);

    // The chests start switched off, and ButtonUpdate applies the flag to each tile.
    ChestCoper.ButtonActive = false;
    ChestSilver.ButtonActive = false;
    ChestGold.ButtonActive = false;

    ChestCoper.ButtonUpdate();
    ChestSilver.ButtonUpdate();
    ChestGold.ButtonUpdate();

    LobbyIconLevelPackCount = 120;
    LobbyIconLevelPack = new IconLevel[LobbyIconLevelPackCount];

    // 120 levels in 3 rows give LevelMaxX = 40 columns.
    LevelMaxY = 3;
    LevelMaxX = LobbyIconLevelPackCount / LevelMaxY;

    // Level is the running icon index (column*3 + row). PageColumn counts columns within a page,
    // and Delay is the extra x gap added once per page.
    int Level = 0;int OpenLevels = 0;int PageColumn = 0;float Delay = 0;
    DelayPosCount = 10;
    // DelayPos holds one entry per page: 40 columns at 4 per page gives 10 pages.
    DelayPos = new float[DelayPosCount];
    DelayPosCount = 0;

    for(int i = 0;i < LevelMaxX;i++)
    {
      // Every 4 columns a new page starts, and everything from there on shifts 1 unit further
      // left. A page therefore spans 4*2.3 + 1 = 10.2 units.
      if(PageColumn >= 4)
      {
        PageColumn = 0;
        Delay += -1;
      }

      for(int j = 0;j < LevelMaxY;j++)
      {
        // Columns run leftwards from x 3.5 and rows run upwards from y -3.2, 2.3 apart, all plus
        // GameCenter. Example: level 13 is column 4, row 1, the first column of page 2 (Delay -1),
        // so x = 3.5 - 9.2 - 1 = -6.7 and y = -3.2 + 2.3 = -0.9. The status from Main.StatusMap
        // also picks the icon texture, so it must be 0–4.
        LobbyIconLevelPack[Level] = new IconLevel(Level, Main.StatusMap[Level], ""+Level, Main.GameCenter+new Vector3(3.5f,-3.2f,0)  + new Vector3((i*-2.3f)+Delay,(j*2.3f),0), new Vector2(1f,1f),-5.5f);
        // OpenLevels counts the levels whose status is above zero. It becomes Main.CurentLivel, at
        // most the last icon, which later picks the level the grid scrolls to when the select
        // screen opens.
        if(Main.StatusMap[Level] > 0)
        {
          OpenLevels++;
        }
        // Icons start inactive. Parenting them to IconsLevelPackGO lets the whole grid scroll by
        // moving that one object.
        LobbyIconLevelPack[Level].IconLevelActive = false;
        LobbyIconLevelPack[Level].IconLevelGO.transform.parent = IconsLevelPackGO.transform;
        Level++;
      }
      PageColumn++;
    }

    // Strip x offsets that bring each page into view, about 10.2 apart to match the page width
    // built in the loop. The strip moves toward positive x because the pages extend to the left.
    DelayPos[0] = 0;
    DelayPos[1] = +10.1f;
    DelayPos[2] = +20.35f;
    DelayPos[3] = +30.50f;
    DelayPos[4] = +40.66f;
    DelayPos[5] = +50.91f;
    DelayPos[6] = +61.11f;
    DelayPos[7] = +71.44f;
    DelayPos[8] = +81.61f;
    DelayPos[9] = +91.86f;

    DelayPosCount = 10;
    // Hides every level icon, with its label and star, until the select screen opens.
    IconLevelActive(false);
    Main.CurentLivel = Mathf.Min(OpenLevels, LobbyIconLevelPackCount - 1);

    // There are 41 trophy rewards. Each gets a fixed offset from the trophy panel's position as it
    // is at this point, and the positions are computed only here.
    IconRewardsCount = 41;
    IconRewards = new Icon[IconRewardsCount];
    IconRewardsPos = new Vector3[IconRewardsCount];

    float IconLenght0 = 12f;

    // Rewards 0–11 all share the offset (+12,-2). Rewards 12–23 circle the panel centre, and
    // rewards 24–40 sit around x -8 to -16. The three groups thus fill the three pages reached by
    // the snap positions in TrophyMenuPosX.
    IconRewardsPos[0] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0f) ;
    IconRewardsPos[1] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[2] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[3] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[4] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[5] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[6] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[7] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[8] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[9] = LobbyMenu[5].MenuPosCurent +  new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[10] = LobbyMenu[5].MenuPosCurent + new Vector3(IconLenght0,-2f,0.0f) ;
    IconRewardsPos[11] = LobbyMenu[5].MenuPosCurent + new Vector3(IconLenght0,-2f,0.0f) ;

    IconRewardsPos[12] = LobbyMenu[5].MenuPosCurent - new Vector3(+0.13f,4.41f,0.0f) ;
    IconRewardsPos[13] = LobbyMenu[5].MenuPosCurent - new Vector3(+1.73f,4.27f,0.0f) ;
    IconRewardsPos[14] = LobbyMenu[5].MenuPosCurent - new Vector3(+3.11f,3.55f,0.0f) ;
    IconRewardsPos[15] = LobbyMenu[5].MenuPosCurent - new Vector3(+3.5f,0.77f,0.0f) ;
    IconRewardsPos[16] = LobbyMenu[5].MenuPosCurent - new Vector3(+2.81f,-1.87f,0.0f) ;
    IconRewardsPos[17] = LobbyMenu[5].MenuPosCurent - new Vector3(+0.07f,-2.76f,0.0f) ;
    IconRewardsPos[18] = LobbyMenu[5].MenuPosCurent - new Vector3(-1.30f,-2.47f,0.0f) ;
    IconRewardsPos[19] = LobbyMenu[5].MenuPosCurent - new Vector3(-2.78f,-2.01f,0.0f) ;
    IconRewardsPos[20] = LobbyMenu[5].MenuPosCurent - new Vector3(+1.44f,-2.42f,0.0f) ;
    IconRewardsPos[21] = LobbyMenu[5].MenuPosCurent - new Vector3(-3.24f,0.77f,0.0f) ;
    IconRewardsPos[22] = LobbyMenu[5].MenuPosCurent - new Vector3(-2.80f,+3.37f,0.0f) ;
    IconRewardsPos[23] = LobbyMenu[5].MenuPosCurent - new Vector3(-1.53f,+4.28f,0.0f) ;

    IconRewardsPos[24] = LobbyMenu[5].MenuPosCurent - new Vector3(IconLenght0,5.05f,0.0f) ;
    IconRewardsPos[25] = LobbyMenu[5].MenuPosCurent - new Vector3(9.79f,4.61f,0.0f) ;
    IconRewardsPos[26] = LobbyMenu[5].MenuPosCurent - new Vector3(8.82f,4.82f,0.0f) ;
    IconRewardsPos[27] = LobbyMenu[5].MenuPosCurent - new Vector3(14.08f,4.62f,0.0f);
    IconRewardsPos[28] = LobbyMenu[5].MenuPosCurent - new Vector3(15.09f,4.71f,0.0f);
    IconRewardsPos[29] = LobbyMenu[5].MenuPosCurent - new Vector3(8.06f,3.51f,0.0f);
    IconRewardsPos[30] = LobbyMenu[5].MenuPosCurent - new Vector3(8.96f,2.74f,0.0f);
    IconRewardsPos[31] = LobbyMenu[5].MenuPosCurent - new Vector3(9.66f,1.34f,0.0f) ;
    IconRewardsPos[32] = LobbyMenu[5].MenuPosCurent - new Vector3(9.20f,0f,0.0f);
    IconRewardsPos[33] = LobbyMenu[5].MenuPosCurent - new Vector3(10.19f,-1.08f,0.0f);
    IconRewardsPos[34] = LobbyMenu[5].MenuPosCurent - new Vector3(8.73f,-2.55f,0.0f);
    IconRewardsPos[35] = LobbyMenu[5].MenuPosCurent - new Vector3(15.96f,3.51f,0.0f);
    IconRewardsPos[36] = LobbyMenu[5].MenuPosCurent - new Vector3(15.01f,2.67f,0.0f);
    IconRewardsPos[37] = LobbyMenu[5].MenuPosCurent - new Vector3(14.28f,1.29f,0.0f);
    IconRewardsPos[38] = LobbyMenu[5].MenuPosCurent - new Vector3(14.74f,-0.07f,0.0f);
    IconRewardsPos[39] = LobbyMenu[5].MenuPosCurent - new Vector3(13.81f,-1.06f,0.0f);
    IconRewardsPos[40] = LobbyMenu[5].MenuPosCurent - new Vector3(15.31f,-2.46f,0.0f);

    Vector2 Size = new Vector2(0,0);
    //rewards
    for(int i = 0;i < IconRewardsCount;i++)
    {
      // Indices 11 and 23 match none of the branches and keep the previous size. So rewards 0–11
      // get 2.3, rewards 12–23 get 1.2 and rewards 24–40 get 0.8.
      if(i < 11)
      {
        Size = new Vector2(2.3f,2.3f);
      }

      if(i > 11 && i < 23)
      {
        Size = new Vector2(1.2f,1.2f);
      }

      if(i > 23)
      {
        Size = new Vector2(0.8f,0.8f);
      }

      // Each reward is built from the Pazzle_0 resource, then its texture is replaced with that
      // reward's own material texture. Its status stays 0 until MenuTrophyActive copies it from
      // Main.StatusRewards, so IconUpdate hides it here.
      IconRewards[i] = new Icon("Pazzle_0",
      IconRewardsPos[i],Size,-6.0f);

      IconRewards[i].IconTex = Main.mMat.MatRewards[i].mainTexture;
      IconRewards[i].IconGO.name = "Rewards_"+i;
      IconRewards[i].IconGO.transform.parent = LobbyMenu[5].MenuGO.transform;
      IconRewards[i].IconUpdate();
    }

    // One glow per trophy page, at +12, 0 and -12 from the panel. Each is shown while the matching
    // Main.PazzleComlite flag is set.
    IconPazzleComlite1 = new Icon("IconGlow",
    LobbyMenu[5].MenuPosCurent - new Vector3(-IconLenght0,2f,0), new Vector2(5f,5f),-7f);
    IconPazzleComlite2 = new Icon("IconGlow",
    LobbyMenu[5].MenuPosCurent - new Vector3(0,1.0f,0), new Vector2(5f,5f),-7f);
    IconPazzleComlite3 = new Icon("IconGlow",
    LobbyMenu[5].MenuPosCurent - new Vector3(IconLenght0,1.0f,0), new Vector2(5f,5f),-7f);

    IconPazzleComlite1.IconStatus = 1;
    IconPazzleComlite2.IconStatus = 1;
    IconPazzleComlite3.IconStatus = 1;

    IconPazzleComlite1.IconUpdate();
    IconPazzleComlite2.IconUpdate();
    IconPazzleComlite3.IconUpdate();

    IconPazzleComlite1.IconGO.transform.parent = LobbyMenu[5].MenuGO.transform;
    IconPazzleComlite2.IconGO.transform.parent = LobbyMenu[5].MenuGO.transform;
    IconPazzleComlite3.IconGO.transform.parent = LobbyMenu[5].MenuGO.transform;

    //cogwheel
    LobbyCogwheelGO = Main.CreateTile("LobbyCogwheel",0.6f,0.6f,0);
    LobbyCogwheelGO.renderer.material = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
    LobbyCogwheelGO.renderer.material.mainTexture = (Texture) Resources.Load("Gun/GunCogwheel");
    LobbyCogwheelGO.transform.position = Main.GameCenter + new Vector3(1.41f,-5.34f,4.1f);
    LobbyCogwheelGO.transform.parent = LobbyMenuGO.transform;


    // Places each slider knob from the stored volume with x = 1.5 - 3v, the inverse of the volume
    // formula below. A negative stored volume puts the knob at 1.47. Example: v = 0.5 gives x = 0,
    // and v = 1 gives x = -1.5.
    if(Main.SoundVolume >= 0)
    {
      ButtonSound.ButtonPosCurent.x = 1.5f-(Main.SoundVolume * 3.0f);
    }else{
      ButtonSound.ButtonPosCurent.x = 1.47f;
    }

    if(Main.MusicVolume >= 0)
    {
      ButtonMusic.ButtonPosCurent.x = 1.5f-(Main.MusicVolume * 3.0f);
    }else{
      ButtonMusic.ButtonPosCurent.x = 1.47f;
    }

    // Re-derives the volume from the knob with v = 0.5 - 0.333x. So x = 0 gives 0.5, x = -1.5
    // gives 0.9995, and a negative stored volume comes back as 0.0105 through x = 1.47.
    Main.SoundVolume = (1.5f - (ButtonSound.ButtonPosCurent.x * 0.333f)) - 1f;
    Main.MusicVolume = (1.5f - (ButtonMusic.ButtonPosCurent.x * 0.333f)) - 1f;

    TrophyMenuPosX = new float[3];
    TrophyMenuPosX[0] = 12;
    TrophyMenuPosX[1] = 0;
    TrophyMenuPosX[2] = -12;
  }

  public void MenuHide()
  {
    // Hides every filled panel, then unhides the one at LobbyCurentMenu, so that panel is the one
    // left unhidden.
    for(int i = 0;i < LobbyMenuCount;i++)
    {
      if(LobbyMenu[i] != null)
      { LobbyMenu[i].MenuOnHide(); }
    }

    LobbyMenu[LobbyCurentMenu].MenuUnHide();
  }

  public void LobbyUpdate()
  {
    // Panels are hidden before the switch sets LobbyCurentMenu. The panel unhidden here is
    // therefore the one chosen by the previous call, and a new status shows from the next call on.
    MenuHide();

    // Each case handles one lobby screen and ends it by writing a new status. Several cases also
    // call MenuCloseAll so the outgoing screen's objects are hidden.
    switch(Main.MenuLobbyStatus)
    {
      case "Loading":
        // This case only selects panel 0; nothing in it moves the state on.
        LobbyCurentMenu = 0;
        break;
      case "MenuPlay":
        MenuFrameActive(true);

        LobbyCogwheelGO.active = true;
        // The cogwheel angle is ProgressAnim*10000 degrees, so each 0.01 of ProgressAnim turns it
        // 100 degrees.
        LobbyCogwheelGO.transform.rotation = Quaternion.AngleAxis(ProgressAnim*10000,-Vector3.forward);
        LobbyCurentMenu = 1;
        BackGround.MenuGO.active = true;
        // ProgressAnim grows by Main.Timer/100 per call. It is used as the horizontal texture
        // offset, which scrolls the background.
        ProgressAnim += Main.Timer * 0.01f;
        BackGround.MenuGO.renderer.material.SetTextureOffset("_MainTex",new Vector2(ProgressAnim,0));

        // Each button flag is cleared when it is read, so a press is handled once. If two flags
        // are set in the same call, the later check's status wins.
        if(ButtonCredits.ButtonON == true)
        {
          ButtonCredits.ButtonON = false;
          Main.MenuLobbyStatus = "MenuCredits";
          MenuCloseAll();
        }

        if(ButtonOptions.ButtonON == true)
        {
          ButtonOptions.ButtonON = false;
          Main.MenuLobbyStatus = "MenuOptions";
          MenuCloseAll();
        }

        if(ButtonPlay.ButtonON == true)
        {
          ButtonPlay.ButtonON = false;
          Main.MenuLobbyStatus = "MenuSelectLevel";
          MenuCloseAll();
          // Moves the strip so the current level's icon lands at world x 0, since the strip starts
          // at the origin. It jumps there without easing by setting the current and drag-start
          // positions too. The snap target is not set here; the snap loop picks the nearest page
          // on the next call.
          IconsLevelPackPos.x = -LobbyIconLevelPack[Main.CurentLivel].IconLevelPos.x;
          IconsLevelPackPosCurent = IconsLevelPackPos;
          IconsLevelPackGO.transform.position = IconsLevelPackPosCurent;
        }

        if(ButtonTrophy.ButtonON == true)
        {
          ButtonTrophy.ButtonON = false;
          Main.MenuLobbyStatus = "MenuTrophy";
          MenuCloseAll();
        }
        break;
      case "MenuCredits":
        MenuFrameActive(false);

        LobbyCurentMenu = 2;

        // Any click leaves the credits, not only the Back button. ButtonBack's flag is also
        // cleared.
        if(Main.MouseClick == true)
        {
          ButtonBack.ButtonON = false;
          Main.MenuLobbyStatus = "MenuPlay";
        }
        break;
      case "MenuSelectLevel":
        MenuFrameActive(true);

        LobbyCurentMenu = 3;
        BackGround.MenuGO.active = true;
        ProgressAnim += Main.Timer * 0.01f;
        BackGround.MenuGO.renderer.material.SetTextureOffset("_MainTex",new Vector2(ProgressAnim,0));

        // Re-enables and updates every level icon on each call. The loop further down updates the
        // open ones again to pick up clicks.
        IconLevelActive(true);


        // Picks the page to snap to: the last DelayPos within 5 units of the strip. Pages are
        // about 10.2 apart, so near a midpoint none may match and the previous target stays.
        // Example: x = 5.05 is 5.05 from both 0 and 10.1.
        for(int i = 0;i < DelayPosCount;i++)
        {
          float pos = Mathf.Abs(IconsLevelPackPosCurent.x - DelayPos[i]);

          if(pos < 5f)
          {
            IconsLevelPackPosStop = IconsLevelPackPosCurent;
            IconsLevelPackPosStop.x = DelayPos[i];
          }
        }


        if(Main.MouseOn)
        {
          // While the pointer is held, the strip follows it at twice the pointer's movement,
          // measured from the drag-start position. The x is kept at 0 or above, so the first page
          // is the left limit.
          IconsLevelPackPosCurent.x = (IconsLevelPackPos.x - (Main.MouseDown.x - Main.MousePoint0.x)*2f);

          if(0 > IconsLevelPackPosCurent.x)
          {
            IconsLevelPackPosCurent.x = 0;
          }

          IconsLevelPackGO.transform.position = IconsLevelPackPosCurent;
        }else{
          // On release the strip eases toward the snap target by a fraction Main.Timer*5 per call.
          // The drag start becomes the target, so the next drag begins from that page.
          IconsLevelPackPosCurent = Vector3.Lerp(IconsLevelPackPosCurent,IconsLevelPackPosStop,Main.Timer * 5.0f);
          IconsLevelPackPos = IconsLevelPackPosStop;
          IconsLevelPackGO.transform.position = IconsLevelPackPosCurent;
        }

        // Only open levels (status above 0) are updated here, so only they can report a click. A
        // chosen level sets Main.MenuStatus to NewGame, and the next call runs MenuCloseAll.
        for(int i = 0;i < LobbyIconLevelPackCount;i++)
        {
          LobbyIconLevelPack[i].IconLevelActive = true;
          if(LobbyIconLevelPack[i].IconLevelStatus > 0)
          {
            LobbyIconLevelPack[i].IconLevelUpdate();

            if(LobbyIconLevelPack[i].IconLevelON == true)
            {
              LobbyIconLevelPack[i].IconLevelON = false;
              Main.CurentLivel = LobbyIconLevelPack[i].IconLevelIndx;
              Main.MenuStatus = "NewGame";
              Main.MenuLobbyStatus = "MenuCloseAll";
            }
          }
        }

        if(ButtonTrophy.ButtonON == true)
        {
          ButtonTrophy.ButtonON = false;
          Main.MenuLobbyStatus = "MenuTrophy";
          MenuCloseAll();
        }

        // Back returns to the play screen without MenuCloseAll, hiding only the level icons.
        if(ButtonBack.ButtonON == true)
        {
          ButtonBack.ButtonON = false;
          Main.MenuLobbyStatus = "MenuPlay";
          IconLevelActive(false);
        }
        break;
      case "MenuOptions":
        MenuFrameActive(true);

        LobbyCurentMenu = 4;

        if(ButtonBack.ButtonON == true)
        {
          ButtonBack.ButtonON = false;
          Main.MenuLobbyStatus = "MenuPlay";
        }

        // Dragging the sound knob: the cursor x is used only inside (-1.5, 1.5) and mapped with v
        // = 0.5 - 0.333x. So x near 1.5 gives about 0 and x near -1.5 gives about 1. Sound mutes
        // at v ≤ 0.1, which is x ≥ about 1.2.
        if(ButtonSound.ButtonToch == true)
        {

          if(1.5f > Main.CursorPos0.x && Main.CursorPos0.x > -1.5f)
          {
            ButtonSound.ButtonPosCurent.x = Main.CursorPos0.x;
            Main.SoundVolume = (1.5f - (ButtonSound.ButtonPosCurent.x * 0.333f)) - 1f;

            if(Main.SoundVolume <= 0.1f)
            {
              Main.SoundMute = true;
            }else{
              Main.SoundMute = false;
            }
          }
        }

        // The music knob accepts a wider range, (-1.68, 1.68). With the same formula its volume
        // spans about -0.06 to 1.06, and it mutes from v ≤ 0.1 as sound does.
        if(ButtonMusic.ButtonToch == true)
        {
          if(1.68f > Main.CursorPos0.x && Main.CursorPos0.x > -1.68f)
          {
            ButtonMusic.ButtonPosCurent.x = Main.CursorPos0.x;
            Main.MusicVolume = (1.5f - (ButtonMusic.ButtonPosCurent.x * 0.333f)) - 1f;

            if(Main.MusicVolume <= 0.1f)
            {
              Main.MusicMute = true;
            }else{
              Main.MusicMute = false;
            }
          }
        }
        break;
      case "MenuTrophy":
        MenuFrameActive(true);

        LobbyCurentMenu = 5;

        // Refreshes every reward icon on each call, so changes to Main.StatusRewards show at once.
        MenuTrophyActive(true);


        // Chooses the snap target. The test has no absolute value and later entries win. The
        // result is 12 for 6 ≤ x < 18, 0 for -6 ≤ x < 6 and -12 for x < -6. Example: x = 5 passes
        // for 12 and for 0 but not for -12 (17), giving 0.
        for(int i = 0;i < TrophyMenuPosX.Length;i++)
        {
          if(LobbyMenu[5].MenuPosCurent.x - TrophyMenuPosX[i] < 6f)
          {
            TrophyMenuPosStop = LobbyMenu[5].MenuPosCurent;
            TrophyMenuPosStop.x = TrophyMenuPosX[i];
          }
        }


        if(Main.MouseOn)
        {
          // The drag works as on the level strip, clamped to the outer snap positions -12 and 12.
          LobbyMenu[5].MenuPosCurent.x = (LobbyMenu[5].MenuPos.x - (Main.MouseDown.x - Main.MousePoint0.x)*2f);

          if(-12 > LobbyMenu[5].MenuPosCurent.x)
          {
            LobbyMenu[5].MenuPosCurent.x = -12;
          }

          if(12 < LobbyMenu[5].MenuPosCurent.x)
          {
            LobbyMenu[5].MenuPosCurent.x = 12;
          }

          LobbyMenu[5].MenuGO.transform.position = LobbyMenu[5].MenuPosCurent;
        }else{
          // Eases as the level strip does. MenuPos becomes the target, so the next drag starts
          // from the settled page.
          LobbyMenu[5].MenuPosCurent = Vector3.Lerp(LobbyMenu[5].MenuPosCurent,TrophyMenuPosStop,Main.Timer * 5.0f);
          LobbyMenu[5].MenuPos = TrophyMenuPosStop;
          LobbyMenu[5].MenuGO.transform.position = LobbyMenu[5].MenuPosCurent;
        }



        // Each page's completion glow follows its Main.PazzleComlite flag. IconActiveUpdate also
        // needs a status above 0, which the constructor set to 1.
        IconPazzleComlite1.IconActive = Main.PazzleComlite1;
        IconPazzleComlite1.IconActiveUpdate();
        IconPazzleComlite2.IconActive = Main.PazzleComlite2;
        IconPazzleComlite2.IconActiveUpdate();
        IconPazzleComlite3.IconActive = Main.PazzleComlite3;
        IconPazzleComlite3.IconActiveUpdate();

        // Back hides the rewards itself, because MenuCloseAll does not touch them.
        if(ButtonBack.ButtonON == true)
        {
          ButtonBack.ButtonON = false;
          MenuTrophyActive(false);
          Main.MenuLobbyStatus = "MenuPlay";
          MenuCloseAll();
        }
        break;
      case "MenuCloseAll":

        // Runs on every call while this status holds, keeping the lobby objects hidden.
        MenuCloseAll();
        break;
    }
  }

  //Menu Level
  public void IconLevelActive(bool Active)
  {
    // Sets the flag on all icons and applies it at once. With the flag on, IconLevelUpdate also
    // runs the hover and click checks.
    for(int i = 0;i < LobbyIconLevelPackCount;i++)
    {
      LobbyIconLevelPack[i].IconLevelActive = Active;
      LobbyIconLevelPack[i].IconLevelUpdate();
    }
  }



  //Menu Trofi
  public void MenuTrophyActive(bool Active)
  {
    // Each reward's status is re-read from Main.StatusRewards. A reward therefore shows only when
    // Active is true and its entry is above 0.
    for(int i = 0;i < IconRewardsCount;i++)
    {
      IconRewards[i].IconActive = Active;
      IconRewards[i].IconStatus = Main.StatusRewards[i];
      IconRewards[i].IconActiveUpdate();
    }

  }

  //Menu All
  public void MenuCloseAll()
  {
    // Hides the panels, level icons, keys, background, cogwheel, both sliders, the frame and the
    // completion glows. Unlike MenuHide, it unhides no panel.
    for(int i = 0;i < LobbyMenuCount;i++)
    {
      if(LobbyMenu[i] != null)
      { LobbyMenu[i].MenuOnHide(); }
    }

    IconLevelActive(false);

    // The keys are reached through Main.mLobby here rather than through this instance's fields.
    Main.mLobby.KeyCoper.ButtonGO.active = false;
    Main.mLobby.KeySilver.ButtonGO.active = false;
    Main.mLobby.KeyGold.ButtonGO.active = false;

    BackGround.MenuGO.active = false;
    LobbyCogwheelGO.active = false;

    ButtonSound.ButtonActive = false;
    ButtonMusic.ButtonActive = false;
    ButtonSound.ButtonUpdate();
    ButtonMusic.ButtonUpdate();

    MenuFrameActive(false);

    IconPazzleComlite1.IconActive = false;
    IconPazzleComlite1.IconActiveUpdate();

    IconPazzleComlite2.IconActive = false;
    IconPazzleComlite2.IconActiveUpdate();

    IconPazzleComlite3.IconActive = false;
    IconPazzleComlite3.IconActiveUpdate();
  }

  public void MenuFrameActive(bool Active)
  {
    // The four frame pieces are always shown or hidden together.
    mFrame0.MenuGO.active = Active;
    mFrame1.MenuGO.active = Active;
    mFrame2.MenuGO.active = Active;
    mFrame3.MenuGO.active = Active;
  }


  /// <summary>
  /// A single tile textured from Resources Icon/&lt;name&gt;. It is shown only while IconActive is
  /// true and IconStatus is above 0. IconStatus starts at 0, so a new icon stays hidden until it is
  /// given a status.
  /// </summary>
  public class Icon
  {
    public string IconName;
    public GameObject IconGO;
    public bool IconActive;
    public int IconStatus;
    public Vector3 IconPos;
    public float IconLayer;
    public Vector2 IconRect;
    public Material IconMat;
    public Texture IconTex;

    public Icon(string IconName,Vector3 IconPos,Vector2 IconRect,float IconLayer)
    {
      this.IconName = IconName;
      this.IconPos = IconPos;
      this.IconRect = IconRect;
      this.IconLayer = IconLayer;
      this.IconStatus = 0;

      // Creates the tile and an unlit alpha material holding the named texture. IconTex can be
      // swapped later and is reapplied on every update.
      IconGO = Main.CreateTile("Icon_" + IconName,IconRect.x,IconRect.y,0);
      IconMat = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
      IconMat.mainTextureScale = new Vector2(1,1);

      IconTex = (Texture) Resources.Load("Icon/" + IconName);
      IconMat.mainTexture =  IconTex;
      IconActive = false;

      IconGO.renderer.material = IconMat;
      IconGO.transform.rotation = Quaternion.AngleAxis(180,-Vector3.forward);
      // The layered z is kept in the IconPos field. The transform gets the argument's position
      // now, and the layered z reaches it when IconUpdate runs.
      this.IconPos.z =  IconLayer;
      IconGO.transform.position = IconPos;
    }

    public void IconActiveUpdate()
    {
      // Shows or hides the tile and reapplies the texture without moving it. This suits icons
      // whose position comes from a moving parent, such as the rewards and glows on the trophy
      // panel.
      if(IconActive && IconStatus > 0)
      {
        IconGO.active = true;
      }else{
        IconGO.active = false;
      }
      IconMat.mainTexture = IconTex;
      IconGO.renderer.material = IconMat;
    }

    public void IconUpdate()
    {
      // Same visibility rule as IconActiveUpdate, but this method also resets the transform to
      // IconPos.
      if(IconActive && IconStatus > 0)
      {
        IconGO.active = true;
      }else{
        IconGO.active = false;
      }
      IconMat.mainTexture = IconTex;
      IconGO.renderer.material = IconMat;
      IconGO.transform.position = IconPos;
    }
  }

  /// <summary>
  /// One level button: a tile textured by the level's status (0–4), a number label and a star
  /// child. IconLevelUpdate handles the hover shake and click detection.
  /// </summary>
  public class IconLevel
  { 
    public GameObject IconLevelGO;
    public int IconLevelIndx;
    public int IconLevelStatus;
    public bool IconLevelActive;
    public Vector3 IconLevelPos;
    public float IconLevelLayer;
    public string IconLevelName;
    public Vector2 IconLevelRect;
    public Texture[] IconLevelTex;
    public Material IconLevelMaterial;
    public bool IconLevelON;
    public Vector3[] IconLevelVectorRect;
    public float IconLevelShakeTime;
    public bool IconLevelShake;
    public float IconLevelShakeTimer;
    public Vector3 IconLevelShakePos;
    public Text IconLevelNum;
    public Icon IconStar;  

    public IconLevel(int IconLevelIndx, int IconLevelStatus, string IconLevelName, Vector3 IconLevelPos,Vector2 IconLevelRect, float IconLevelLayer)
    {
      this.IconLevelIndx = IconLevelIndx;
      this.IconLevelStatus = IconLevelStatus;
      this.IconLevelName = IconLevelName;
      this.IconLevelPos = IconLevelPos;
      this.IconLevelRect = IconLevelRect;
      this.IconLevelLayer = IconLevelLayer;

      // Hit rectangle for the pointer, derived from position and size by Main.RectToVector3. Its
      // entry 0 also places the star.
      IconLevelVectorRect = Main.RectToVector3(IconLevelPos,IconLevelRect);

      IconLevelGO = Main.CreateTile("IconLevel_" + IconLevelName,IconLevelRect.x,IconLevelRect.y,0);

      // Five textures, one per status value. IconLevelStatus must stay within 0–4 wherever it
      // indexes this array.
      IconLevelTex = new Texture[5];

      IconLevelTex[0] = (Texture) Resources.Load("IconLevel/IconLevel_0");
      IconLevelTex[1] = (Texture) Resources.Load("IconLevel/IconLevel_1");
      IconLevelTex[2] = (Texture) Resources.Load("IconLevel/IconLevel_2");
      IconLevelTex[3] = (Texture) Resources.Load("IconLevel/IconLevel_3");
      IconLevelTex[4] = (Texture) Resources.Load("IconLevel/IconLevel_4");
      IconLevelMaterial = new Material(Shader.Find("Custom/Transparent Cutout"));

      IconLevelMaterial.mainTexture = IconLevelTex[IconLevelStatus];
      IconLevelMaterial.mainTextureScale = new Vector2(1f,1f);
      IconLevelGO.renderer.material = IconLevelMaterial;
      IconLevelPos.z =  IconLevelLayer;
      IconLevelGO.transform.position = IconLevelPos;
      IconLevelActive = false;
      IconLevelGO.transform.rotation = Quaternion.AngleAxis(180,-Vector3.forward);

      // The label text is index+1 passed through Main.ReverseString. It is parented to the tile,
      // so it moves with it, and it starts hidden.
      IconLevelNum = new Text("IconLevelNum",Main.ReverseString("" + (IconLevelIndx+1)),"Font1",new Vector2(0.4f,0.4f),IconLevelPos,-7f);
      IconLevelNum.TextText = Main.ReverseString("" + (IconLevelIndx+1));
      IconLevelNum.TextCountUpdate();
      IconLevelNum.TextGO.transform.parent = IconLevelGO.transform;
      IconLevelNum.TextShow(false);


      // The star sits at GameCenter plus the rectangle's entry 0. It stays hidden (status 0) until
      // IconLevelUpdate reads Main.RewardMap.
      IconStar = new Icon("IconStar",Main.GameCenter + IconLevelVectorRect[0],new Vector2(0.3f,0.3f),-7f);
      IconStar.IconUpdate();
      IconStar.IconGO.transform.parent = IconLevelGO.transform;
    }

    public void IconLevelUpdate()
    {
      // Inactive icons hide the tile, label and star, and nothing else is refreshed.
      if(IconLevelActive == false)
      {
        IconLevelGO.active = false;
        IconLevelNum.TextShow(false);
        IconStar.IconActive = false; 
        IconStar.IconActiveUpdate();
      }else{
        // The star shows only when Main.RewardMap holds a value above 0 for this level.
        IconStar.IconActive = true; 
        IconStar.IconStatus = Main.RewardMap[IconLevelIndx];
        IconStar.IconActiveUpdate();    

        // The hit rectangle is rebuilt from the tile's current transform. It therefore follows the
        // scrolled strip rather than the position stored at creation.
        IconLevelVectorRect = Main.RectToVector3(IconLevelGO.transform.position,IconLevelRect);  

        if(IconLevelStatus > 0)
        {
          IconLevelNum.TextShow(true);
        }
        IconLevelGO.active = true;
        // Status and texture are refreshed from Main.StatusMap on each call. A level unlocked
        // during play changes its look without the icon being rebuilt.
        IconLevelStatus = Main.StatusMap[IconLevelIndx];
        IconLevelMaterial.mainTexture = IconLevelTex[IconLevelStatus];
        IconLevelGO.renderer.material = IconLevelMaterial;
        IconLevelPos.z =  IconLevelLayer;

        // Hovering arms a 0.1 shake. A click counts only on an open level (status above 0) and
        // raises IconLevelON for LobbyUpdate to read and clear.
        if(Main.RectContains(IconLevelVectorRect,Main.CursorPos1))
        {
          IconLevelShakeSet(0.1f);
          if(Main.MouseClick == true && IconLevelStatus > 0)
          {
            Main.CurentLivel = IconLevelIndx;
            IconLevelON = true;
          }
        }else{
          IconLevelShake = false;
        }
        // Passes the hit rectangle to Main.DrawRect in white on each active call.
        Main.DrawRect(IconLevelVectorRect,Color.white);
      }
    }

    public void IconLevelShakeSet(float time)
    {
      // Arms the shake for the given duration. The elapsed timer is kept by IconLevelShakeAnim and
      // is not reset here.
      IconLevelShakeTime = time;
      IconLevelShake = true;
    }

    public void IconLevelShakeAnim()
    {
      // Locked levels (status below 1) never shake.
      if(IconLevelStatus < 1)
      {
        return;
      }

      // Once the elapsed time passes IconLevelShakeTime, or the flag has been cleared, the tile
      // returns to IconLevelPos and the timer resets. Otherwise the tile is offset by up to 0.02
      // in x and y. Example: with a time of 0.1 and Main.Timer steps of 0.03, it jitters for three
      // calls and resets on the fourth.
      IconLevelShakeTimer += Main.Timer;
      if(IconLevelShakeTimer > IconLevelShakeTime)
      {
        IconLevelShake = false;
        IconLevelGO.transform.position = IconLevelPos;
        IconLevelShakeTimer = 0;
      }else if(IconLevelShake == false)
      {
        IconLevelShake = false;
        IconLevelGO.transform.position = IconLevelPos;
        IconLevelShakeTimer = 0;
      }else{
        IconLevelShakePos = IconLevelPos + new Vector3(Random.Range(-0.02f,0.02f),Random.Range(-0.02f,0.02f),0);
        IconLevelGO.transform.position = IconLevelShakePos;
      }
    }
  }
}
