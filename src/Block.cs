/*
 * Models one cell of a block grid. The constructor places the block in offset rows, builds its
 * tile object from Main's shared UV table and material, and maps its texture type to one of six
 * BlockType groups. BlockUpdate runs per frame: it hides dead blocks, loops the frame animation,
 * jitters shaking blocks, and makes a block flagged BlockNoFixed fall and spawn a break effect
 * once. Because BlockUpdate sets BlockNoFixed at its end, a block falls on its next update unless
 * that flag is cleared in between.
 */
using UnityEngine;

public class Block
{
    public GameObject BlockGO;
    public Vector3 BlockPos;
    public int BlockIndx;
    public int BlockIndxX;
    public int BlockIndxY;
    public float BlockIndxMoveY;
    public bool BlockCheck;
    public bool BlockCheck1;
    public bool BlockCheck2;
    public bool BlockNoFixed;
    public bool BlockDown;
    public bool BlockShake;
    public float BlockShakeTime;
    public float BlockShakeTimer;
    public Vector3 BlockShakePos;
    public bool BlockFreeH;
    public bool BlockFreeF;
    public int BlockGroup;
    public bool BlockInGroup;
    public bool BlockLive;
    public int BlockType;
    public int BlockTypeT;
    public float BlockH;
    public float BlockW;
    public float BlockTileSize;
    public float BlockAnimProgress;
    public Rect[] BlockRectAnim;
    public float BlockAnimSpeed;
    public bool BlockAnim;

    public Material BlockAnimMat;
  
    /// <summary>
    /// Only allocated here with six empty slots; nothing in this class fills them.
    /// </summary>
    public Block[] BlockRound;

    public float BlockSpeedDown;
    public GameObject BlockEffect;

    public Block(int BlockIndx, int BlockIndxX, int BlockIndxY, int BlockTypeT, int x,int y,float h ,float h2)
    {
        BlockGroup = -1;
        BlockInGroup = false;
      
        this.BlockTypeT = BlockTypeT;
        BlockTileSize = 0.1f;

        // Odd rows are shifted right by h2, e.g. x=3, y=1, h2=0.5 gives posX=3.5; a negative odd y
        // gives y % 2 = -1 in C#, shifting left instead.
        float posX = x + (y % 2) * h2;
        float posY = y;

    
        BlockLive = true;
        this.BlockIndx = BlockIndx;
        this.BlockIndxX = BlockIndxX;
        this.BlockIndxY = BlockIndxY;
        BlockPos = new Vector3(posX, posY, 0);
        BlockW = 0.5f;
        BlockH = 0.5f;
        BlockRound = new Block[6];
        // Type -1 marks an empty cell: it is created dead with BlockType -1, and the reset to 0
        // only changes the parameter so the tile can use UV entry 0.
        if (BlockTypeT == -1)
        {
            BlockLive = false;
            BlockType = -1;
            BlockTypeT = 0;
        }
   
            BlockGO = Main.CreateTileBlock("Block" + BlockIndx, BlockW, BlockH, BlockTileSize, Main.mMat.TexBlockUV[BlockTypeT]);
             BlockGO.transform.position = BlockPos;
             BlockGO.renderer.material = Main.mMat.MatBlok;
       
        // Texture types map in runs of three, 0-2 to 0 up to 15-17 to 5; for type -1 the field
        // stays -1 and the parameter 0 matches no later test, so BlockType keeps -1.
        if(this.BlockTypeT==0)
        {
           BlockType = 0;
        }
        if (BlockTypeT == 1)
        {
            BlockType = 0;
        }
        if (BlockTypeT == 2)
        {
            BlockType = 0;
        }
        if (BlockTypeT == 3)
        {
            BlockType = 1;
        }
        if (BlockTypeT == 4)
        {
            BlockType = 1;
        }
        if (BlockTypeT == 5)
        {
            BlockType = 1;
        }
         if (BlockTypeT == 6)
        {
            BlockType = 2;
        }
        if (BlockTypeT == 7)
        {
            BlockType = 2;
        }
        if (BlockTypeT == 8)
        {
            BlockType = 2;
        }
        if (BlockTypeT == 9)
        {
            BlockType = 3;
        }
        if (BlockTypeT == 10)
        {
            BlockType = 3;
        }
        if (BlockTypeT == 11)
        {
            BlockType = 3;
        }
        if (BlockTypeT == 12)
        {
            BlockType = 4;
        }
        if (BlockTypeT == 13)
        {
            BlockType = 4;
        }
        if (BlockTypeT == 14)
        {
            BlockType = 4;
        }
        if (BlockTypeT == 15)
        {
            BlockType = 5;
        }
        if (BlockTypeT == 16)
        {
            BlockType = 5;
        }
        if (BlockTypeT == 17)
        {
            BlockType = 5;
        }
  
        // The int overload excludes the maximum, giving a start frame of 0 to 6.
        BlockAnimProgress = Random.Range(0, 7);
        BlockAnim = false;
        BlockAnimSpeed = Random.Range(10.0f, 15.0f);
        // Each block gets its own material instance.
        BlockAnimMat=new Material(Shader.Find("Custom/Transparent Cutout"));
    
        BlockSpeedDown=(Random.Range(0.1f,0.2f));
        // Eight animation frames taken from UV entries 18 to 25.
        BlockRectAnim = new Rect[8];
        BlockRectAnim[0] = Main.mMat.TexBlockUV[18];
        BlockRectAnim[1] = Main.mMat.TexBlockUV[19];
        BlockRectAnim[2] = Main.mMat.TexBlockUV[20];
        BlockRectAnim[3] = Main.mMat.TexBlockUV[21];
        BlockRectAnim[4] = Main.mMat.TexBlockUV[22];
        BlockRectAnim[5] = Main.mMat.TexBlockUV[23];
        BlockRectAnim[6] = Main.mMat.TexBlockUV[24];
        BlockRectAnim[7] = Main.mMat.TexBlockUV[25];

    }
    
