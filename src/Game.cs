/*
 * Runs one level of a shooter in which a gun fires missiles at a grid of coloured blocks, from
 * building the scene through the win, loss and chest screens. The constructor builds the scene,
 * loads the grid, links each block to its six neighbours, places the blocks and fills the
 * three-slot missile queue. After that, GameUpdate is called each frame and branches on the shared
 * string Main.GameStatus, while GameMenuUpdate branches on Main.MenuLobbyStatus for the overlay
 * menus. In play, a frame resolves missile hits in GameMissileControll, raises the map in
 * GameMapUpdate, drops blocks cut off from row 0 in MapUpdate, and lets GameCheck turn the
 * GameOver and GameWin flags into a status change. Most objects created here are parented under
 * GameGO, so the single Destroy in GameDelete removes the level.
 */
using UnityEngine;
using System;
public class Game {

    /// <summary>
    /// Pairs a column index with a row index. The constructor sizes ChemGroup for 100 of these and
    /// leaves every slot null.
    /// </summary>
    public class sBlockIndx { public int BlockIndxX; public int BlockIndxY; }

    public bool ButtonSuperWeapon;
    public int CountGroupBlock;
    public GameObject GameGO;
    public bool GameWin;
    public bool GameOver;
    /// <summary>
    /// Base wait between map steps. GameMapUpdate starts a step once GameTimer, which sums
    /// Main.Timer each frame, exceeds GameTimeStep + GameTimeStepDelta, so after SandTime sets the
    /// delta to 20 the next step waits for 40 instead of 20.
    /// </summary>
    public float GameTimeStep = 20;
    public float GameTimeStepDelta;
    /// <summary>
    /// Light state. SetSuperWeapon sets GunLight with a GunLightCount of 5, and GameFireControll
    /// lowers the count once per shot and clears GunLight when the count drops below 0. The effect
    /// therefore covers six shots: the count goes 4, 3, 2, 1, 0 and then -1.
    /// </summary>
    public bool GunLight;
    public int GunLightCount;
    /// <summary>
    /// GameMapMoveY is true while a map step is under way, and GameMapMove counts progress within
    /// that step up to 1. GameMapY sums all steps and appears in every world-to-cell formula.
    /// GameMapMoveProgressY is this frame's offset; MapUpdate and MapDowned pass it on to each
    /// Block.
    /// </summary>
    public bool GameMapMoveY;
    public float GameMapMove;
    public float GameMapY;
    public float GameMapMoveProgressY;
    public Vector3 GameCamPos;
    public float GameTimer;
    public Gun GameGun;
    public Vector3[] GameScenePos;
    public Missile GameMissile;
    /// <summary>
    /// Three-slot missile queue: type 0 is fired next, types 1 and 2 follow. Values 0 to 4 are
    /// block colours and 5 to 7 come from SetSuperWeapon. The end of GameUpdate indexes
    /// Main.mMat.MatIcon with these values, so every value from 0 to 7 must be a valid index there.
    /// </summary>
    public int GameMissileType0;
    public int GameMissileType1;
    public int GameMissileType2;
    /// <summary>
    /// True when the gun may fire, false while a missile is in flight. GameMissileControll tests
    /// for hits only while this is false.
    /// </summary>
    public bool GameShot;
    public Button GameMissleIcon0, GameMissleIcon1, GameMissleIcon2;
    /// <summary>
    /// Ring of explosion animations. ExplosionSet writes to slot GameExplosionCount, and
    /// ExplosionUpdate destroys an entry and nulls its slot once its clip has played.
    /// </summary>
    public Missile[] GameExplosion;
    public int GameExplosionCount;
    public Missile Boiler;
    public Vector2 MapBlockPos;
    public bool MapBlockShake;
    /// <summary>
    /// Indexed as [column, row]. LoadMap creates a Block for every cell, negative types included.
    /// This lets MapDowned and GameBlockCheckFree index cells without null tests, and row 0 is the
    /// anchor row those checks start from.
    /// </summary>
    public Block[,] MapBlock;
    public int MapBlockCount;
    public int MapSizeX, MapSizeY;
    /// <summary>
    /// The constructor sets h to 1 and h2 to h / 2, and LoadMap passes both to every Block
    /// constructor.
    /// </summary>
    public float h, h2, s, s2;
    public Group[] GameGroup;
    public int GameGroupCount;
    public bool MapBlockFreeReset;
    public Vector3 GameRectPos;
    public Vector2 GameRect;
    /// <summary>
    /// Static, so one array is shared by every Game instance. SetGameScenePos replaces it on each
    /// construction, so the lesson's change to entry 1 lasts only until the next level is built.
    /// Entries 0 and 2 serve as the lower and upper corners of the play area, and entries 1 and 3
    /// as the step and alarm lines that MapUpdate tests.
    /// </summary>
    public static Vector3[] GameVectorRect;
    public Button[] GameButton;
    public int GameButtonCount;
    public Button[] GameMenuButton;
    public int GameMenuButtonCount;
    public Button[] GameSwButton;
    public int GameSwButtonCount;
    /// <summary>
    /// Map index handed to LoadMap. The lesson check and the sky choice read Main.CurentLivel
    /// instead.
    /// </summary>
    public int GameLivel;
    public Menu mFon;
    public Menu mFrame, mFrame0, mFrame1, mFrame2, mFrame3, mFlore;
    public Menu mMenu0, mMenu1;
    public Menu GunSuport;
    public Menu FrontAlarm;
    public GameObject GmanGO;
    public Animation GmanAnim;
    private GameObject Gman;
    /// <summary>
    /// Number of plain colours. Random.Range(0, 5) gives 0 to 4 for the starting queue, and
    /// SelectWeaponType sizes its colour list by this value.
    /// </summary>
    public int GameMissileTypeSize;
    /// <summary>
    /// Time the current missile has been flying, summed from Main.Timer. At 6 or more,
    /// GameMissileControll ends the flight as a miss.
    /// </summary>
    public float TimeLife;
    /// <summary>
    /// Holds one entry per live, standing block of a type other than 5 that lies strictly between
    /// the lower and upper play-area lines. Duplicates are kept, and MissileTypeCollectCount counts
    /// the entries used, up to the array's 100 slots. SelectWeaponType draws new colours from this
    /// list, so the queue only offers colours still in play.
    /// </summary>
    public int[] MissileTypeCollect;
    public int MissileTypeCollectCount;
    //---------
    public GameObject BlocksGO, ButtonsGO, MenuGO, ScoreCountGO;
    //---------
    private bool SoundDown;
    // ---------SBROS
    private bool ChestCoperOpen;
    /// <summary>
    /// The ChestXOpen flags are one-frame requests handled further down in MenuOpenChest. The
    /// XOpened flags stay set so the same chest cannot be opened twice.
    /// </summary>
    private bool ChestSilverOpen;
    private bool ChestGoldOpen;
    private bool CoperOpened;
    private bool SilverOpened;
    private bool GoldOpened;
    public Missile Stim;
    public Text LevelNum;
    public Text MenuWinScore;
    public Text GameScoreCount;
    /// <summary>
    /// Ring of floating score popups. ScoreTextSet writes at GameScoreTextCount, and
    /// ScoreTextUpdate and ScoreTextHide visit every non-null slot.
    /// </summary>
    public Text[] GameScoreText;
    public int GameScoreTextCount;
    /// <summary>
    /// Scratch value holding the points of the latest hit, reused by the type 5 bonus, the colour
    /// match and the dynamite row.
    /// </summary>
    public int score;
    // ---------SBROS------
    public GameObject GunCogwheelGO, GunCogwheelGO1;
    public float WheelProgress;
    //------EFFECT
    public GameObject EffectStar;
    public GameObject EffectStar1, EffectStar2, EffectStar3, EffectStar4, EffectStar5;
    public GameObject eReward;
    //-------
    public bool MapDownOnRect;
    /// <summary>
    /// Both flags are set by MapUpdate from the position of the highest standing block.
    /// MapDownOnRect forces an early map step in GameMapUpdate, and MapDownAlarm makes FrontAlarm
    /// blink. Each flag is cleared by the code that reads it.
    /// </summary>
    public bool MapDownAlarm;
    //---------
    public bool Trigger;
    /// <summary>
    /// Trigger flips between true and false each time TriggerTimer passes TriggerDelay. Blinking
    /// hints, the alarm and the alternating star spawns on the win screen all key off it.
    /// </summary>
    public float TriggerDelay;
    public float TriggerTimer;
    //---------
    public int CountEffect;
    /// <summary>
    /// MapScoreCount is the map's full score, 10 for each block of types 0 to 4 and 1000 for each
    /// type 5. MapScore0, 1 and 2 are 30%, 60% and 100% of it, the thresholds MenuGameWin uses for
    /// the copper, silver and gold keys.
    /// </summary>
    public int MapScoreCount;
    public float MapScore0;
    public float MapScore1;
    public float MapScore2;
    //--------------
    public Button[] StepLessonMessage;
    /// <summary>
    /// Tutorial state for level 0. StepLesson indexes TargetBlock, and TargetBlockDown is raised by
    /// GameMissileControll on any hit and consumed by StepLesson2.
    /// </summary>
    public bool StepLessonTrugger0;
    public bool StepLessonTrugger1;
    public Block[] TargetBlock;
    public int StepLesson;
    public bool TargetBlockDown;
    //--------------
    public int BonusCount;
    /// <summary>
    /// A missile below this y counts as a miss. It starts half a unit under the row-0 block in
    /// column 5 and rises with the floor in GameMapUpdate.
    /// </summary>
    public float FlorY;
    //--------------
    public sBlockIndx[] ChemGroup;
    public int ChemGroupCount;
    /// <summary>
    /// ChemStartY is the y of the row the chemical sweep clears next, and ChemType is the block
    /// type it removes. GameMissileControll sets both when a type 6 missile strikes a block.
    /// </summary>
    public float ChemStartY;
    public int ChemType;
    //-----KEY-----
    public int KeyCount;
    /// <summary>
    /// Value shown counting up on the win screen. It is compared with the MapScore thresholds to
    /// hand out keys, and KeyCount holds the keys not yet spent on chests.
    /// </summary>
    public float ForKeyCount;
    //---------
    public int ChestCoperDrop, ChestSilverDrop, ChestGoldDrop;
    /// <summary>
    /// ChestDrop records that the three chest contents have been rolled, so MenuOpenChest rolls
    /// them only once. Each Drop value is 0 to 4 for a super weapon, or 5 for the reward chosen in
    /// rewardType. dTimer times the pause after the last key is used.
    /// </summary>
    public bool ChestDrop;
    public float dTimer;
    public int rewardType;
    /// <summary>
    /// One-shot latch so the final win sound and the switch to MenuGameWin happen once.
    /// </summary>
    private bool sound = true;

