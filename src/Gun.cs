/*
 * Drives the player's gun each frame: GunUpdate advances the shared cogwheel timer, steps the
 * firing animation, redraws the aiming beams and, while Main.touchGun is set, turns the barrel
 * toward the touch point. The aim is smoothed into MouseDir, turned into GunAngle, and copied into
 * Main's GunRot, GunPos and GunDir for other code to read. GunLight turns GunDir into one straight
 * beam or three segments bouncing between GunMinX and GunMaxX.
 */
using UnityEngine;

public class Gun
{
    public GameObject GunGO;
    public Vector3 GunPos;
    public Quaternion GunRot;
    public Vector3 GunDir;
    public float GunAngle;
    public float GunAngleMax;
    public float GunAngleMin;
    public Vector3 GunMousePos;
    public bool GunAnimOn;
    public bool GunFire;
    public Texture GunText;
    public Texture[] GunTextAnim;
    public float GunAnimProgress;
    public float GunLayer;
    public bool GunLightOn;

    public float GunMinX;
    public float GunMaxX;
    public Vector3 MouseDir;

    public Line gLine0;
    public Line gLine;
    public Line gLine1;
    public Line gLine2;
    public Line gLine3;

    /// <summary>
    /// Scratch buffers for the three bounce points, reused every frame; the points are offsets from
    /// GunPos.
    /// </summary>
    float[] x = new float[3];
    float[] y = new float[3];
    Vector3[] v = new Vector3[3];

    public Gun(Vector3 GunPos,float GunLayer)
    {
        // The allowed aim range is 120 to 240 degrees, and 180 is the starting angle.
        GunAngleMax = 120f;
        GunAngleMin = 240f;
        GunAngle = 180f;
        this.GunLayer = GunLayer;
        this.GunPos = GunPos;
        GunPos.z = GunLayer;
        GunMousePos.y = 25f;
        GunGO = Main.CreateTile("Gun", 4f, 4f, 0f);
        GunGO.transform.position = GunPos;
        GunRot = Quaternion.AngleAxis(GunAngle, -Vector3.forward);
        GunGO.transform.rotation = GunRot;

        GunGO.renderer.material = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
        GunTextAnim = new Texture[7];
        GunText = (Texture)Resources.Load("Gun/Gun_0");
        GunGO.renderer.material.mainTexture = GunText;
        // Frames Gun_0 to Gun_6 fill GunTextAnim, so index 0 is the same texture as GunText.
        for (int i = 0; i < 7; i++)
        {
            GunTextAnim[i] = (Texture)Resources.Load("Gun/Gun_"+i);
        }

        gLine = new Line(10);
        gLine1 = new Line(1);
        gLine2 = new Line(2);

        Main.GunPos = GunPos;
        
        gLine0 = new Line(0);
        gLine0.LineGO.renderer.material.mainTexture = (Texture)Resources.Load("Line1");
        gLine0.lineLarge = 0.3f;
        MouseDir = GunPos.normalized;
    }

    public void GunUpdate()
    {
        Main.gGame.WheelProgress += Main.Timer;
        GunAnim();
        GunLight();
        
       if (Main.touchGun)
       {
           GunMousePos.x = Main.MousePoint0.x*1.3f;
           GunMousePos.y = Main.MousePoint0.y;
           GunMousePos.z = GunPos.z = 0;
           // Lerp with factor Timer*8.2 eases the aim toward the touch, so the barrel trails the
           // finger instead of snapping.
           MouseDir = Vector3.Lerp(MouseDir, (GunMousePos - GunPos).normalized, Main.Timer * 8.2f);
           MouseDir.z = 0;
           // Vector3.Angle is unsigned (0 to 180), so GunAngle lies in 90 to 270: straight up
           // gives 90+90=180, and up-left at 45 degrees gives 135.
           GunAngle = Vector3.Angle(MouseDir, Vector3.left) + 90;
           // Outside 120..240, the rotation, GunDir and Main's copies keep their last in-range
           // values.
           if (GunAngleMin >= GunAngle && GunAngle >= GunAngleMax)
           {
               GunRot = Quaternion.AngleAxis(GunAngle, -Vector3.forward);
               GunGO.transform.rotation = GunRot;
               Main.GunRot = GunRot;
               GunDir = MouseDir * 1;
               Main.GunPos = GunPos;
               Main.GunDir = GunDir;
           }
           Main.GunPos = GunGO.transform.position;
           Main.gGame.GunCogwheelGO.transform.rotation = Quaternion.AngleAxis(-GunAngle*5, -Vector3.forward);
           // The second cogwheel makes one full turn per unit of WheelProgress.
           Main.gGame.GunCogwheelGO1.transform.rotation = Quaternion.AngleAxis(-Main.gGame.WheelProgress * 360f, -Vector3.forward);
       }
        // Short guide beam, five units long, drawn opposite to GunDir.
        gLine0.LineUpdate(GunPos, GunPos - GunDir * 5);
    }