    /// <summary>
    /// Dead blocks are hidden and skipped every frame, so BlockDowned takes visible effect on the
    /// next update.
    /// </summary>
    public void BlockUpdate()
    {
        if (BlockLive == false)
        {
            BlockGO.active = false;
            return;

        }
        else
        {
            BlockGO.active = true;

        }
        BlockAnimate();
        if (BlockShake)
        {
            BlockShakeAnim();
        }
        
        if (BlockNoFixed)
        {
            BlockDown = true;

        }
       
        if (BlockDown)
        {

            BlockDownMove(BlockSpeedDown);
            // BlockAnim becomes true on the first falling frame, so the break effect is spawned
            // only once per block.
            if (BlockAnim == false && BlockType <= 5)
            {
                BlockEffect = (GameObject)Object.Instantiate(Resources.Load("Effects/eBlockbreak"));
                // BlockType picks the effect material, so it must be 0 to 5 here.
                BlockEffect.renderer.material = Main.mMat.MatEffect[BlockType];
                BlockEffect.renderer.material.shader = Shader.Find("Unlit/AlphaSelfIllum");
                BlockEffect.transform.position = BlockPos;
            }
            BlockAnim = true;

 
        
        }
        
        // Check flags are cleared after each update, so they must be set again before the next
        // one.
        BlockCheck = false;
        BlockCheck1 = false ;
        BlockCheck2 = false;
       
        BlockNoFixed = true;

        // Blocks of this type re-arm a 0.1 second shake on every update, so they keep shaking.
        if (BlockType == Main.TypeShackeBlock)
        {
            BlockShakeSet(0.1f);
        }

    }
    public void BlockAnimate()
    {

        if (!BlockAnim)
            return;
        // Progress is rounded to pick a frame, e.g. 6.6 rounds to 7, the last of the eight
        // entries; at 7 or more it wraps to 0 and the loop repeats.
        if (BlockAnimProgress < 7)
        {
            Main.SetTileTex(BlockGO, BlockRectAnim[(int)Mathf.Round(BlockAnimProgress)]);
            BlockAnimProgress += Main.Timer * BlockAnimSpeed;
        }
        else
        {
            BlockAnimProgress = 0;
        }
    }
    public void BlockDowned()
    {
        // Only marks the block dead and adds one to the score; hiding happens in BlockUpdate.
        BlockLive = false;
        Main.ScoreCount+=1;

    }
    public void BlockShakeSet(float time)
    {
        BlockShakeTime = time;
        BlockShake = true;
    }
    public void BlockShock()
    {
        for (int g = 0; g < 6;g++ )
        {
        }
    }
    public void BlockDownMove(float BlockMoveY)
    {
        // Adds the amount to y each call, e.g. BlockSpeedDown between 0.1 and 0.2 per update.
        BlockPos.y += BlockMoveY;
        BlockGO.transform.position = BlockPos;
    }
    public void BlockSetPos(Vector3 MapBlockPos, float BlockMoveY)
    {
        // Offsets the stored position by the map offset and then by the extra y amount.
        BlockPos += MapBlockPos;
        BlockPos.y += BlockMoveY;
        BlockGO.transform.position = BlockPos;
    }
    public void BlockMoveY(float BlockMoveY)
    {
        BlockPos.y += BlockMoveY;
        BlockGO.transform.position = BlockPos;
    }
    public void BlockShakeAnim()
    {
        // Main.Timer is accumulated until it passes BlockShakeTime, then the object snaps back to
        // BlockPos and the timer resets.
        BlockShakeTimer += Main.Timer;
        if (BlockShakeTimer > BlockShakeTime)
        {
            BlockShake = false;
            BlockGO.transform.position = BlockPos;
            BlockShakeTimer = 0;
        }
        else
        {


            // Jitters by up to 0.02 on x and y around BlockPos, leaving BlockPos itself unchanged.
            BlockShakePos = BlockPos + new Vector3(Random.Range(-0.02f, 0.02f), Random.Range(-0.02f, 0.02f), 0);
            BlockGO.transform.position = BlockShakePos;
        }
    }

  
}