    /// <summary>
    /// The order of steps matters. SetGameScenePos creates mFlore and sets MapBlockPos, which
    /// GameMapSetPos needs after LoadMap has built the grid. The lesson picks its cells from that
    /// grid. GameGoSet parents objects SetGameScenePos made, and MapUp must fill MissileTypeCollect
    /// before SelectWeaponType reads it.
    /// </summary>
    public Game(int GameLivel) {
        KeyCount = 0;
        rewardType = 0;
        // ChemGroupCount serves first as the array size and is then reset to 0 to act as the count
        // of filled slots.
        ChemGroupCount = 100;
        ChemGroup = new sBlockIndx[ChemGroupCount];
        ChemGroupCount = 0;
        // Parks the chemical sweep: ChemExplosion returns at once while ChemStartY is below
        // GameVectorRect[0].y.
        ChemStartY = -100;
        GameGO = new GameObject("Game");
        BlocksGO = new GameObject("Blocks");
        MenuGO = new GameObject("Menu");
        ButtonsGO = new GameObject("Buttons");
        //-----         	
        GameOver = false;
        GameWin = false;
        TriggerDelay = 0.5f;
        //-----
        MissileTypeCollectCount = 100;
        MissileTypeCollect = new int[MissileTypeCollectCount];
        Main.GameCenter.z = 0;
        // Main.GameCenter has its z zeroed before the gun rectangle and the whole scene are
        // derived from it, so everything laid out here shares z = 0 as its base.
        Main.v3GunRect = Main.RectToVector3(Main.GameCenter + Main.vGunRectPos, Main.v2GunRect);
        SetGameScenePos(Main.GameCenter);
        this.GameLivel = GameLivel;
        GameMapMoveY = false;
        GameShot = true;
        GameGroup = new Group[1000];
        GameGroupCount = 0;
        h = 1;
        h2 = h / 2;
        //---------LESSON------
        LoadMap(GameLivel);
        // Only level 0 builds the tutorial. Both hint buttons start inactive, and GameUpdate
        // activates them in the StepLesson states.
        if (Main.CurentLivel == 0) {
            StepLesson = 0;
            StepLessonMessage = new Button[2];
            StepLessonMessage[0] = new Button("TapHere", Main.GameCenter + new Vector3(-0f, 4.8f, 0f), new Vector2(6, 6), -4.1f);
            StepLessonMessage[1] = new Button("Arrow1", Main.GameCenter + new Vector3(-0f, -5.8f, 0f), new Vector2(1, 1), -4.1f);
            // Replaces the tap hint's hit rectangle with a 2 by 1 one built around its position.
            StepLessonMessage[0].ButtonVectorRect = Main.RectToVector3(StepLessonMessage[0].ButtonPos, new Vector2(2, 1));
            for (int i = 0; i < StepLessonMessage.Length; i++) {
                if (StepLessonMessage != null) { StepLessonMessage[i].ButtonActive = false; StepLessonMessage[i].ButtonUpdate(); }
            }
            TargetBlock = new Block[10];
            // TargetBlock lists the cells the lesson wants cleared, in order, read as
            // TargetBlock[StepLesson]. These indexes need a map at least 9 columns wide and 10
            // rows tall.
            if (MapBlock[0, 0] != null) TargetBlock[0] = MapBlock[5, 9];
            if (MapBlock[0, 0] != null) TargetBlock[1] = MapBlock[4, 8];
            if (MapBlock[0, 0] != null) TargetBlock[2] = MapBlock[5, 7];
            if (MapBlock[0, 0] != null) TargetBlock[3] = MapBlock[4, 6];
            if (MapBlock[0, 0] != null) TargetBlock[4] = MapBlock[5, 5];
            if (MapBlock[0, 0] != null) TargetBlock[5] = MapBlock[5, 4];
            if (MapBlock[0, 0] != null) TargetBlock[6] = MapBlock[8, 0];
            if (MapBlock[0, 0] != null) TargetBlock[7] = MapBlock[0, 0];
            if (MapBlock[0, 0] != null) TargetBlock[8] = MapBlock[0, 0];
            if (StepLessonMessage[0] != null && StepLessonMessage[0].ButtonGO != null) StepLessonMessage[0].ButtonGO.transform.parent = ButtonsGO.transform;
            if (StepLessonMessage[1] != null && StepLessonMessage[1].ButtonGO != null) StepLessonMessage[1].ButtonGO.transform.parent = ButtonsGO.transform;
        }
        // Places the blocks and the floor. This runs after LoadMap because it reads MapBlock[5, 0]
        // and uses MapBlockPos from SetGameScenePos.
        GameMapSetPos();
        Main.GameStatus = "Game";
        GameExplosion = new Missile[100];
        GameScoreText = new Text[100];
        GameGoSet();
        GmanGO = (GameObject)GameObject.Instantiate(Resources.Load("Gman/GmanPref"));
        // The rename must come before the Find, because Unity appends "(Clone)" to instantiated
        // objects and the path "GmanPref/gman" would otherwise not match.
        GmanGO.name = "GmanPref";
        Vector3 GmanPos = Main.GameCenter + new Vector3(3.46f, 5.21f, 3f); GmanPos.z = -2;
        GmanGO.transform.position = GmanPos;
        Gman = GameObject.Find("GmanPref/gman");
        GmanAnim = Gman.GetComponent<Animation>();
        // Loops the one clip for the whole level. The object is parented under GameGO so
        // GameDelete removes it.
        GmanAnim["Take 001"].wrapMode = WrapMode.Loop;
        GmanAnim.Play("Take 001");
        GmanGO.transform.parent = GameGO.transform;
        ////////----------------EFECT----------------
        CountEffect = 0;
        ////////////---------------
        GameMissileTypeSize = 5;
        // Seeds the queue with three random colours, 0 to 4. MapUp then lists the colours actually
        // in the play area, and SelectWeaponType shifts the queue once, so the third slot already
        // reflects the map.
        GameMissileType2 = UnityEngine.Random.Range(0, GameMissileTypeSize);
        GameMissileType1 = UnityEngine.Random.Range(0, GameMissileTypeSize);
        GameMissileType0 = UnityEngine.Random.Range(0, GameMissileTypeSize);
        MapUp();
        SelectWeaponType();
        Main.MissileCurentType = GameMissileType0;
        BonusCount = 1;
    }
    /// <summary>
    /// Rebuilds MissileTypeCollect with the same test MapUpdate uses. The constructor needs it
    /// because MapUpdate has not yet run when the first queue is chosen.
    /// </summary>
    public void MapUp() {
        MissileTypeCollectCount = 0;
        for (int i = 0; i < MissileTypeCollect.Length; i++) {
            MissileTypeCollect[i] = 0;
        }
        for (int y = 0; y < MapSizeY; y++) {
            for (int x = 0; x < MapSizeX; x++) {
                if (MapBlock[x, y] != null && MapBlock[x, y].BlockPos.y > GameVectorRect[0].y && MapBlock[x, y].BlockPos.y < GameVectorRect[2].y && MapBlock[x, y].BlockDown == false && MapBlock[x, y].BlockLive && MapBlock[x, y].BlockType != 5) {
                    MissileTypeCollect[MissileTypeCollectCount] = MapBlock[x, y].BlockType;
                    MissileTypeCollectCount++;
                }
            }
        }
    }
    /// <summary>
    /// Reads the map through Main.mSaveLoadXml and builds one Block per cell. MapBlockType must
    /// hold at least MapSizeX × MapSizeY entries, read row by row, so with MapSizeX 11 the cell (3,
    /// 2) takes entry 2 × 11 + 3 = 25.
    /// </summary>
    public void LoadMap(int MapIndx) {
        MapBlockCount = 0;
        MapScoreCount = 0;
        Main.mSaveLoadXml.MapRead(MapIndx);
        MapSizeX = Main.mSaveLoadXml.MapSizeX;
        MapSizeY = Main.mSaveLoadXml.MapSizeY;
        MapBlock = new Block[MapSizeX, MapSizeY];
        for (int y = 0; y < MapSizeY; y++) {
            for (int x = 0; x < MapSizeX; x++) {
                int Type = Main.mSaveLoadXml.MapBlockType[MapBlockCount];
                if (Type >= 0) MapBlock[x, y] = new Block(MapBlockCount, x, y, Type, x, y, h, h2);
                if (Type < 0) MapBlock[x, y] = new Block(MapBlockCount, x, y, Type, x, y, h, h2);
                // Parents each block under BlocksGO, which GameGoSet hangs under GameGO, so
                // GameDelete removes the blocks with the level.
                if (MapBlock[x, y].BlockGO != null) MapBlock[x, y].BlockGO.transform.parent = BlocksGO.transform;
                MapBlockCount++;
                // Scoring weight per type: 40 blocks of types 0 to 4 plus one type 5 give 400 +
                // 1000 = 1400. Other types, negative ones included, add nothing.
                if (MapBlock[x, y].BlockType == 0) MapScoreCount += 10;
                if (MapBlock[x, y].BlockType == 1) MapScoreCount += 10;
                if (MapBlock[x, y].BlockType == 2) MapScoreCount += 10;
                if (MapBlock[x, y].BlockType == 3) MapScoreCount += 10;
                if (MapBlock[x, y].BlockType == 4) MapScoreCount += 10;
                if (MapBlock[x, y].BlockType == 5) MapScoreCount += 1000;
            }
        }
        MapScoreCount *= 1;
        // With MapScoreCount 1400 the key thresholds are 420, 840 and 1400.
        MapScore0 = MapScoreCount * 0.3f;
        MapScore1 = MapScoreCount * 0.6f;
        MapScore2 = MapScoreCount * 1f;
        // Neighbour links are made only after every cell exists, because GameBlockRoundCheck looks
        // up the cells around each block.
        for (int y = 0; y < MapSizeY; y++) {
            for (int x = 0; x < MapSizeX; x++) {
                GameBlockRoundCheck(MapBlock[x, y]);
            }
        }

    }
    //-------------------------------------------------------------------------------------------
    public void SetGameScenePos(Vector3 Center) {
        // Lays out the play area and creates the background, frames, buttons, gun, side menus and
        // texts around Center. The play rectangle sits 2.6 units below Center and measures 5.2 by
        // 4.7 before its corners 1 and 3 are shifted.
        GameRectPos = Center + new Vector3(0, -2.6f, 0);
        GameRect = new Vector2(5.2f, 4.7f);
        GameVectorRect = Main.RectToVector3(GameRectPos, GameRect);
        // Corners 1 and 3 are pushed 2 units up and down. MapUpdate uses them as the early-step
        // line and the alarm line.
        GameVectorRect[1] = GameVectorRect[1] + new Vector3(0, 2f, 0);
        GameVectorRect[3] = GameVectorRect[3] + new Vector3(0, -2f, 0);
        int SkyNum = UnityEngine.Random.Range(8, 14);
        // Picks the background material by level band: 0–12 → 8, 13–24 → 9, 25–36 → 10, 37–48 →
        // 11, 49–60 → 12, 61–72 → 13, above 72 → 8. For example, level 30 gets MatGui[10].
        if (Main.CurentLivel <= 12) {
            SkyNum = 8;
        }
        if (Main.CurentLivel > 12) {
            SkyNum = 9;
        }
        if (Main.CurentLivel > 24) {
            SkyNum = 10;
        }
        if (Main.CurentLivel > 36) {
            SkyNum = 11;
        }
        if (Main.CurentLivel > 48) {
            SkyNum = 12;
        }
        if (Main.CurentLivel > 60) {
            SkyNum = 13;
        }
        if (Main.CurentLivel > 72) {
            SkyNum = 8;
        }
        if (Main.CurentLivel > 84) {
            SkyNum = 8;
        }
        mFon = new Menu("Fon_1", Main.mMat.MatGui[SkyNum], new Vector2(8.1f, 8.1f), Center + new Vector3(0, 0, 10), Center + new Vector3(0, 0, 10), 10f, 1f, false);
        mFrame = new Menu("Frame", Main.mMat.MatGui[6], new Vector2(8, 8), Center + new Vector3(0, 0, 10), Center + new Vector3(0, 0, 0), -1.5f, 1f, false);
        mFrame1 = new Menu("Frame1", Main.mMat.MatGui[1], new Vector2(8, 8), Center + new Vector3(0, 0, -1), Center + new Vector3(13.27f, 0, -1), -5, 1, false);
        mFrame3 = new Menu("Frame3", Main.mMat.MatGui[3], new Vector2(8, 8), Center + new Vector3(0, 0, -1), Center + new Vector3(-13.27f, 0, -1), -3, 1, false);
        mFlore = new Menu("potolok", Main.mMat.MatGui[5], new Vector2(8, 8), Center + new Vector3(0, -22.5f, 10), Center + new Vector3(0, -22.5f, 10), -1f, 1f, false);
        GunSuport = new Menu("GunSuport", Main.mMat.MatGui[7], new Vector2(1.3f, 1.3f), Center + new Vector3(0, 0, 0), Center + new Vector3(0, 4.45f, 0), -2, 1, false);
        FrontAlarm = new Menu("FrontAlarm", Main.mMat.MatGui[14], new Vector2(6, 6), Center + new Vector3(0, 0, 0), Center + new Vector3(1.09f, 4.51f, 0), 5f, 1f, false);
        GameButton = new Button[2];
        GameButtonCount = 2;
        GameButton[0] = new Button("Pause", Center + new Vector3(-4.56f, -7.73f, 0f), new Vector2(1.5f, 1.37f), -3);
        GameButton[1] = new Button("SuperWeapon", Center + new Vector3(3.98f, 7.08f, 0), new Vector2(1.3f, 1.3f), -4);
        GameMissleIcon0 = new Button("MissleIcon_0", Center + new Vector3(0f, 5.95f, -3f), new Vector2(1.3f, 1.3f) , -2);
        GameMissleIcon1 = new Button("MissleIcon_1", Center + new Vector3(-3.66f, 6.96f, -3f), new Vector2(1.3f, 1.3f), -2);
        GameMissleIcon2 = new Button("MissleIcon_2", Center + new Vector3(-5.32f, 6.96f, -3f), new Vector2(1.3f, 1.3f), -2);
        // The gun is clamped to the play area's horizontal span, using the x of corners 0 and 2.
        GameGun = new Gun(Center + new Vector3(0f, 4.75f, 0f), -2);
        GameGun.GunMinX = GameVectorRect[0].x;
        GameGun.GunMaxX = GameVectorRect[2].x;
        //GMAN--------------------
        GunCogwheelGO = Main.CreateTile("GunCogwheel", 0.29f, 0.29f, 0);
        GunCogwheelGO.renderer.material = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
        GunCogwheelGO.renderer.material.mainTexture = (Texture)Resources.Load("Gun/GunCogwheel");
        GunCogwheelGO.transform.position = Center + new Vector3(4.95f, 5.97f, -3);
        //-------------------------
        GunCogwheelGO1 = Main.CreateTile("GunCogwheel", 0.29f, 0.29f, 0);
        GunCogwheelGO1.renderer.material = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
        GunCogwheelGO1.renderer.material.mainTexture = (Texture)Resources.Load("Gun/GunCogwheel");
        GunCogwheelGO1.transform.position = Center + new Vector3(-3.32f, -7.68f, -3);
        // mMenu0 holds the five pause buttons and mMenu1 the five super weapon buttons.
        // MenuButtonSet attaches each button to a numbered slot on its menu, and GameUpdate opens
        // at most one of the two menus at a time.
        mMenu0 = new Menu("Ingame", Main.mMat.MatMenu[0], new Vector2(6.6f, 6.6f), Center + new Vector3(-9.26f, -0.92f, 0), Center + new Vector3(-12, -0.92f, 0), -1f, 1f, true);
        mMenu1 = new Menu("SuperWeapon", Main.mMat.MatMenu[1], new Vector2(6.6f, 6.6f), Center + new Vector3(9.26f, -0.92f, 0), Center + new Vector3(12, -0.92f, 0), -4f, 1f, true);
        GameMenuButton = new Button[5];
        GameMenuButtonCount = 5;
        GameMenuButton[0] = new Button("ExitLevel", Center + new Vector3(4.98f, 4.93f, 0), new Vector2(1.7f, 1.7f), -2);
        GameMenuButton[1] = new Button("LevelMenu", Center + new Vector3(4.98f, -4.91f, 0), new Vector2(1.7f, 1.7f), -2);
        GameMenuButton[2] = new Button("Options", Center + new Vector3(4.98f, 2.15f, 0), new Vector2(1.7f, 1.7f), -2);
        GameMenuButton[3] = new Button("Sound", Center + new Vector3(4.98f, -0.33f, 0), new Vector2(1.7f, 1.7f), -2);
        GameMenuButton[4] = new Button("ReGame", Center + new Vector3(4.98f, -2.83f, 0), new Vector2(1.7f, 1.7f), -2);
        mMenu0.MenuButtonSet(GameMenuButton[0], 0);
        mMenu0.MenuButtonSet(GameMenuButton[1], 1);
        mMenu0.MenuButtonSet(GameMenuButton[2], 2);
        mMenu0.MenuButtonSet(GameMenuButton[3], 3);
        mMenu0.MenuButtonSet(GameMenuButton[4], 4);
        GameSwButton = new Button[5];
        GameSwButtonCount = 5;
        GameSwButton[0] = new Button("BarrelChemicals", Center + new Vector3(-4.9f, -5.09f, 0), new Vector2(1.2f, 1.2f), -4.1f);
        GameSwButton[1] = new Button("BarrelDynamite", Center + new Vector3(-4.9f, -2.97f, 0), new Vector2(1.2f, 1.2f), -4.1f);
        GameSwButton[2] = new Button("Bowling", Center + new Vector3(-4.9f, -0.53f, 0), new Vector2(1.2f, 1.2f), -4.1f);
        GameSwButton[3] = new Button("Light", Center + new Vector3(-4.9f, 1.9f, 0), new Vector2(1.2f, 1.2f), -4.1f);
        GameSwButton[4] = new Button("SandTime", Center + new Vector3(-4.9f, 4.62f, 0), new Vector2(1.2f, 1.2f), -4.1f);
        mMenu1.MenuButtonSet(GameSwButton[0], 0);
        mMenu1.MenuButtonSet(GameSwButton[1], 1);
        mMenu1.MenuButtonSet(GameSwButton[2], 2);
        mMenu1.MenuButtonSet(GameSwButton[3], 3);
        mMenu1.MenuButtonSet(GameSwButton[4], 4);
        //--
        GameSwButton[0].ButtonNum.TextShow(false);
        // The counters on the super weapon buttons stay hidden until the SuperWeapon state fills
        // and shows them.
        GameSwButton[1].ButtonNum.TextShow(false);
        GameSwButton[2].ButtonNum.TextShow(false);
        GameSwButton[3].ButtonNum.TextShow(false);
        GameSwButton[4].ButtonNum.TextShow(false);
        // Grid origin used by the block placement and by the world-to-cell formulas in
        // GameMissileControll and ChemExplosion.
        MapBlockPos = Center + new Vector3(-4.77f, -5f, 0f);
        // Boiler and Stim are built only while Boiler is still null, then placed behind the scene
        // at z = 2 and turned 180 degrees.
        if (Boiler == null) {
            Boiler = new Missile(30);
            Stim = new Missile(31);
            Boiler.MissileGO.name = "Boiler";
            Stim.MissileGO.name = "Stim";
            Boiler.MissilePos = Center + new Vector3(-2.75f, 3.34f, 0f);
            Stim.MissilePos = Center + new Vector3(-3.7f, 3.03f, 0f);
            Boiler.MissilePos.z = 2;
            Stim.MissilePos.z = 2;
            Boiler.MissileRot = Quaternion.Euler(new Vector3(0, 0, 180));
            Stim.MissileRot = Quaternion.Euler(new Vector3(0, 0, 180));
            Boiler.MissileGO.transform.position = Boiler.MissilePos;
            Stim.MissileGO.transform.position = Stim.MissilePos;
            Boiler.MissileGO.transform.rotation = Boiler.MissileRot;
            Stim.MissileGO.transform.rotation = Boiler.MissileRot;
        }
        LevelNum = new Text("LevelNum", "00", "Font1", new Vector2(0.4f, 0.4f), Center + new Vector3(-1, -4.86f, 0), -7f);
        //----------
        LevelNum.TextShow(false);
        // The level number, win score and in-game score texts start hidden; the states that need
        // them show them.
        MenuWinScore = new Text("MenuWinScore", "########", "Font2", new Vector2(0.3f, 0.3f), Center + new Vector3(-0.56f, -0.2f, 0), -7f);
        MenuWinScore.TextShow(false);
        GameScoreCount = new Text("GameScoreCount", "########", "Font2", new Vector2(0.2f, 0.2f), Center + new Vector3(0.58f, -7.8f, 0), -7f);
        GameScoreCount.TextShow(false);
    }
    public void GameGoSet() {
        // Hangs every object the scene created under GameGO, so the single Destroy in GameDelete
        // removes the whole level. Buttons sit under ButtonsGO, which sits under MenuGO, and both
        // MenuGO and BlocksGO sit under GameGO.
        if (GameButton[0] != null && GameButton[0].ButtonGO != null) GameButton[0].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameButton[1] != null && GameButton[1].ButtonGO != null) GameButton[1].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameMenuButton[0] != null && GameMenuButton[0].ButtonGO != null) GameMenuButton[0].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameMenuButton[1] != null && GameMenuButton[1].ButtonGO != null) GameMenuButton[1].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameMenuButton[2] != null && GameMenuButton[2].ButtonGO != null) GameMenuButton[2].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameMenuButton[3] != null && GameMenuButton[3].ButtonGO != null) GameMenuButton[3].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameMenuButton[4] != null && GameMenuButton[4].ButtonGO != null) GameMenuButton[4].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameMissleIcon0 != null && GameMissleIcon0.ButtonGO != null) GameMissleIcon0.ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameMissleIcon1 != null && GameMissleIcon1.ButtonGO != null) GameMissleIcon1.ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameMissleIcon2 != null && GameMissleIcon2.ButtonGO != null) GameMissleIcon2.ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameSwButton[0] != null && GameSwButton[0].ButtonGO != null) GameSwButton[0].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameSwButton[1] != null && GameSwButton[1].ButtonGO != null) GameSwButton[1].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameSwButton[2] != null && GameSwButton[2].ButtonGO != null) GameSwButton[2].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameSwButton[3] != null && GameSwButton[3].ButtonGO != null) GameSwButton[3].ButtonGO.transform.parent = ButtonsGO.transform;
        if (GameSwButton[4] != null && GameSwButton[4].ButtonGO != null) GameSwButton[4].ButtonGO.transform.parent = ButtonsGO.transform;
        if (mMenu0 != null && mMenu0.MenuGO != null) mMenu0.MenuGO.transform.parent = MenuGO.transform;
        if (mMenu1 != null && mMenu1.MenuGO != null) mMenu1.MenuGO.transform.parent = MenuGO.transform;
        mFrame.MenuGO.transform.parent = MenuGO.transform;
        mFlore.MenuGO.transform.parent = MenuGO.transform;
        GunSuport.MenuGO.transform.parent = MenuGO.transform;
        if (mFon != null && mFon.MenuGO != null) mFon.MenuGO.transform.parent = MenuGO.transform;
        if (mFrame0 != null && mFrame0.MenuGO != null) mFrame0.MenuGO.transform.parent = MenuGO.transform;
        if (mFrame1 != null && mFrame1.MenuGO != null) mFrame1.MenuGO.transform.parent = MenuGO.transform;
        if (mFrame2 != null && mFrame2.MenuGO != null) mFrame2.MenuGO.transform.parent = MenuGO.transform;
        if (mFrame3 != null && mFrame3.MenuGO != null) mFrame3.MenuGO.transform.parent = MenuGO.transform;
        ButtonsGO.transform.parent = MenuGO.transform;
        BlocksGO.transform.parent = GameGO.transform;
        MenuGO.transform.parent = GameGO.transform;
        Boiler.MissileGO.transform.parent = GameGO.transform;
        GameGun.GunGO.transform.parent = GameGO.transform;
        GameGun.gLine0.LineGO.transform.parent = GameGO.transform;
        GameGun.gLine.LineGO.transform.parent = GameGO.transform;
        GameGun.gLine1.LineGO.transform.parent = GameGO.transform;
        GameGun.gLine2.LineGO.transform.parent = GameGO.transform;
        FrontAlarm.MenuGO.transform.parent = GameGO.transform;
        GunCogwheelGO.transform.parent = GameGO.transform;
        GunCogwheelGO1.transform.parent = GameGO.transform;
        //GMAN------
        Stim.MissileGO.transform.parent = GameGO.transform;
        LevelNum.TextGO.transform.parent = GameGO.transform;
        MenuWinScore.TextGO.transform.parent = GameGO.transform;
        GameScoreCount.TextGO.transform.parent = GameGO.transform;

    }
    /// <summary>
    /// Destroying the root also destroys every child parented under it.
    /// </summary>
    public void GameDelete() {
        if (GameGO != null) GameObject.Destroy(GameGO);
    }
    public void TriggerUpdate() {
        //-------------TRIGGER------------------------------
        TriggerDelay = 0.2f;
        // Adds Main.Timer to TriggerTimer after setting TriggerDelay to 0.2. When the timer
        // reaches the delay, Trigger flips and the timer restarts from 0, dropping any overshoot.
        // Trigger therefore stays in each state for about 0.2 and repeats every 0.4.
        TriggerTimer += Main.Timer;
        if (TriggerTimer >= TriggerDelay) {
            if (Trigger) Trigger = false; else Trigger = true;
            TriggerTimer = 0;
        }
        //--------------------------------------------------
    }
    public void GameUpdate() {
        // Runs one frame. The switch on Main.GameStatus decides which parts of play run, and after
        // it the overlay menus, side menus, play rectangle and queue icons are refreshed in every
        // state.
        TriggerUpdate();
        switch (Main.GameStatus) {
            case "StepLesson0":
                // Tutorial step 0: the map and gun run but no missile code does. The first slot is
                // forced to type 1 each frame, and the blinking tap hint waits for a shot on the
                // gun.
                Main.BoilerSoundOn(true);
                ScoreTextHide(true);
                GameScoreCount.CountUpdate(Main.ScoreCount);
                GameScoreCount.TextShow(true);
                GameTimer = 0;
                GameMapUpdate();
                GameBlockCheckFree();
                MapUpdate();
                GameGun.GunUpdate();
                GameMissileType0 = 1;
                StepLessonMessage[0].ButtonActive = true;
                StepLessonMessage[0].ButtonUpdate();
                StepLessonMessage[0].ButtonGO.active = Trigger;
                // A fire press on the gun moves to StepLesson1. The hint is hidden and the queue
                // is set to all 0, matching TargetBlock[0].
                if (Main.touchGun && Main.Fire) {
                    StepLessonMessage[0].ButtonON = false;
                    Main.GameStatus = "StepLesson1";
                    StepLessonMessage[0].ButtonActive = false;
                    StepLessonMessage[0].ButtonUpdate();
                    GameMissileType0 = 0;
                    GameMissileType1 = 0;
                    GameMissileType2 = 0;
                    StepLesson = 0;
                }
                Boiler.MissileAnim();
                Stim.MissileAnim();
                GameButtonUpdate();
                GameButton[0].ButtonActive = true;
                GameButton[1].ButtonActive = true;
                if (GameButton[0].ButtonON) { Main.GameStatus = "Pause"; GameButton[0].ButtonON = false; }
                if (GameButton[1].ButtonON) { Main.GameStatus = "SuperWeapon"; GameButton[1].ButtonON = false; }
                break;
            case "StepLesson1":
                Main.BoilerSoundOn(true);
                ScoreTextHide(true);
                GameScoreCount.CountUpdate(Main.ScoreCount);
                GameScoreCount.TextShow(true);
                GameTimer = 0;
                GameMapUpdate();
                GameBlockCheckFree();
                MapUpdate();
                GameMissileControll();
                GameMissileUpdate();
                GameFireControll();
                GameGun.GunUpdate();
                ExplosionUpdate();
                ScoreTextUpdate();
                StepLessonMessage[1].ButtonActive = true;
                // The arrow hint follows the target block as the map moves. When that block is
                // down the lesson advances, and the queue is set to StepLesson so the next shot
                // matches the next target's colour.
                StepLessonMessage[1].ButtonPosCurent = TargetBlock[StepLesson].BlockPos;
                StepLessonMessage[1].ButtonUpdate();
                if (TargetBlock[StepLesson].BlockDown) { TargetBlockDown = false; StepLesson++; }
                GameMissileType0 = GameMissileType1 = GameMissileType2 = StepLesson;
                // After five targets, or a tap on the arrow, the lesson moves on. In the first
                // case the early-step line, corner 1 of the shared GameVectorRect, is set to y =
                // -2.
                if (GameMissileType0 >= 5) { Main.GameStatus = "StepLesson2"; GameVectorRect[1].y = -2f; }
                if (StepLessonMessage[1].ButtonON) { StepLessonMessage[1].ButtonON = false; Main.GameStatus = "StepLesson2"; StepLessonMessage[0].ButtonActive = false; }
                Boiler.MissileAnim();
                Stim.MissileAnim();
                GameButtonUpdate();
                GameButton[0].ButtonActive = true;
                GameButton[1].ButtonActive = true;
                if (GameButton[0].ButtonON) { Main.GameStatus = "Pause"; GameButton[0].ButtonON = false; }
                if (GameButton[1].ButtonON) { Main.GameStatus = "SuperWeapon"; GameButton[1].ButtonON = false; }
                break;
            case "StepLesson2":
                Main.BoilerSoundOn(true);
                ScoreTextHide(true);
                GameScoreCount.CountUpdate(Main.ScoreCount);
                GameScoreCount.TextShow(true);
                GameTimer = 0;
                GameMapUpdate();
                GameBlockCheckFree();
                MapUpdate();
                GameMissileControll();
                GameMissileUpdate();
                GameFireControll();
                GameGun.GunUpdate();
                ExplosionUpdate();
                ScoreTextUpdate();
                // The queue is reset to type 3 every frame. GameFireControll runs earlier in the
                // frame, so a shot uses StepLesson only when the previous frame ended with a
                // registered hit. Otherwise it uses type 3.
                GameMissileType0 = GameMissileType1 = GameMissileType2 = 3;
                StepLessonMessage[1].ButtonActive = true;
                StepLessonMessage[1].ButtonPosCurent = TargetBlock[StepLesson].BlockPos;
                StepLessonMessage[1].ButtonUpdate();
                if (TargetBlockDown) { TargetBlockDown = false; StepLesson++; GameMissileType0 = GameMissileType1 = GameMissileType2 = StepLesson; }
                Boiler.MissileAnim();
                Stim.MissileAnim();
                GameButtonUpdate();
                GameButton[0].ButtonActive = true;
                GameButton[1].ButtonActive = true;
                if (GameButton[0].ButtonON) { Main.GameStatus = "Pause"; GameButton[0].ButtonON = false; }
                if (GameButton[1].ButtonON) { Main.GameStatus = "SuperWeapon"; GameButton[1].ButtonON = false; }
                // Once StepLesson passes 6 (TargetBlock[7] was the last target read), the tutorial
                // ends and normal play takes over with both hints hidden.
                if (StepLesson > 6) {
                    GameMissileType0 = GameMissileType1 = GameMissileType2 = 3;
                    Main.GameStatus = "Game"; StepLessonMessage[0].ButtonActive = false; StepLessonMessage[1].ButtonActive = false;
                    StepLessonMessage[0].ButtonUpdate();
                    StepLessonMessage[1].ButtonUpdate();
                }
                break;
            case "Game":
                // Normal play. ChemExplosion goes first so a running chemical sweep acts on this
                // frame's grid. Missile hits are resolved before GameMapUpdate moves the map and
                // MapUpdate drops blocks. GameCheck comes last so the win and loss flags set this
                // frame change the status.
                ChemExplosion();
                Main.BoilerSoundOn(true);
                ScoreTextHide(true);
                GameScoreCount.CountUpdate(Main.ScoreCount);
                GameScoreCount.TextShow(true);
                Boiler.MissileAnim();
                Stim.MissileAnim();

                GameGun.GunUpdate();
                GameMissileControll();
                GameMissileUpdate();
                GameFireControll();

                GameButtonUpdate();
                ExplosionUpdate();
                ScoreTextUpdate();
                GameButton[0].ButtonActive = true;
                GameButton[1].ButtonActive = true;
                if (GameButton[0].ButtonON) { Main.GameStatus = "Pause"; GameButton[0].ButtonON = false; }
                if (GameButton[1].ButtonON) { Main.GameStatus = "SuperWeapon"; GameButton[1].ButtonON = false; }
                // Closes both side menus and disables the pause buttons each frame, so their
                // controls cannot fire during play.
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = false;
                GameMenuButton[0].ButtonActive = false;
                GameMenuButton[1].ButtonActive = false;
                GameMenuButton[2].ButtonActive = false;
                GameMenuButton[3].ButtonActive = false;
                GameMenuButton[4].ButtonActive = false;
                GameMissleIcon1.ButtonUpdate();
                GameMissleIcon1.ButtonActive = true;
                // Tapping the icon of the second slot swaps the first two queue entries.
                if (GameMissleIcon1.ButtonON) { GameMissleIcon1.ButtonON = false; ChangeWeapon(); }
                GameMapUpdate();
                GameBlockCheckFree();
                MapUpdate();
                GameCheck();
                break;
            case "Pause":
                // Pause state: explosions keep animating, but the map, gun and missile do not. The
                // boiler sound stops and the score popups are hidden.
                ExplosionUpdate();
                Main.BoilerSoundOn(false);
                ScoreTextHide(false);
                GameMenuButton[0].ButtonActive = true;
                GameMenuButton[1].ButtonActive = true;
                GameMenuButton[2].ButtonActive = true;
                GameMenuButton[3].ButtonActive = true;
                GameMenuButton[4].ButtonActive = true;
                if (GameMenuButton[0].ButtonON) { GameMenuButton[0].ButtonON = false; Main.ShowGameOutMenu = true; }
                if (Main.GameOut) { GameOutinMenu(); Main.GameOut = false; }

                GameButton[0].ButtonUpdate();
                // Forces the pressed texture on the pause button while paused.
                GameButton[0].ButtonGO.renderer.material.mainTexture = GameButton[0].ButtonTexON;
                if (GameButton[0].ButtonON) { Main.GameStatus = "Game"; GameButton[0].ButtonON = false; }
                if (GameMenuButton[1].ButtonON) {
                    GameMenuButton[1].ButtonON = false;
                    // Before switching to LevelMenu, the level icon strip is scrolled so the
                    // current level's icon lines up with the view: the strip is placed at minus
                    // that icon's x.
                    Main.mLobby.IconsLevelPackPos.x = -Main.mLobby.LobbyIconLevelPack[Main.CurentLivel].IconLevelPos.x;
                    Main.mLobby.IconsLevelPackPosCurent = Main.mLobby.IconsLevelPackPos;
                    Main.mLobby.IconsLevelPackGO.transform.position = Main.mLobby.IconsLevelPackPosCurent;
                    Main.GameStatus = "LevelMenu";
                }
                if (GameMenuButton[2].ButtonON) { Main.GameStatus = "MenuOptions"; GameMenuButton[2].ButtonON = false; }
                if (GameMenuButton[3].ButtonON) {
                    GameMenuButton[3].ButtonON = false;
                    // One button mutes or unmutes sound and music together, driven by the state of
                    // Main.SoundMute.
                    if (Main.SoundMute) { Main.SoundMute = false; Main.MusicMute = false; } else { Main.SoundMute = true; Main.MusicMute = true; }
                }
                // Restart: Main.MenuStatus asks for a new game, and GameDelete tears this level
                // down at once.
                if (GameMenuButton[4].ButtonON) { Main.MenuStatus = "NewGame"; GameMenuButton[4].ButtonON = false; GameDelete(); }
                mMenu0.MenuOpen = true;
                mMenu1.MenuOpen = false;
                break;
            case "SuperWeapon":
                // The counters show the stock of each super weapon. Picking one returns to play
                // and calls SetSuperWeapon, which uses the item only if its count is above 0.
                ExplosionUpdate();
                Main.BoilerSoundOn(false);
                ScoreTextHide(false);
                GameButtonUpdate();
                if (GameButton[1].ButtonON) { Main.GameStatus = "Game"; GameButton[1].ButtonON = false; }
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = true;
                GameSwButton[0].ButtonNum.TextText = Main.BarrelChemicalsCount.ToString();
                GameSwButton[1].ButtonNum.TextText = Main.BarrelDynamiteCount.ToString();
                GameSwButton[2].ButtonNum.TextText = Main.BowlingCount.ToString();
                GameSwButton[3].ButtonNum.TextText = Main.LightCount.ToString();
                GameSwButton[4].ButtonNum.TextText = Main.SandTimeCount.ToString();
                for (int i = 0; i < GameSwButton.Length; i++) {
                    GameSwButton[i].ButtonNum.TextCountUpdate();
                    GameSwButton[i].ButtonNum.TextShow(true);
                    GameSwButton[i].ButtonActive = true; GameSwButton[i].ButtonUpdate();
                }
                if (GameSwButton[0].ButtonON) { GameSwButton[0].ButtonON = false; Main.GameStatus = "Game"; GameButton[1].ButtonON = false; SetSuperWeapon("BarrelChemicals"); }
                if (GameSwButton[1].ButtonON) { GameSwButton[1].ButtonON = false; Main.GameStatus = "Game"; GameButton[1].ButtonON = false; SetSuperWeapon("BarrelDynamite"); }
                if (GameSwButton[2].ButtonON) { GameSwButton[2].ButtonON = false; Main.GameStatus = "Game"; GameButton[1].ButtonON = false; SetSuperWeapon("Bowling"); }
                if (GameSwButton[3].ButtonON) { GameSwButton[3].ButtonON = false; Main.GameStatus = "Game"; GameButton[1].ButtonON = false; SetSuperWeapon("Light"); }
                if (GameSwButton[4].ButtonON) { GameSwButton[4].ButtonON = false; Main.GameStatus = "Game"; GameButton[1].ButtonON = false; SetSuperWeapon("SandTime"); }
                break;
            // The next four states only close both side menus and pass control to the overlay
            // screen handled in GameMenuUpdate.
            case "ReGame":
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = false;
                Main.MenuStatus = "NewGame";
                break;
            case "MenuOptions":
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = false;
                Main.MenuLobbyStatus = "MenuOptions";
                break;
            case "LevelMenu":
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = false;
                Main.MenuLobbyStatus = "MenuSelectLevel";
                break;
            case "Trophy":
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = false;
                Main.MenuLobbyStatus = "MenuTrophy";
                break;
            case "GameOver":
                // Loss sequence. On the first frame GameOver is still true, so music stops. The
                // floor is then raised by 4 × Main.Timer per frame until its y reaches 0, with the
                // rolling sound kept going.
                Boiler.MissileAnim();
                Stim.MissileAnim();
                Main.BoilerSoundOn(false);
                ExplosionHide(false);
                ScoreTextHide(false);
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = false;
                if (GameOver) { Main.Source.audio.Stop(); Main.MusicOn = false; }

                if (mFlore.MenuPosCurent.y < 0) {
                    GameMapMoveProgressY = Main.Timer * 4;
                    MapDowned();
                    if (Main.Source5.audio.isPlaying == false) Main.SoundWeapon("rolling");
                }
                else {
                    // GameOver serves as a one-frame latch here: the floor-down sound plays once,
                    // and the game-over screen opens only after that sound has finished on
                    // Source5.
                    if (GameOver) { Main.Source5.audio.Stop(); Main.SoundWeapon("FlorDown"); }
                    GameOver = false;
                    if (Main.Source5.audio.isPlaying == false) { Main.MenuLobbyStatus = "MenuGameOver"; Main.SoundWeapon("GameOver"); }
                }
                break;
            case "GameWin":
                // Win sequence. The map keeps updating for the first 100 effect frames, and the
                // floor is lowered by 4 × Main.Timer per frame until its y is -11 or less.
                Boiler.MissileAnim();
                Stim.MissileAnim();
                Main.BoilerSoundOn(false);
                if (CountEffect < 100) GameMapUpdate();
                if (CountEffect < 100) MapUpdate();
                ExplosionHide(false);
                ScoreTextHide(false);
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = false;
                if (GameWin) { Main.Source.audio.Stop(); Main.MusicOn = false; }

                if (mFlore.MenuPosCurent.y > -11) {
                    GameMapMoveProgressY = -Main.Timer * 4;
                    MapDowned();
                    if (Main.Source5.audio.isPlaying == false) Main.SoundWeapon("rolling");
                }
                else {
                    // GameWin works as the same kind of one-frame latch, starting the salute sound
                    // once when the floor stops.
                    if (GameWin) { Main.Source5.audio.Stop(); Main.SoundWeapon("GameWinSalut"); }
                    GameWin = false;
                    //----------------EFECT----------------
                    if (CountEffect < 400 && !Main.MouseClick) {
                        // Each of the six star slots is refilled only while it is null. Gold and
                        // even slots spawn when Trigger is true, odd slots when it is false.
                        // Random.Range with integer bounds gives x and y in -5 to 4.
                        if (EffectStar == null && Trigger) {
                            EffectStar = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsGold"));
                            EffectStar.renderer.material = Main.mMat.MatEffect[6];
                            EffectStar.transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), -5f);
                        }
                        if (EffectStar1 == null && !Trigger) {
                            EffectStar1 = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsSilver"));
                            EffectStar1.renderer.material = Main.mMat.MatEffect[7];
                            EffectStar1.transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), -5f);
                        }
                        if (EffectStar2 == null && Trigger) {
                            EffectStar2 = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsSilver1"));
                            EffectStar2.renderer.material = Main.mMat.MatEffect[8];
                            EffectStar2.transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), -5f);
                        }
                        if (EffectStar3 == null && !Trigger) {
                            EffectStar3 = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsSilver1"));
                            EffectStar3.renderer.material = Main.mMat.MatEffect[9];
                            EffectStar3.transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), -5f);
                        }
                        if (EffectStar4 == null && Trigger) {
                            EffectStar4 = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsSilver1"));
                            EffectStar4.renderer.material = Main.mMat.MatEffect[10];
                            EffectStar4.transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), -5f);
                        }
                        if (EffectStar5 == null && !Trigger) {
                            EffectStar5 = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsSilver1"));
                            EffectStar5.renderer.material = Main.mMat.MatEffect[11];
                            EffectStar5.transform.position = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), -5f);
                        }
                        CountEffect++;
                    }
                    else {
                        // After 400 effect frames, or as soon as the player clicks, the win sound
                        // plays once and the win screen opens.
                        if (sound) { Main.Source5.audio.Stop(); sound = false; Main.SoundWeapon("GameWin"); Main.MenuLobbyStatus = "MenuGameWin"; }
                    }
                }
                break;
            case "GameChest":
                mMenu0.MenuOpen = false;
                mMenu1.MenuOpen = false;
                Main.MenuLobbyStatus = "MenuOpenChest";
                break;
        }
        // GameMenuUpdate runs in every state, so overlay screens work whatever GameStatus is.
        GameMenuUpdate();
        mMenu0.MenuUpdate();
        mMenu1.MenuUpdate();
        DrawRectMap();
        //
        GameMissleIcon0.ButtonGO.renderer.material = Main.mMat.MatIcon[GameMissileType0];
        GameMissleIcon1.ButtonGO.renderer.material = Main.mMat.MatIcon[GameMissileType1];
        GameMissleIcon2.ButtonGO.renderer.material = Main.mMat.MatIcon[GameMissileType2];
    }
    public void GameOutinMenu() {
        // Returns to the lobby's play menu and destroys the level.
        Main.MenuStatus = "MenuLobby";
        Main.MenuLobbyStatus = "MenuPlay";
        GameDelete();
    }
    public void GameMenuUpdate() {
        // Drives the lobby overlay screen named by Main.MenuLobbyStatus. MenuHide runs first each
        // frame, and each case then shows and runs its own screen. Several cases end by setting
        // MenuStatus and calling GameDelete, which ends this Game.
        Main.mLobby.MenuHide();
        switch (Main.MenuLobbyStatus) {
            case "MenuSelectLevel":
                // Level select. The icon strip snaps to the last DelayPos entry within 5 units of
                // its current x.
                Main.mLobby.MenuFrameActive(true);
                GameScoreCount.TextShow(false);
                Main.mLobby.LobbyCurentMenu = 3;
                Main.mLobby.BackGround.MenuGO.active = true;
                Main.mLobby.ProgressAnim += Main.Timer * 0.01f;
                Main.mLobby.BackGround.MenuGO.renderer.material.SetTextureOffset("_MainTex", new Vector2(Main.mLobby.ProgressAnim, 0f));
                Main.mLobby.IconLevelActive(true);
                for (int i = 0; i < Main.mLobby.DelayPosCount; i++) {
                    float dx = Mathf.Abs(Main.mLobby.IconsLevelPackPosCurent.x - Main.mLobby.DelayPos[i]);
                    if (dx < 5) { Main.mLobby.IconsLevelPackPosStop = Main.mLobby.IconsLevelPackPosCurent; Main.mLobby.IconsLevelPackPosStop.x = Main.mLobby.DelayPos[i]; }
                }

                if (Main.MouseOn) {
                    // While dragging, the strip follows the pointer at twice the distance of
                    // MouseDown.x minus MousePoint0.x from where the drag began, and is kept at 0
                    // or above.
                    Main.mLobby.IconsLevelPackPosCurent.x = Main.mLobby.IconsLevelPackPos.x - (Main.MouseDown.x - Main.MousePoint0.x) * 2.0f;
                    if (0 > Main.mLobby.IconsLevelPackPosCurent.x) Main.mLobby.IconsLevelPackPosCurent.x = 0;
                    Main.mLobby.IconsLevelPackGO.transform.position = Main.mLobby.IconsLevelPackPosCurent;
                }
                else {
                    // On release, the strip eases toward the snap target, covering a Main.Timer ×
                    // 5 share of the gap each frame. The saved position jumps to the target so the
                    // next drag starts from it.
                    Main.mLobby.IconsLevelPackPosCurent = Vector3.Lerp(Main.mLobby.IconsLevelPackPosCurent, Main.mLobby.IconsLevelPackPosStop, Main.Timer * 5);
                    Main.mLobby.IconsLevelPackPos = Main.mLobby.IconsLevelPackPosStop;
                    Main.mLobby.IconsLevelPackGO.transform.position = Main.mLobby.IconsLevelPackPosCurent;
                }
                // x is kept between 0 and 83 in every frame, whether dragging or not.
                if (83 < Main.mLobby.IconsLevelPackPosCurent.x) Main.mLobby.IconsLevelPackPosCurent.x = 83;
                if (0 > Main.mLobby.IconsLevelPackPosCurent.x) Main.mLobby.IconsLevelPackPosCurent.x = 0;
                Main.mLobby.IconsLevelPackGO.transform.position = Main.mLobby.IconsLevelPackPosCurent;

                // Only icons with IconLevelStatus above 0 are updated, so only those can be
                // picked. Picking one sets the level and starts a new game.
                for (int i = 0; i < Main.mLobby.LobbyIconLevelPackCount; i++) {
                    Main.mLobby.LobbyIconLevelPack[i].IconLevelActive = true;
                    if (Main.mLobby.LobbyIconLevelPack[i].IconLevelStatus > 0) {
                        Main.mLobby.LobbyIconLevelPack[i].IconLevelUpdate();
                        if (Main.mLobby.LobbyIconLevelPack[i].IconLevelON) {
                            Main.mLobby.LobbyIconLevelPack[i].IconLevelON = false;
                            Main.CurentLivel = Main.mLobby.LobbyIconLevelPack[i].IconLevelIndx;
                            Main.MenuStatus = "NewGame";
                            Main.MenuLobbyStatus = "MenuCloseAll";
                            Main.mLobby.MenuFrameActive(false);
                            GameDelete();
                        }
                    }
                }
                if (Main.mLobby.ButtonBack.ButtonON) {
                    Main.mLobby.ButtonBack.ButtonON = false;
                    Main.mLobby.IconLevelActive(false);
                    Main.mLobby.MenuFrameActive(false);
                    GameOutinMenu();
                }
                if (Main.mLobby.ButtonTrophy.ButtonON) {
                    // The trophy button switches GameStatus to Trophy, whose case hands control to
                    // MenuTrophy on the next frame.
                    Main.mLobby.ButtonTrophy.ButtonON = false; Main.GameStatus = "Trophy"; Main.MenuLobbyStatus = "MenuCloseAll";
                    Main.mLobby.ButtonBack.ButtonON = false;
                    Main.mLobby.IconLevelActive(false);
                    Main.mLobby.MenuFrameActive(false);
                }
                break;
            case "MenuTrophy":
                // Trophy screen. Its snap target is the last TrophyMenuPosX entry for which the
                // current x minus the entry is below 6. A drag moves it as on the level screen but
                // within -12 to 12.
                Main.mLobby.MenuFrameActive(true);
                Main.mLobby.LobbyCurentMenu = 5;
                Main.mLobby.MenuTrophyActive(true);
                for (int i = 0; i < Main.mLobby.TrophyMenuPosX.Length; i++) {
                    if ((Main.mLobby.LobbyMenu[5].MenuPosCurent.x - Main.mLobby.TrophyMenuPosX[i]) < 6) {
                        Main.mLobby.TrophyMenuPosStop = Main.mLobby.LobbyMenu[5].MenuPosCurent;
                        Main.mLobby.TrophyMenuPosStop.x = Main.mLobby.TrophyMenuPosX[i];

                    }
                }
                if (Main.MouseOn) {
                    Main.mLobby.LobbyMenu[5].MenuPosCurent.x = Main.mLobby.LobbyMenu[5].MenuPos.x - (Main.MouseDown.x - Main.MousePoint0.x) * 2.0f;
                    if (-12 > Main.mLobby.LobbyMenu[5].MenuPosCurent.x) Main.mLobby.LobbyMenu[5].MenuPosCurent.x = -12;
                    if (12 < Main.mLobby.LobbyMenu[5].MenuPosCurent.x) Main.mLobby.LobbyMenu[5].MenuPosCurent.x = 12;
                    Main.mLobby.LobbyMenu[5].MenuGO.transform.position = Main.mLobby.LobbyMenu[5].MenuPosCurent;
                }
                else {
                    Main.mLobby.LobbyMenu[5].MenuPosCurent = Vector3.Lerp(Main.mLobby.LobbyMenu[5].MenuPosCurent, Main.mLobby.TrophyMenuPosStop, Main.Timer * 5);
                    Main.mLobby.LobbyMenu[5].MenuPos = Main.mLobby.TrophyMenuPosStop;
                    Main.mLobby.LobbyMenu[5].MenuGO.transform.position = Main.mLobby.LobbyMenu[5].MenuPosCurent;
                }
                Main.mLobby.IconPazzleComlite1.IconActive = Main.PazzleComlite1;
                Main.mLobby.IconPazzleComlite1.IconActiveUpdate();
                Main.mLobby.IconPazzleComlite2.IconActive = Main.PazzleComlite2;
                Main.mLobby.IconPazzleComlite2.IconActiveUpdate();
                Main.mLobby.IconPazzleComlite3.IconActive = Main.PazzleComlite3;
                Main.mLobby.IconPazzleComlite3.IconActiveUpdate();
                if (Main.mLobby.ButtonBack.ButtonON) {
                    Main.mLobby.ButtonBack.ButtonON = false;
                    Main.mLobby.MenuTrophyActive(false);
                    Main.GameStatus = "LevelMenu";
                    Main.mLobby.MenuCloseAll();
                }
                break;
            case "MenuOptions":
                // Options screen. Back returns to Pause, and the two sliders set the volumes.
                Main.mLobby.MenuFrameActive(true);
                GameScoreCount.TextShow(false);
                Main.mLobby.LobbyCurentMenu = 4;

                if (Main.mLobby.ButtonBack.ButtonON) {
                    Main.mLobby.ButtonBack.ButtonON = false;
                    Main.GameStatus = "Pause";
                    Main.MenuLobbyStatus = "MenuCloseAll";
                }
                if (Main.mLobby.ButtonSound.ButtonToch && 1.5f > Main.CursorPos0.x && Main.CursorPos0.x > -1.5f) {
                    Main.mLobby.ButtonSound.ButtonPosCurent.x = Main.CursorPos0.x;
                    // Volume is 0.5 − 0.333 × x: x = -1.5 gives about 1.0, x = 0 gives 0.5, x =
                    // 1.3 gives about 0.07. Values of 0.1 or less mute, which happens from x ≈
                    // 1.2.
                    Main.SoundVolume = 1.5f - Main.mLobby.ButtonSound.ButtonPosCurent.x * 0.333f - 1f;
                    if (Main.SoundVolume <= 0.1f)
                        Main.SoundMute = true;
                    else
                        Main.SoundMute = false;
                }
                if (Main.mLobby.ButtonMusic.ButtonToch && 1.68f > Main.CursorPos0.x && Main.CursorPos0.x > -1.68f) {
                    Main.mLobby.ButtonMusic.ButtonPosCurent.x = Main.CursorPos0.x;
                    // The music slider uses the same formula over the wider range ±1.68, so its
                    // left end gives about 1.06.
                    Main.MusicVolume = 1.5f - Main.mLobby.ButtonMusic.ButtonPosCurent.x * 0.333f - 1f;
                    if (Main.MusicVolume <= 0.1f)
                        Main.MusicMute = true;
                    else
                        Main.MusicMute = false;
                }
                break;
            case "MenuGameOver":
                // Loss screen. The one-based level number is passed through Main.ReverseString
                // before display. Replay starts a new game, and Select Level goes back through the
                // LevelMenu state without deleting the game.
                Main.mLobby.MenuFrameActive(true);
                GameScoreCount.TextShow(false);
                LevelNum.TextText = Main.ReverseString((Main.CurentLivel + 1).ToString());
                LevelNum.TextGO.transform.position = LevelNum.TextPos + new Vector3(-0.5f, 0.5f, -5);
                LevelNum.TextCountUpdate();
                LevelNum.TextShow(true);
                Main.mLobby.LobbyCurentMenu = 8;
                if (Main.mLobby.ButtonRegame.ButtonON) {
                    Main.Source5.audio.Stop();
                    Main.mLobby.ButtonRegame.ButtonON = false; Main.MenuStatus = "NewGame"; Main.MenuLobbyStatus = "MenuCloseAll"; LevelNum.TextShow(false);
                    GameDelete();
                }
                if (Main.mLobby.ButtonSelectLevel.ButtonON) {
                    Main.Source5.audio.Stop();
                    Main.mLobby.ButtonSelectLevel.ButtonON = false; Main.GameStatus = "LevelMenu"; Main.MenuLobbyStatus = "MenuCloseAll"; LevelNum.TextShow(false);
                }
                break;
            case "MenuGameWin":
                Main.mLobby.MenuFrameActive(true);
                bool CountedUp = false;
                GameScoreCount.TextShow(false);
                LevelNum.TextText = Main.ReverseString((Main.CurentLivel + 1).ToString());
                LevelNum.TextGO.transform.position = LevelNum.TextPos + new Vector3(0f, 0f, -5);
                LevelNum.TextCountUpdate();
                LevelNum.TextShow(true);
                Main.mLobby.LobbyCurentMenu = 9;
                // Count-up of the win score. While ForKeyCount has not passed ScoreCount, it grows
                // by a hundredth of ScoreCount each frame: a score of 2000 rises 20 per frame and
                // reaches 2000 after 100 frames.
                if (Main.ScoreCount >= ForKeyCount) ForKeyCount += Main.ScoreCount / 100;
                MenuWinScore.CountUpdate((int)ForKeyCount);
                MenuWinScore.TextShow(true);

                // Each key appears once, when the count passes its threshold. Its object's active
                // flag guards against a second award, and KeyCount grows by one per key.
                if (ForKeyCount > MapScore2 && !Main.mLobby.KeyGold.ButtonGO.active) { Main.Sound("2"); Main.mLobby.KeyGold.ButtonGO.active = true; KeyCount++; }
                if (ForKeyCount > MapScore1 && !Main.mLobby.KeySilver.ButtonGO.active) { Main.Sound("2"); Main.mLobby.KeySilver.ButtonGO.active = true; KeyCount++; }
                if (ForKeyCount > MapScore0 && !Main.mLobby.KeyCoper.ButtonGO.active) { Main.Sound("2"); Main.mLobby.KeyCoper.ButtonGO.active = true; KeyCount++; }
                if (Main.ScoreCount <= ForKeyCount) CountedUp = true;
                // A click jumps the count straight to the final score, but only once the count has
                // passed 1000.
                if (Main.MouseClick && ForKeyCount > 1000.0f) ForKeyCount = Main.ScoreCount;
                // Replay and Next are honoured only after the count has reached the score. Before
                // that, their presses are cleared each frame and lost.
                if (CountedUp) {
                    if (Main.mLobby.ButtonRegame.ButtonON) {
                        Main.mLobby.ButtonRegame.ButtonON = false;
                        Main.MenuStatus = "NewGame";
                        Main.MenuLobbyStatus = "MenuCloseAll";
                        LevelNum.TextShow(false);
                        GameDelete();
                    }

                    if (Main.mLobby.ButtonNextLevel.ButtonON) {
                        Main.mLobby.ChestCoper.ButtonON = false; Main.mLobby.ChestSilver.ButtonON = false; Main.mLobby.ChestGold.ButtonON = false;
                        Main.mLobby.IconCoper.IconActive = false;
                        Main.mLobby.IconSilver.IconActive = false;
                        Main.mLobby.IconGold.IconActive = false;
                        Main.mLobby.IconCoper.IconUpdate();
                        Main.mLobby.IconSilver.IconUpdate();
                        Main.mLobby.IconGold.IconUpdate();
                        Main.mLobby.ButtonNextLevel.ButtonON = false; Main.GameStatus = "GameChest"; Main.MenuLobbyStatus = "MenuCloseAll";
                        // Stores the best key reached for the level as 2, 3 or 4. Each test only
                        // raises the stored value, never lowers it.
                        if (Main.mLobby.KeyCoper.ButtonGO.active && Main.StatusMap[Main.CurentLivel] <= 2) Main.StatusMap[Main.CurentLivel] = 2;
                        if (Main.mLobby.KeySilver.ButtonGO.active && Main.StatusMap[Main.CurentLivel] <= 3) Main.StatusMap[Main.CurentLivel] = 3;
                        if (Main.mLobby.KeyGold.ButtonGO.active && Main.StatusMap[Main.CurentLivel] <= 4) Main.StatusMap[Main.CurentLivel] = 4;
                        LevelNum.TextShow(false);
                        MenuWinScore.TextShow(false);
                        dTimer = 0;
                    }
                }
                else {
                    Main.mLobby.ButtonRegame.ButtonON = false;
                    Main.mLobby.ButtonNextLevel.ButtonON = false;
                }
                break;
            case "MenuOpenChest":
                //---
                Main.mLobby.MenuFrameActive(true);
                // Chest screen. The chest buttons are activated once, and each super weapon count
                // is capped at 5 every frame, so an award that lifts a count to 6 is trimmed back
                // on the next frame.
                if (!Main.mLobby.ChestCoper.ButtonActive) { Main.mLobby.ChestCoper.ButtonActive = true; Main.mLobby.ChestCoper.ButtonUpdate(); }
                if (!Main.mLobby.ChestSilver.ButtonActive) { Main.mLobby.ChestSilver.ButtonActive = true; Main.mLobby.ChestSilver.ButtonUpdate(); }
                if (!Main.mLobby.ChestGold.ButtonActive) { Main.mLobby.ChestGold.ButtonActive = true; Main.mLobby.ChestGold.ButtonUpdate(); }
                GameScoreCount.TextShow(false);
                Main.mLobby.LobbyCurentMenu = 10;
                if (Main.BarrelChemicalsCount > 5) Main.BarrelChemicalsCount = 5;
                if (Main.BarrelDynamiteCount > 5) Main.BarrelDynamiteCount = 5;
                if (Main.BowlingCount > 5) Main.BowlingCount = 5;
                if (Main.LightCount > 5) Main.LightCount = 5;
                if (Main.SandTimeCount > 5) Main.SandTimeCount = 5;
                // Chests respond only while a key is left and the contents have been rolled.
                // Opening a chest hides the key of the same tier and spends one key.
                if (KeyCount > 0 && ChestDrop) {
                    if (!CoperOpened) Main.mLobby.ChestCoper.ButtonUpdate();
                    if (!SilverOpened) Main.mLobby.ChestSilver.ButtonUpdate();
                    if (!GoldOpened) Main.mLobby.ChestGold.ButtonUpdate();
                    if (Main.mLobby.ChestCoper.ButtonON && !CoperOpened) {
                        ChestCoperOpen = true; CoperOpened = true;
                        Main.mLobby.KeyCoper.ButtonGO.active = false; Main.Sound("1"); KeyCount--;
                    }
                    if (Main.mLobby.ChestSilver.ButtonON && !SilverOpened) {
                        ChestSilverOpen = true; SilverOpened = true;
                        Main.mLobby.KeySilver.ButtonGO.active = false; Main.Sound("1"); KeyCount--;
                    }
                    if (Main.mLobby.ChestGold.ButtonON && !GoldOpened) {
                        ChestGoldOpen = true; GoldOpened = true;
                        Main.mLobby.KeyGold.ButtonGO.active = false; Main.Sound("1"); KeyCount--;
                    }
                }
                // Rolls the contents of all three chests once. With PlaceRoll below 50 and no
                // reward yet taken on this level, the loop searches for a reward the player does
                // not own; otherwise all three chests get super weapons.
                if (!ChestDrop) {
                    bool Drawing = true;
                    bool GaveUp = false;
                    int PlaceRoll = UnityEngine.Random.Range(0, 100);
                    int Roll = UnityEngine.Random.Range(0, 100); int Draws = 0; int Drop = 0;
                    if (PlaceRoll < 50 && !GaveUp && Main.RewardMap[Main.CurentLivel] < 1) {
                        while (Drawing) {
                            if (Main.CurentLivel <= 11) {
                                if (!Main.LiteVersion) {
                                    // With Roll between 21 and 30, none of these ranges applies, and
                                    // rewardType keeps its previous value.
                                    if (Roll <= 20) rewardType = UnityEngine.Random.Range(24, 41);
                                    if (Roll > 30) rewardType = UnityEngine.Random.Range(12, 24);
                                    if (Roll > 40) rewardType = UnityEngine.Random.Range(0, 12);
                                }
                                else {
                                    rewardType = UnityEngine.Random.Range(0, 12);
                                }
                            }
                            // Roll is drawn once before the loop, so the band of reward types
                            // stays fixed and only the type within it is re-drawn. On levels
                            // 12–23, Roll 0–20 gives 24–40, 31–40 gives 0–11 and 41–99 gives
                            // 12–23.
                            if (Main.CurentLivel > 11 && Main.CurentLivel < 24) {
                                if (Roll <= 20) rewardType = UnityEngine.Random.Range(24, 41);
                                if (Roll > 30) rewardType = UnityEngine.Random.Range(0, 12);
                                if (Roll > 40) rewardType = UnityEngine.Random.Range(12, 24);
                            }
                            if (Main.CurentLivel > 24) {
                                // Above level 24 the bands are reversed: Roll 0–20 gives 0–11,
                                // 31–40 gives 12–23 and 41–99 gives 24–40.
                                if (Roll <= 20) rewardType = UnityEngine.Random.Range(0, 12);
                                if (Roll > 30) rewardType = UnityEngine.Random.Range(12, 24);
                                if (Roll > 40) rewardType = UnityEngine.Random.Range(24, 41);
                            }
                            // A type not yet owned gives Drop 5. After more than 100 draws, or
                            // when all three Pazzle flags are set, the loop gives up with a super
                            // weapon code of 0 to 3.
                            if (Main.StatusRewards[rewardType] < 1) { Drawing = false; Drop = 5; }
                            if (Draws > 100) { Drawing = false; GaveUp = true; Drop = UnityEngine.Random.Range(0, 4); }
                            if (Main.PazzleComlite1 && Main.PazzleComlite2 && Main.PazzleComlite3) { Drawing = false; GaveUp = true; Debug.Log(Draws); Drop = UnityEngine.Random.Range(0, 4); }
                            Draws++;
                       }
                        // A fresh roll picks which chest holds Drop: 0–33 copper, 34–66 silver,
                        // 67–99 gold. The gold test comes after the silver one and overrides it.
                        // The other two chests get random codes of 0 to 4.
                        Roll = UnityEngine.Random.Range(0, 100);
                        if (Roll <= 33) {
                            ChestCoperDrop = Drop;
                            ChestSilverDrop = UnityEngine.Random.Range(0, 5);
                            ChestGoldDrop = UnityEngine.Random.Range(0, 5);
                        }
                        if (Roll > 33) {
                            ChestCoperDrop = UnityEngine.Random.Range(0, 5);
                            ChestSilverDrop = Drop;
                            ChestGoldDrop = UnityEngine.Random.Range(0, 5);
                        }
                        if (Roll > 66) {
                            ChestCoperDrop = UnityEngine.Random.Range(0, 5);
                            ChestSilverDrop = UnityEngine.Random.Range(0, 5);
                            ChestGoldDrop = Drop;
                        }
                        ChestDrop = true;
                   } else {
                        // Without a reward, all three chests get codes 0 to 4. Whenever all three
                        // are equal, one is re-drawn from 0 to 3, up to six times in turn, which
                        // makes a triple less likely.
                        ChestCoperDrop = UnityEngine.Random.Range(0, 5);
                        ChestSilverDrop = UnityEngine.Random.Range(0, 5);
                        ChestGoldDrop = UnityEngine.Random.Range(0, 5);
                        if (ChestCoperDrop == ChestGoldDrop && ChestSilverDrop == ChestGoldDrop) ChestGoldDrop = UnityEngine.Random.Range(0, 4);
                        if (ChestGoldDrop == ChestCoperDrop && ChestSilverDrop == ChestCoperDrop) ChestCoperDrop = UnityEngine.Random.Range(0, 4);
                        if (ChestCoperDrop == ChestSilverDrop && ChestGoldDrop == ChestSilverDrop) ChestSilverDrop = UnityEngine.Random.Range(0, 4);
                        if (ChestCoperDrop == ChestGoldDrop && ChestSilverDrop == ChestGoldDrop) ChestGoldDrop = UnityEngine.Random.Range(0, 4);
                        if (ChestGoldDrop == ChestCoperDrop && ChestSilverDrop == ChestCoperDrop) ChestCoperDrop = UnityEngine.Random.Range(0, 4);
                        if (ChestCoperDrop == ChestSilverDrop && ChestGoldDrop == ChestSilverDrop) ChestSilverDrop = UnityEngine.Random.Range(0, 4);
                        ChestDrop = true;
                    }
                }
                // Handles an opened chest once. The icon shows the prize and only this chest's
                // icon is active. Codes 0 to 4 add one Light, SandTime, Bowling, BarrelChemicals
                // or BarrelDynamite; code 5 marks the reward as owned and the level's reward as
                // taken.
                if (ChestCoperOpen) {
                    ChestCoperOpen = false;
                    Main.mLobby.ChestCoper.ButtonToch = true;
                    Main.mLobby.ChestCoper.ButtonUpdate();
                    if (ChestCoperDrop == 0) { Main.mLobby.IconCoper.IconTex = (Texture)Resources.Load("SuperWeaponIcon/Light"); Main.LightCount++; }
                    if (ChestCoperDrop == 1) { Main.mLobby.IconCoper.IconTex = (Texture)Resources.Load("SuperWeaponIcon/SandTime"); Main.SandTimeCount++; }
                    if (ChestCoperDrop == 2) { Main.mLobby.IconCoper.IconTex = (Texture)Resources.Load("SuperWeaponIcon/Bowling"); Main.BowlingCount++; }
                    if (ChestCoperDrop == 3) { Main.mLobby.IconCoper.IconTex = (Texture)Resources.Load("SuperWeaponIcon/BarrelChemicals"); Main.BarrelChemicalsCount++; }
                    if (ChestCoperDrop == 4) { Main.mLobby.IconCoper.IconTex = (Texture)Resources.Load("SuperWeaponIcon/BarrelDynamite"); Main.BarrelDynamiteCount++; }
                    if (ChestCoperDrop == 5) {
                        Main.mLobby.IconCoper.IconTex = Main.mMat.MatRewards0[rewardType].mainTexture;
                        Main.StatusRewards[rewardType] = 1;
                        Main.RewardMap[Main.CurentLivel] = 1;
                    }
                    Main.mLobby.IconCoper.IconPos = new Vector3(0, 0, -5.5f);
                    Main.mLobby.IconCoper.IconActive = true;
                    Main.mLobby.IconSilver.IconActive = false;
                    Main.mLobby.IconGold.IconActive = false;
                    Main.mLobby.IconGlow.IconActive = true;
                    Main.mLobby.IconCoper.IconUpdate();
                    Main.mLobby.IconSilver.IconUpdate();
                    Main.mLobby.IconGold.IconUpdate();
                    Main.mLobby.IconGlow.IconUpdate();

                }
                if (ChestSilverOpen) {
                    ChestSilverOpen = false;
                    Main.mLobby.ChestSilver.ButtonToch = true;
                    Main.mLobby.ChestSilver.ButtonUpdate();
                    if (ChestSilverDrop == 0) { Main.mLobby.IconSilver.IconTex = (Texture)Resources.Load("SuperWeaponIcon/Light"); Main.LightCount++; }
                    if (ChestSilverDrop == 1) { Main.mLobby.IconSilver.IconTex = (Texture)Resources.Load("SuperWeaponIcon/SandTime"); Main.SandTimeCount++; }
                    if (ChestSilverDrop == 2) { Main.mLobby.IconSilver.IconTex = (Texture)Resources.Load("SuperWeaponIcon/Bowling"); Main.BowlingCount++; }
                    if (ChestSilverDrop == 3) { Main.mLobby.IconSilver.IconTex = (Texture)Resources.Load("SuperWeaponIcon/BarrelChemicals"); Main.BarrelChemicalsCount++; }
                    if (ChestSilverDrop == 4) { Main.mLobby.IconSilver.IconTex = (Texture)Resources.Load("SuperWeaponIcon/BarrelDynamite"); Main.BarrelDynamiteCount++; }
                    if (ChestSilverDrop == 5) {
                        Main.mLobby.IconSilver.IconTex = Main.mMat.MatRewards0[rewardType].mainTexture;
                        Main.StatusRewards[rewardType] = 1;
                        Main.RewardMap[Main.CurentLivel] = 1;
                    }
                    Main.mLobby.IconSilver.IconPos = new Vector3(0, 0, -5.5f);
                    Main.mLobby.IconCoper.IconActive = false;
                    Main.mLobby.IconSilver.IconActive = true;
                    Main.mLobby.IconGold.IconActive = false;
                    Main.mLobby.IconGlow.IconActive = true;
                    Main.mLobby.IconCoper.IconUpdate();
                    Main.mLobby.IconSilver.IconUpdate();
                    Main.mLobby.IconGold.IconUpdate();
                    Main.mLobby.IconGlow.IconUpdate();
                }
                if (ChestGoldOpen) {
                    ChestGoldOpen = false;
                    Main.mLobby.ChestGold.ButtonToch = true;
                    Main.mLobby.ChestGold.ButtonUpdate();
                    if (ChestGoldDrop == 0) { Main.mLobby.IconGold.IconTex = (Texture)Resources.Load("SuperWeaponIcon/Light"); Main.LightCount++; }
                    if (ChestGoldDrop == 1) { Main.mLobby.IconGold.IconTex = (Texture)Resources.Load("SuperWeaponIcon/SandTime"); Main.SandTimeCount++; }
                    if (ChestGoldDrop == 2) { Main.mLobby.IconGold.IconTex = (Texture)Resources.Load("SuperWeaponIcon/Bowling"); Main.BowlingCount++; }
                    if (ChestGoldDrop == 3) { Main.mLobby.IconGold.IconTex = (Texture)Resources.Load("SuperWeaponIcon/BarrelChemicals"); Main.BarrelChemicalsCount++; }
                    if (ChestGoldDrop == 4) { Main.mLobby.IconGold.IconTex = (Texture)Resources.Load("SuperWeaponIcon/BarrelDynamite"); Main.BarrelDynamiteCount++; }
                    if (ChestGoldDrop == 5) {
                        Main.mLobby.IconGold.IconTex = Main.mMat.MatRewards0[rewardType].mainTexture;
                        Main.StatusRewards[rewardType] = 1;
                        Main.RewardMap[Main.CurentLivel] = 1;
                    }
                    Main.mLobby.IconGold.IconPos = new Vector3(0, 0, -5.5f);
                    Main.mLobby.IconCoper.IconActive = false;
                    Main.mLobby.IconSilver.IconActive = false;
                    Main.mLobby.IconGold.IconActive = true;
                    Main.mLobby.IconGlow.IconActive = true;
                    Main.mLobby.IconCoper.IconUpdate();
                    Main.mLobby.IconSilver.IconUpdate();
                    Main.mLobby.IconGold.IconUpdate();
                    Main.mLobby.IconGlow.IconUpdate();
                }

                // Once no keys remain, dTimer runs. After it reaches 1, the chest screen is
                // cleared, the next level is requested through Main.MenuStatus and this level is
                // deleted.
                if (KeyCount <= 0) {
                    dTimer += Main.Timer;
                }

                if (KeyCount <= 0 && dTimer >= 1) {
                    if (eReward != null) GameObject.Destroy(eReward);
                    Main.Source5.audio.Stop();
                    Main.mLobby.KeyCoper.ButtonActive = false; Main.mLobby.KeySilver.ButtonActive = false; Main.mLobby.KeyGold.ButtonActive = false;
                    Main.mLobby.ChestCoper.ButtonON = false; Main.mLobby.ChestSilver.ButtonON = false; Main.mLobby.ChestGold.ButtonON = false;
                    Main.mLobby.IconCoper.IconActive = false;
                    Main.mLobby.IconSilver.IconActive = false;
                    Main.mLobby.IconGold.IconActive = false;
                    Main.mLobby.IconGlow.IconActive = false;
                    Main.mLobby.IconCoper.IconUpdate();
                    Main.mLobby.IconSilver.IconUpdate();
                    Main.mLobby.IconGold.IconUpdate();
                    Main.mLobby.IconGlow.IconUpdate();

                    Main.mLobby.ChestCoper.ButtonActive = false; Main.mLobby.ChestCoper.ButtonUpdate();
                    Main.mLobby.ChestSilver.ButtonActive = false; Main.mLobby.ChestSilver.ButtonUpdate();
                    Main.mLobby.ChestGold.ButtonActive = false; Main.mLobby.ChestGold.ButtonUpdate();
                    Main.mLobby.ButtonNextLevel.ButtonON = false; Main.MenuStatus = "NextLevel"; Main.MenuLobbyStatus = "MenuCloseAll";
                    GameDelete();
   
                }
                break;


            case "MenuCloseAll":
                // Closes every lobby screen and its frame, leaving the game view visible.
                Main.mLobby.MenuCloseAll();
                Main.mLobby.MenuFrameActive(false);
                break;


        }

    }
    public void GameCheck() {
        // Turns the flags set by MapUpdate and GameBlockCheckFree into the matching status. The
        // frame offset is zeroed when the loss begins.
        if (GameOver) {
            Main.GameStatus = "GameOver";
            //мултфильм опускание экрана
            GameMapMoveProgressY = 0;
        }
        if (GameWin) {
            Main.GameStatus = "GameWin";
        }
    }
    public void GameMapSetPos() {
        // Positions every block from MapBlockPos, then puts the floor 8.5 units below the row-0
        // block in column 5. The map must therefore be at least 6 columns wide.
        for (int y = 0; y < MapSizeY; y++) {
            for (int x = 0; x < MapSizeX; x++) {
                if (MapBlock[x, y] != null) MapBlock[x, y].BlockSetPos(MapBlockPos, -MapSizeY);
            }
        }
        mFlore.MenuPosCurent = MapBlock[5, 0].BlockPos + new Vector3(0, -8.5f, 0);
        mFlore.MenuGO.transform.position = mFlore.MenuPosCurent;
        FlorY = MapBlock[5, 0].BlockPos.y + -0.5f;
    }

    public void MapDowned() {
        // Runs in the end sequences instead of MapUpdate. It pins the side figure, gun and support
        // to fixed positions at z = 0, hides the first queue icon and the flying missile, then
        // moves every block and the floor by GameMapMoveProgressY and brings the blocks forward to
        // z = -1.2.
        GmanGO.transform.position = Main.GameCenter + new Vector3(3.2f, 4.5f, 0f);
        GameGun.GunPos.z = 0;
        GameGun.GunGO.transform.position = GameGun.GunPos;
        GunSuport.MenuPosCurent.z = 0;
        GunSuport.MenuGO.transform.position = GunSuport.MenuPosCurent;
        GameMissleIcon0.ButtonGO.active = false;
        if (GameMissile != null && GameMissile.MissileGO != null) GameMissile.MissileGO.active = false;
        for (int y = 0; y < MapSizeY; y++) {
            for (int x = 0; x < MapSizeX; x++) {
                MapBlock[x, y].BlockMoveY(GameMapMoveProgressY);
                MapBlock[x, y].BlockPos.z = -1.2f;
                MapBlock[x, y].BlockGO.transform.position = MapBlock[x, y].BlockPos;
            }
        }
        mFlore.MenuPosCurent.y += GameMapMoveProgressY;
        mFlore.MenuGO.transform.position = mFlore.MenuPosCurent;
    }

    public void MapUpdate() {
        // Runs once per play frame. It drops blocks that GameWaveCheckFree left unanchored, moves
        // and updates every block, retires down blocks that have passed the upper line, and
        // rebuilds MissileTypeCollect. It then compares the highest standing block with the
        // play-area lines.
        bool Retired = false;
        Vector3 BlockPos = new Vector3(0, 0, 0);
        MissileTypeCollectCount = 0;
        for (int i = 0; i < MissileTypeCollect.Length; i++) {
            MissileTypeCollect[i] = 0;
        }
        for (int y = 0; y < MapSizeY; y++) {
            for (int x = 0; x < MapSizeX; x++) {
                if (MapBlock[x, y] != null) {
                    // A block still marked as not fixed was not reached from row 0 by
                    // GameWaveCheckFree this frame, so it falls.
                    if (MapBlock[x, y].BlockNoFixed == true) MapBlock[x, y].BlockDown = true;
                    MapBlock[x, y].BlockMoveY(GameMapMoveProgressY);
                    MapBlock[x, y].BlockUpdate();

                    // A down block retires once it has passed the upper line. It gets a "+1"
                    // popup, which does not change Main.ScoreCount. However many retire in a
                    // frame, the sound plays once.
                    if (MapBlock[x, y].BlockPos.y > GameVectorRect[2].y && MapBlock[x, y].BlockDown && MapBlock[x, y].BlockLive) {
                        MapBlock[x, y].BlockDowned();

                        ScoreTextSet(1, "+", "Font", new Vector2(0.1f, 0.1f), MapBlock[x, y].BlockPos, -5f);
                        Retired = true;
                    }
                    // Rows are scanned upward and columns left to right, so BlockPos ends as the
                    // position of the last live standing block in the highest row that has one,
                    // the block closest to the gun.
                    if (MapBlock[x, y].BlockDown == false && MapBlock[x, y].BlockLive) BlockPos = MapBlock[x, y].BlockPos;
                    //--------missile collector---------------------------------
                    if (MapBlock[x, y].BlockPos.y > GameVectorRect[0].y && MapBlock[x, y].BlockPos.y < GameVectorRect[2].y && MapBlock[x, y].BlockDown == false && MapBlock[x, y].BlockLive && MapBlock[x, y].BlockType != 5) {
                        // The entry is written at MissileTypeCollectCount and the count then
                        // grows, so the list holds exactly this frame's matching blocks.
                        MissileTypeCollect[MissileTypeCollectCount] = MapBlock[x, y].BlockType;
                        MissileTypeCollectCount++;
                    }
                }
            }
        }

        if (Retired) Main.Sound("1");
        // Reaching the early-step line makes GameMapUpdate step now, the alarm line sets the
        // blinking alarm, and passing the upper line loses the game. With no live standing block,
        // BlockPos stays at the origin and all three tests compare the lines with y = 0.
        if (BlockPos.y <= GameVectorRect[1].y) MapDownOnRect = true;
        if (BlockPos.y >= GameVectorRect[3].y) MapDownAlarm = true;

        if (BlockPos.y > GameVectorRect[2].y) GameOver = true;
    }
    /// <summary>
    /// Runs the alarm and the map's timed rise. FrontAlarm stays shown except on frames where
    /// MapDownAlarm is set and Trigger is true; such a frame hides it and clears the flag, so it
    /// blinks while MapUpdate keeps raising the alarm.
    /// </summary>
    public void GameMapUpdate() {
        //alarm--------    
        if (MapDownAlarm && Trigger) { MapDownAlarm = false; FrontAlarm.MenuGO.active = false; }
        else { FrontAlarm.MenuGO.active = true; }
        //-------alarm------
        GameTimer += Main.Timer;
        // A step starts when the timer passes GameTimeStep + GameTimeStepDelta, or at once when
        // MapUpdate saw the map reach the early-step line. The SandTime delay is cleared so it
        // covers one step only.
        if (GameTimer > GameTimeStep + GameTimeStepDelta || MapDownOnRect) {
            MapDownOnRect = false;
            GameTimeStepDelta = 0;
            GameMapMoveY = true;
            GameTimer = 0;
        }
        #region sound laveDown
        // The quake sound plays once, 5 before the step is due. The private SoundDown flag re-arms
        // whenever the timer is below that point, and again when a step ends.
        if (GameTimer > GameTimeStep + GameTimeStepDelta - 5) {
            if (SoundDown) {
                Main.Sound("quake2"); SoundDown = false;
            }
        }
        else {
            SoundDown = true;
        }
        #endregion
        // A step raises the map by exactly one unit in total: each frame adds Main.Timer × 0.5
        // until GameMapMove reaches 1. With Main.Timer at 0.02 that is 0.01 per frame, about 100
        // frames. The floor and FlorY move with it, and MapUpdate moves the blocks by the same
        // offset.
        if (GameMapMoveY) {
            if (GameMapMove < 1) {
                GameMapMoveProgressY = Main.Timer * 0.5f;
                GameMapMove += GameMapMoveProgressY;
                GameMapY += GameMapMoveProgressY;
                mFlore.MenuPosCurent.y += GameMapMoveProgressY;
                mFlore.MenuGO.transform.position = mFlore.MenuPosCurent;
                FlorY += GameMapMoveProgressY;
            }
            else {
                // Ending the step zeroes the per-frame offset so blocks stop moving, and re-arms
                // the quake sound.
                GameMapMoveY = false; GameMapMoveProgressY = 0; GameMapMove = 0; MapBlockShake = false; SoundDown = true;
            }
        }
    }
    public void GameBlockCheckFree() {
        // Starts a flood fill from every row-0 block to mark which blocks are still anchored. When
        // none of the row-0 blocks is live, the level is won.
        bool NoneLive = true;
        for (int x = 0; x < MapSizeX; x++) {
            int y = 0;
            GameWaveCheckFree(MapBlock[x, y]);
            if (MapBlock[x, y].BlockLive) { NoneLive = false; }
        }
        if (NoneLive) GameWin = true;
    }
    public void GameButtonUpdate() {
        // Updates the pause and super weapon buttons so their ButtonON flags are fresh before
        // GameUpdate reads them.
        for (int i = 0; i < GameButtonCount; i++) {
            GameButton[i].ButtonUpdate();
        }
    }
    public void GameWaveCheckFree(Block bBlock) {
        // Depth-first walk over BlockRound. BlockCheck marks visited blocks so each is walked at
        // most once. Down blocks stop the walk, and each block reached has BlockNoFixed cleared,
        // which keeps MapUpdate from dropping it.
        if (bBlock == null) return;
        if (bBlock.BlockCheck) return;
        bBlock.BlockCheck = true;
        if (bBlock.BlockPos.y<GameVectorRect[0].y && bBlock.BlockPos.y> GameVectorRect[2].y) return;
        if (bBlock.BlockDown) return;
        bBlock.BlockNoFixed = false;
        for (int i = 0; i < 6; i++) {
            if (bBlock.BlockRound[i] != null) {
                GameWaveCheckFree(bBlock.BlockRound[i]);
            }
        }
    }
    public void ChangeWeapon() {
        // Swaps the current and next missile types; the third slot is untouched.
        int t0 = GameMissileType0;
        GameMissileType0 = GameMissileType1; GameMissileType1 = t0;
    }
    public void SetSuperWeapon(string Type) {
        // Light and SandTime change gun or timer state. The other three push a special missile to
        // the front of the queue: BarrelChemicals gives type 6, BarrelDynamite 7 and Bowling 5.
        // With queue [2, 0, 4], Bowling makes it [5, 2, 0], the old third type is dropped and the
        // stock goes down by one.
        switch (Type) {
            case "BarrelChemicals":
                if (Main.BarrelChemicalsCount > 0) { GameMissileType2 = GameMissileType1; GameMissileType1 = GameMissileType0; GameMissileType0 = 6; Main.BarrelChemicalsCount--; }
                break;
            case "BarrelDynamite":
                if (Main.BarrelDynamiteCount > 0) { GameMissileType2 = GameMissileType1; GameMissileType1 = GameMissileType0; GameMissileType0 = 7; Main.BarrelDynamiteCount--; }
                break;
            case "Bowling":
                if (Main.BowlingCount > 0) { GameMissileType2 = GameMissileType1; GameMissileType1 = GameMissileType0; GameMissileType0 = 5; Main.BowlingCount--; }
                break;
            case "Light":
                if (Main.LightCount > 0) { GunLight = true; GunLightCount = 5; Main.LightCount--; }
                break;
            case "SandTime":
                // SandTime restarts the step timer and adds 20 to the wait before the next map
                // step.
                if (Main.SandTimeCount > 0) { GameTimer = 0; GameTimeStepDelta = 20; Main.SandTimeCount--; }
                break;
        }
    }
    public void GameFireControll() {
        // Fire presses are dropped while a missile is in flight. A press when ready starts the gun
        // animation, and the missile is created only when the Gun reports GunFire, so the launch
        // waits for the animation.
        if (GameShot == false) Main.Fire = false;
        if (GameShot && Main.Fire) { Main.Fire = false; GameGun.GunAnimOn = true; }
        if (GameShot && GameGun.GunFire) { GameShot = false; GameGun.GunFire = false; GameMissileCreate(); Main.Sound("Gun"); if (GunLight) { GunLightCount--; if (GunLightCount < 0) GunLight = false; } }
        // While the gun is ready, Main.TypeShackeBlock mirrors the type about to be fired.
        if (GameShot) Main.TypeShackeBlock = GameMissileType0;
    }
    public void GameMissileCreate() {
        // Launches the front of the queue, limited in x to the play area and parented under GameGO
        // so GameDelete removes it. The queue then advances, and Main.MissileCurentType is updated
        // to the new front.
        GameMissile = new Missile(GameMissileType0);
        GameMissile.MissileGO.transform.parent = GameGO.transform;
        GameMissile.MissileMinPosX = GameVectorRect[0].x;
        GameMissile.MissileMaxPosX = GameVectorRect[2].x;
        GameMissile.MissileOn = true;
        // Types 0 to 7 all play the same launch sound.
        if (GameMissileType0 == 0) {
            Main.SoundWeapon("gPetard");
        }
        if (GameMissileType0 == 1) {
            Main.SoundWeapon("gPetard");
        }
        if (GameMissileType0 == 2) {
            Main.SoundWeapon("gPetard");
        }
        if (GameMissileType0 == 3) {
            Main.SoundWeapon("gPetard");
        }
        if (GameMissileType0 == 4) {
            Main.SoundWeapon("gPetard");
        }
        if (GameMissileType0 == 5) {
            Main.SoundWeapon("gPetard");
        }
        if (GameMissileType0 == 6) {
            Main.SoundWeapon("gPetard");
        }
        if (GameMissileType0 == 7) {
            Main.SoundWeapon("gPetard");
        }
        SelectWeaponType();
        Main.MissileCurentType = GameMissileType0;
    }
    /// <summary>
    /// Lists the colours 0..4 found in the collected part of MissileTypeCollect and feeds a random
    /// one in as the new third charge.
    /// </summary>
    public void SelectWeaponType() {

        // Colours lists each colour 0 to 4 once, in the order it first appears in the used part of
        // MissileTypeCollect. Collected types 3, 1, 3 and 0 give Colours 3, 1, 0 and a ColourCount
        // of 3.
        int[] Colours = new int[GameMissileTypeSize]; bool Listed0 = false; bool Listed1 = false; bool Listed2 = false; bool Listed3 = false; bool Listed4 = false; int ColourCount = 0;
        for (int i = 0; i < MissileTypeCollectCount; i++) {
            if (MissileTypeCollect[i] == 0 && Listed0 == false) { Listed0 = true; Colours[ColourCount] = 0; ColourCount++; }
            if (MissileTypeCollect[i] == 1 && Listed1 == false) { Listed1 = true; Colours[ColourCount] = 1; ColourCount++; }
            if (MissileTypeCollect[i] == 2 && Listed2 == false) { Listed2 = true; Colours[ColourCount] = 2; ColourCount++; }
            if (MissileTypeCollect[i] == 3 && Listed3 == false) { Listed3 = true; Colours[ColourCount] = 3; ColourCount++; }
            if (MissileTypeCollect[i] == 4 && Listed4 == false) { Listed4 = true; Colours[ColourCount] = 4; ColourCount++; }
        }
        if (ColourCount > 1) {

            int NewType = Colours[UnityEngine.Random.Range(0, ColourCount)];
            // Up to five re-draws avoid a new type equal to both the current and the next slot.
            // This makes three of one colour in a row less likely, though still possible when
            // every draw repeats.
            if (GameMissileType0 == NewType && GameMissileType1 == NewType) { NewType = Colours[UnityEngine.Random.Range(0, ColourCount)]; }
            if (GameMissileType0 == NewType && GameMissileType1 == NewType) { NewType = Colours[UnityEngine.Random.Range(0, ColourCount)]; }
            if (GameMissileType0 == NewType && GameMissileType1 == NewType) { NewType = Colours[UnityEngine.Random.Range(0, ColourCount)]; }
            if (GameMissileType0 == NewType && GameMissileType1 == NewType) { NewType = Colours[UnityEngine.Random.Range(0, ColourCount)]; }
            if (GameMissileType0 == NewType && GameMissileType1 == NewType) { NewType = Colours[UnityEngine.Random.Range(0, ColourCount)]; }
            // The queue moves forward: the next type becomes current, the third becomes next, and
            // NewType fills the third slot.
            GameMissileType0 = GameMissileType1;
            GameMissileType1 = GameMissileType2;
            GameMissileType2 = NewType;
        }
        else {
            // With one colour or none listed, the whole queue is set to Colours[0], which is 0 when
            // the list is empty.
            GameMissileType0 = GameMissileType1 = GameMissileType2 = Colours[0];
        }
    }
    public void GameMissileUpdate() {
        // The missile moves only while MissileOn is set; a finished missile is kept but no longer
        // updated.
        if (GameMissile != null && GameMissile.MissileOn) {
            GameMissile.MissileUpdate();
        }
    }
    public void GameMissileControll() {
        // Resolves the flying missile against the grid once per frame. It runs only while a shot
        // is in flight; each path that ends the flight sets GameShot so the gun can fire again.
        if (GameMissile == null || GameShot) return;
        // Converts the missile position to a cell. With MapBlockPos (-4.77, -5), MapSizeY 20,
        // GameMapY 3 and the missile at (0.5, -3.2), the row is round(18.8) = 19, and odd rows are
        // shifted half a cell, so the column is round(0.5 + 4.77 − 0.5) = 5.
        int BlockIndxY = (int)Mathf.Round(GameMissile.MissilePos.y - MapBlockPos.y + MapSizeY - GameMapY);
        int BlockIndxX = (int)Mathf.Round(GameMissile.MissilePos.x - MapBlockPos.x - (BlockIndxY % 2) * 0.5f);
        // Only a live, standing block in range counts as a hit; empty cells and down blocks let
        // the missile pass. Any hit raises TargetBlockDown for the lesson.
        if (BlockIndxX < MapSizeX && BlockIndxX >= 0 && BlockIndxY < MapSizeY && BlockIndxY >= 0 && MapBlock[BlockIndxX, BlockIndxY] != null && MapBlock[BlockIndxX, BlockIndxY].BlockLive && MapBlock[BlockIndxX, BlockIndxY].BlockDown == false) {

            Main.Source5.audio.Stop();
            TargetBlockDown = true;

            // A type 5 block scores 1000 whatever hits it. It stops every missile except type 5.
            // Since its type never equals a plain missile's type, the no-match branch below also
            // runs for it and resets the combo.
            if (MapBlock[BlockIndxX, BlockIndxY].BlockType == 5) {
                Main.Sound("eGold");
                ExplosionSet(MapBlock[BlockIndxX, BlockIndxY].BlockPos, 22);
                MapBlock[BlockIndxX, BlockIndxY].BlockDown = true;
                if (GameMissile.MissileType != 5) { GameMissile.MissileOn = false; }
                if (GameMissile.MissileType != 5) { GameShot = true; }
                EffectStar = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsGold"));
                EffectStar.renderer.material = Main.mMat.MatEffect[6];
                EffectStar.transform.position = MapBlock[BlockIndxX, BlockIndxY].BlockPos + new Vector3(0, 0, -5);
                score = 1000; Main.ScoreCount += score;
                ScoreTextSet(score, "+", "Font", new Vector2(0.3f, 0.3f), MapBlock[BlockIndxX, BlockIndxY].BlockPos, -5f);
            }
            // A plain missile matching the block's colour clears the whole connected group of that
            // colour through SearchBlockTypeExplosion, which counts the blocks in CountGroupBlock.
            if (GameMissile.MissileType == MapBlock[BlockIndxX, BlockIndxY].BlockType && GameMissile.MissileType < 5) {
                if (MapBlock[BlockIndxX, BlockIndxY].BlockType == 0) { Main.Sound("eBlock"); }
                if (MapBlock[BlockIndxX, BlockIndxY].BlockType == 1) { Main.Sound("eBlock"); }
                if (MapBlock[BlockIndxX, BlockIndxY].BlockType == 2) { Main.Sound("eBlock"); }
                if (MapBlock[BlockIndxX, BlockIndxY].BlockType == 3) { Main.Sound("eBlock"); }
                if (MapBlock[BlockIndxX, BlockIndxY].BlockType == 4) { Main.Sound("eBomb"); }
                CountGroupBlock = 0;
                SearchBlockTypeExplosion(MapBlock[BlockIndxX, BlockIndxY], GameMissile.MissileType, GameVectorRect);
                score = 0;
                // Points per block grow with group size: 1 block gives 10, 2–3 give 20 each, 4–5
                // give 30, 6–7 give 40, 8 or more give 50. A group of 5 is worth 150.
                if (CountGroupBlock == 1) { score = 10 * (CountGroupBlock); }
                if (CountGroupBlock >= 2) { score = 20 * (CountGroupBlock); }
                if (CountGroupBlock >= 4) { score = 30 * (CountGroupBlock); }
                if (CountGroupBlock >= 6) { score = 40 * (CountGroupBlock); }
                if (CountGroupBlock >= 8) { score = 50 * (CountGroupBlock); }
                Vector2 PopupRect = new Vector2(0.2f, 0.2f);
                // BonusCount is the run of consecutive matching hits. From 3 up, the popup shows a
                // prefix of 2 to 5 (at counts above 2, 4, 6 and 8) and counts of 5 or more add
                // stars and a bonus sound. The points added are then multiplied by BonusCount
                // itself: with a group of 5 at BonusCount 3 the popup reads "2x150" and 450 is
                // added.
                int BonusD1 = 1;
                if (BonusCount > 2) {
                    BonusD1 = 2;
                    if (BonusCount > 4) {
                        BonusD1 = 3;
                    }
                    if (BonusCount > 6) {
                        BonusD1 = 4;
                    }
                    if (BonusCount > 8) {
                        BonusD1 = 5;
                    }
                    ScoreTextSet(score, BonusD1 + "x", "Font", PopupRect, MapBlock[BlockIndxX, BlockIndxY].BlockPos, -5f);
                }
                else {
                    ScoreTextSet(score, "+", "Font", PopupRect, MapBlock[BlockIndxX, BlockIndxY].BlockPos, -5f);
                }
                if (BonusD1 == 3) {
                    Main.Sound("bonus0");
                    EffectStar1 = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsSilver1"));
                    EffectStar1.renderer.material = Main.mMat.MatEffect[8];
                    EffectStar1.transform.position = MapBlock[BlockIndxX, BlockIndxY].BlockPos + new Vector3(0, 0, -5);
                    PopupRect = new Vector2(0.3f, 0.3f);
                }
                if (BonusD1 == 4 || BonusD1 == 5) {
                    Main.Sound("bonus1");
                    EffectStar1 = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsSilver1"));
                    EffectStar1.renderer.material = Main.mMat.MatEffect[9];
                    EffectStar1.transform.position = MapBlock[BlockIndxX, BlockIndxY].BlockPos + new Vector3(0, 0, -5);
                    Debug.Log(BonusCount);
                    PopupRect = new Vector2(0.5f, 0.5f);
                }
                score *= BonusCount;
                Main.ScoreCount += score;
                BonusCount++;
                ExplosionSet(MapBlock[BlockIndxX, BlockIndxY].BlockPos, 22);
                GameMissile.MissileOn = false;
                GameShot = true;
                GameMissile.MissileUpdate();
                // The struck block is set down after the search, so a hit that found no group
                // still takes that block out.
                MapBlock[BlockIndxX, BlockIndxY].BlockDown = true;
            }
            else {
                // A miss of colour resets the run of matching hits. The missile stops unless it is
                // type 5, and the grey explosion type 21 plays where it struck.
                BonusCount = 1;
                if (MapBlock[BlockIndxX, BlockIndxY].BlockType != 5) {Main.Source5.audio.Stop();Main.Sound("thronebreak2"); }
                if (GameMissile.MissileType != 5) { GameMissile.MissileOn = false; }
                if (GameMissile.MissileType != 5) { GameShot = true; }
                GameMissile.MissileUpdate();
                ExplosionSet(MapBlock[BlockIndxX, BlockIndxY].BlockPos, 21);
            }
            // A type 5 missile rolls on through blocks: each standing block it meets is set down
            // for 10 points, and the run of matching hits is reset.
            if (GameMissile.MissileType == 5) {
                BonusCount = 1;
                ExplosionSet(MapBlock[BlockIndxX, BlockIndxY].BlockPos, 22);
                if (!MapBlock[BlockIndxX, BlockIndxY].BlockDown) {

                    EffectStar1 = (GameObject)GameObject.Instantiate(Resources.Load("Effects/eStarsSilver1"));
                    EffectStar1.renderer.material = Main.mMat.MatEffect[7];
                    EffectStar1.transform.position = MapBlock[BlockIndxX, BlockIndxY].BlockPos + new Vector3(0, 0, -5);
                    Main.Sound("eBlock");
                    Main.ScoreCount += 10;
                    ScoreTextSet(10, "+", "Font", new Vector2(0.2f, 0.2f), MapBlock[BlockIndxX, BlockIndxY].BlockPos, -5f);
                }
                MapBlock[BlockIndxX, BlockIndxY].BlockDown = true;
            }
            //BarrelChemicals
            if (GameMissile.MissileType == 6) {
                // A type 6 missile starts the chemical sweep at the struck row, aimed at the
                // struck block's type. ChemExplosion carries it out over the following frames.
                ChemGroupCount = 0;
                BonusCount = 1;
                score = 0;
                ChemStartY = MapBlock[BlockIndxX, BlockIndxY].BlockPos.y;
                ChemType = MapBlock[BlockIndxX, BlockIndxY].BlockType;
            }
            //BarrelDynamite
            if (GameMissile.MissileType == 7) {
                // A type 7 missile clears every live standing block in the struck row, 10 points
                // each, with the explosions placed on that row's y.
                BonusCount = 1;
                int y = BlockIndxY;
                score = 0;
                for (int x = 0; x < MapSizeX; x++) {
                    if (MapBlock[x, y] != null && MapBlock[x, y].BlockLive && !MapBlock[x, y].BlockDown) { MapBlock[x, y].BlockDown = true; ExplosionSet(new Vector3(MapBlock[x, y].BlockPos.x, MapBlock[BlockIndxX, BlockIndxY].BlockPos.y, MapBlock[BlockIndxX, BlockIndxY].BlockPos.z), 22); score += 10; }
                }
                Main.ScoreCount += score;
                ScoreTextSet(score, "+", "Font", new Vector2(0.5f, 0.5f), MapBlock[BlockIndxX, BlockIndxY].BlockPos, -5f);
            }
        }
        // A missile below the play area or the floor ends as a miss. The run of matching hits is
        // reset and the gun is freed.
        if (GameMissile.MissilePos.y < GameVectorRect[0].y || GameMissile.MissilePos.y < FlorY) {
            BonusCount = 1;
            GameMissile.MissileOn = false;
            GameShot = true;
            GameMissile.MissileUpdate();
            ExplosionSet(GameMissile.MissilePos, 21);
            Main.Source5.audio.Stop();Main.Sound("thronebreak2");
        }
        // Flight time counts up only while the missile is on. After 6, the shot is ended as a
        // miss, so a missile that never hits or leaves cannot block the gun.
        if (GameMissile.MissileOn) { TimeLife += Main.Timer; }
        else TimeLife = 0;

        if (TimeLife >= 6) {
            GameMissile.MissileOn = false;
            GameShot = true;
            TimeLife = 0;
            GameMissile.MissileUpdate();
            ExplosionSet(GameMissile.MissilePos, 21);
            Main.Source5.audio.Stop();Main.Sound("thronebreak2");
        }
    }
    public void SearchBlockTypeExplosion(Block bBlock, int type, Vector3[] GameVectorRect) {
        // Depth-first walk over BlockRound. Blocks of the given type that are standing and at or
        // above the lower line are set down, counted in CountGroupBlock and given an explosion.
        // BlockCheck2 marks visited blocks so each is looked at once.
        if (bBlock == null) return;
        if (bBlock.BlockCheck2) return;
        bBlock.BlockCheck2 = true;
        if (bBlock.BlockPos.y < GameVectorRect[0].y) return;
        if (bBlock.BlockType != type) return;
        if (bBlock.BlockDown) return;
        bBlock.BlockDown = true;
        CountGroupBlock++;
        ExplosionSet(bBlock.BlockPos, 22);
        for (int i = 0; i < 6; i++) {
            if (bBlock.BlockRound[i] != null) {
                SearchBlockTypeExplosion(bBlock.BlockRound[i], type, GameVectorRect);
            }
        }
    }
    public void ChemExplosion() {
        // Clears blocks of ChemType in the row under ChemStartY, then moves ChemStartY down by 5 ×
        // Main.Timer. At 0.02 per frame that is 0.1 a frame, so each row is visited over several
        // frames. Blocks already down are skipped, so each scores its 10 points once.
        if (ChemStartY < GameVectorRect[0].y) return;
        bool Cleared = false;
        // Uses the same world-to-row formula as GameMissileControll, so a ChemStartY outside the
        // grid rows clears nothing but still keeps moving down.
        int BlockIndxY = (int)Mathf.Round(ChemStartY - MapBlockPos.y + MapSizeY - GameMapY);
        if (BlockIndxY < MapSizeY && BlockIndxY >= 0) {
            for (int x = 0; x < MapSizeX; x++) {
                if (MapBlock[x, BlockIndxY] != null && MapBlock[x, BlockIndxY].BlockDown == false && ChemType == MapBlock[x, BlockIndxY].BlockType) {
                    MapBlock[x, BlockIndxY].BlockDown = true;
                    ExplosionSet(MapBlock[x, BlockIndxY].BlockPos, 22);
                    Main.ScoreCount += 10;
                    ScoreTextSet(10, "+", "Font", new Vector2(0.2f, 0.2f), MapBlock[x, BlockIndxY].BlockPos, -5f);
                    Cleared = true;

                }
            }
            if (Cleared) { Main.Source5.audio.Stop();Main.SoundWeapon("eBlock"); Cleared = false; }
        }
        ChemStartY -= Main.Timer * 5;
    }
    //------------------TEXT EFEK-------------------------
    public void ScoreTextSet(int Score, string bonus, string Style, Vector2 rect, Vector3 pos, float Layer) {
        // Writes a popup reading bonus followed by Score into the ring. The index wraps to 0 once
        // it reaches Length − 1, so slots 0 to 98 are used in turn. Each popup is parented under
        // GameGO so GameDelete removes it.
        if (GameScoreTextCount >= GameScoreText.Length - 1) GameScoreTextCount = 0;
        GameScoreText[GameScoreTextCount] = new Text("Score-" + Score, bonus + Score, Style, rect, pos, Layer);
        GameScoreText[GameScoreTextCount].TextActive = true;
        GameScoreText[GameScoreTextCount].TextAnimProgress = 0f;
        GameScoreText[GameScoreTextCount].TextPos.z = Layer;
        GameScoreText[GameScoreTextCount].TextGO.transform.position = GameScoreText[GameScoreTextCount].TextPos;
        GameScoreText[GameScoreTextCount].TextGO.transform.parent = GameGO.transform;
        GameScoreTextCount++;
    }
    public void ScoreTextUpdate() {
        // Lets every popup in the ring run its own animation through TextUpdate.
        for (int i = 0; i < GameScoreText.Length; i++) {
            if (GameScoreText[i] != null) GameScoreText[i].TextUpdate();
        }
    }
    public void ScoreTextHide(bool Active) {
        // Shows or hides all popups, used when play stops and resumes.
        for (int i = 0; i < GameScoreText.Length; i++) {
            if (GameScoreText[i] != null) GameScoreText[i].TextShow(Active);
        }
    }
    //----------------MISSILE EXLODING---------------------
    public void ExplosionSet(Vector3 pos, int type) {
        // Starts an explosion clip of the given Missile type at pos, drawn at z = -4 in front of
        // the blocks. Slots wrap the same way as the popups, and the animation speed is set to 30.
        if (GameExplosionCount >= GameExplosion.Length - 1) GameExplosionCount = 0;
        GameExplosion[GameExplosionCount] = new Missile(type);
        GameExplosion[GameExplosionCount].MissileGO.transform.parent = GameGO.transform;
        GameExplosion[GameExplosionCount].MissileAnimSpeed = 30f;
        pos.z = -4;
        GameExplosion[GameExplosionCount].MissileGO.transform.position = pos;
        GameExplosionCount++;
    }
    public void ExplosionUpdate() {
        // Each clip plays until MissileAnimProgress reaches MissileAnimFrame − 1. Its object is
        // then destroyed and the slot freed for reuse.
        for (int i = 0; i < GameExplosion.Length; i++) {
            if (GameExplosion[i] != null) {
                if (GameExplosion[i].MissileAnimProgress < GameExplosion[i].MissileAnimFrame - 1) {
                    GameExplosion[i].MissileAnim();
                }
                else {
                    if (GameExplosion[i] != null && GameExplosion[i].MissileGO != null) GameObject.Destroy(GameExplosion[i].MissileGO);
                    GameExplosion[i] = null;
                }
            }
        }
    }
    public void ExplosionHide(bool Active) {
        // Shows or hides every running explosion. The end sequences pass false so explosions stay
        // hidden over the win and loss screens.
        for (int i = 0; i < GameExplosion.Length; i++) {
            if (GameExplosion[i] != null) {
                GameExplosion[i].MissileGO.active = Active;
            }
        }
    }
    //-------------------------------------------------
    public void GameBlockRoundCheck(Block bBlock) {
        // Links a live block to its six neighbours. Odd rows sit half a cell to the right, so the
        // cells above and below an odd row start at x and x + 1. For block (3, 2) on an even row
        // the neighbours are (2, 2), (2, 3), (3, 3), (4, 3), (3, 1) and (2, 1). Slots for cells
        // outside the grid are left as they are.
        if (bBlock == null) return;
        if (bBlock.BlockLive == false) return;
        int x = bBlock.BlockIndxX;
        int y = bBlock.BlockIndxY;
        int fx0, fx1, fx2, fx3, fx4, fx5;
        if (y % 2 > 0) {
            fx0 = x - 1; fx1 = x; fx2 = x + 1; fx3 = x + 1; fx4 = x + 1; fx5 = x;
        }
        else {
            fx0 = x - 1; fx1 = x - 1; fx2 = x; fx3 = x + 1; fx4 = x; fx5 = x - 1;
        }
        int fy0 = y, fy1 = y + 1, fy2 = y + 1, fy3 = y, fy4 = y - 1, fy5 = y - 1;
        if (fx0 < MapSizeX && fx0 >= 0 && fy0 < MapSizeY && fy0 >= 0 && MapBlock[fx0, fy0] != null) {
            bBlock.BlockRound[0] = MapBlock[fx0, fy0];
        }
        if (fx1 < MapSizeX && fx1 >= 0 && fy1 < MapSizeY && fy1 >= 0 && MapBlock[fx1, fy1] != null) {
            bBlock.BlockRound[1] = MapBlock[fx1, fy1];
        }
        if (fx2 < MapSizeX && fx2 >= 0 && fy2 < MapSizeY && fy2 >= 0 && MapBlock[fx2, fy2] != null) {
            bBlock.BlockRound[2] = MapBlock[fx2, fy2];
        }
        if (fx3 < MapSizeX && fx3 >= 0 && fy3 < MapSizeY && fy3 >= 0 && MapBlock[fx3, fy3] != null) {
            bBlock.BlockRound[3] = MapBlock[fx3, fy3];
        }
        if (fx4 < MapSizeX && fx4 >= 0 && fy4 < MapSizeY && fy4 >= 0 && MapBlock[fx4, fy4] != null) {
            bBlock.BlockRound[4] = MapBlock[fx4, fy4];
        }
        if (fx5 < MapSizeX && fx5 >= 0 && fy5 < MapSizeY && fy5 >= 0 && MapBlock[fx5, fy5] != null) {
            bBlock.BlockRound[5] = MapBlock[fx5, fy5];
        }
    }

    public void DrawRectMap() {
        // Draws the play rectangle in white each frame, then every group's outline.
        Main.DrawRect(GameVectorRect, Color.white);
        for (int i = 0; i < GameGroupCount; i++) {
            GameGroup[i].GroupDraw();
        }
    }
    public void GameInputControll() {
        // Maps the cursor to a cell with the same half-cell shift on odd rows as
        // GameMissileControll, but without the MapBlockPos offset. A mouse press there turns off
        // the block's group, and a green line links the block to the cursor.
        int BlockIndxY = (int)Mathf.Round(Main.CursorPos0.y - GameMapY);
        int BlockIndxX = (int)Mathf.Round(Main.CursorPos0.x - BlockIndxY % 2 * 0.5f);
        if (BlockIndxX < MapSizeX && BlockIndxX >= 0 && BlockIndxY < MapSizeY && BlockIndxY >= 0) {
            if (Main.KeyMouse0 && MapBlock[BlockIndxX, BlockIndxY] != null) { GameGroup[MapBlock[BlockIndxX, BlockIndxY].BlockGroup].GroupBlockOff(); }
            Debug.DrawLine(MapBlock[BlockIndxX, BlockIndxY].BlockPos, new Vector3(Main.CursorPos0.x, Main.CursorPos0.y, 0), Color.green);
        }
    }
}