    public void GunLight()
    {
        // The guide beam shows only on levels below 2.
        if (Main.CurentLivel >= 2)
        {
            gLine0.LineGO.active = false;
        }
        else
        {
            gLine0.LineGO.active = true;
        }
        if (!Main.gGame.GunLight)
        {
            gLine.LineGO.active = false;
            gLine1.LineGO.active = false;
            gLine2.LineGO.active = false;
            return;
        }
        // Near the centre (160..206), one straight 15-unit beam is drawn and the bounce segments
        // are hidden.
        if (GunAngle > 160 && GunAngle < 206)
        {
            gLine.LineGO.active = true;
            gLine1.LineGO.active = false;
            gLine2.LineGO.active = false;
            gLine.LineUpdate(GunPos, GunPos + GunDir * -15);
        }
        else
        {
            gLine.LineGO.active = true;
            gLine1.LineGO.active = true;
            gLine2.LineGO.active = true;

            if (GunAngle > 206 && GunAngle <= GunAngleMin)
            {
                x[0] = GunMinX;
                y[0] = GunMinX * GunDir.y / GunDir.x;
                v[0] = new Vector3(x[0], y[0], 0f); ;

                x[1] = GunMaxX;
                // Each y is where the ray along GunDir reaches the given wall, and the walls
                // alternate; with GunMinX = -GunMaxX the points come out as y0, 3·y0 and 5·y0, a
                // mirror bounce.
                y[1] = y[0] * 2 + GunMaxX * GunDir.y / -GunDir.x;
                v[1] = new Vector3(x[1], y[1], 0f); ;

                x[2] = GunMinX;
                y[2] = y[0] * 4 + GunMinX * GunDir.y / GunDir.x;
                v[2] = new Vector3(x[2], y[2], 0f); ;
            }

            // At exactly 160 or 206 neither block runs, so v keeps the previous frame's points.
            if (GunAngle < 160 && GunAngle >= GunAngleMax)
            {
                x[0] = GunMaxX;
                y[0] = GunMaxX * GunDir.y / GunDir.x;
                v[0] = new Vector3(x[0], y[0], 0f); ;

                x[1] = GunMinX;
                y[1] = y[0] * 2 + GunMinX * GunDir.y / -GunDir.x;
                v[1] = new Vector3(x[1], y[1], 0f); ;

                x[2] = GunMaxX;
                y[2] = y[0] * 4 + GunMaxX * GunDir.y / GunDir.x;
                v[2] = new Vector3(x[2], y[2], 0f); ;
            }
            if (Main.gGame.GunLight)
            {
                gLine.LineUpdate(GunPos, GunPos + v[0]);
                gLine1.LineUpdate(GunPos + v[0], GunPos + v[1]);
                gLine2.LineUpdate(GunPos + v[1], GunPos + v[2]);
            }
        }
    }

    public void GunAnim()
    {
        if (!GunAnimOn)
        {
            return;
        }
        // This check runs before indexing, so Round never exceeds 6 and stays within the seven
        // frames; GunFire is raised once the last frame has passed.
        if (GunAnimProgress > 6)
        {
            GunFire = true;
            GunAnimOn = false;
            GunAnimProgress = 0;
            GunGO.renderer.material.mainTexture = GunText;
        }
        GunGO.renderer.material.mainTexture = GunTextAnim[(int)Mathf.Round(GunAnimProgress)];
        // Advances 15 frames per unit of Main.Timer.
        GunAnimProgress += Main.Timer * 15;
    }
}
