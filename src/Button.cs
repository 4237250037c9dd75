/*
 * Builds a clickable on-screen button from ON and OFF textures loaded by name, with a hidden
 * number label attached to it. ButtonUpdate runs per frame: it keeps the object at its layer
 * depth, recomputes its hit rectangle when it moves, and tracks a press using Main's shared mouse
 * state. ButtonON is true only on the update where a press that began inside the rectangle is
 * released inside it.
 */
using UnityEngine;

public class Button
{
    public GameObject ButtonGO;
    public bool ButtonActive;
    public Vector3 ButtonPos;
    public Vector3 ButtonCursorPos;
    public float ButtonLayer;
    public Vector3 ButtonPosCurent;
    public string ButtonName;
  
    public Vector2 ButtonRect;
    public Texture ButtonTexON;
    public Texture ButtonTexOFF;
    public Material ButtonMaterial;
    public bool ButtonON;
    public bool ButtonDown;
    public Vector3[] ButtonVectorRect;
      
    public bool ButtonScore;
    public int ButtonScoreCount;
    public Text ButtonNum;
    public bool ButtonToch;
    public Button(string ButtonName,Vector3 ButtonPos,Vector2 bRect, float ButtonLayer)
    {
        this.ButtonName = ButtonName;
        this.ButtonPos = ButtonPos;
        this.ButtonLayer = ButtonLayer;
        // The given size is halved before the hit rectangle and tile are built from it.
        ButtonRect = bRect*0.5f;
        ButtonVectorRect = Main.RectToVector3(ButtonPos, ButtonRect);
        ButtonGO = Main.CreateTile("Button_"+ButtonName, ButtonRect.x, ButtonRect.y, 0);
        ButtonTexON=(Texture)Resources.Load("Button/"+ButtonName+"_ON");
        ButtonTexOFF = (Texture)Resources.Load("Button/" + ButtonName + "_OFF");
        ButtonPos.z = ButtonLayer;
        ButtonGO.transform.position = ButtonPos;
        ButtonPosCurent = ButtonPos;
        ButtonMaterial = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
        ButtonMaterial.mainTexture =  ButtonTexOFF;
        ButtonMaterial.mainTextureScale = new Vector2(1, 1);
        ButtonGO.renderer.material = ButtonMaterial;
        ButtonGO.transform.rotation = Quaternion.AngleAxis(180, - Vector3.forward);
        // The label sits at the first corner of the hit rectangle, starts at "0" and stays hidden.
        ButtonNum = new Text("ButtonNum", "#", "Font1", new Vector2(0.2f, 0.2f), ButtonVectorRect[0], ButtonLayer);
        ButtonNum.TextText = "0";
        ButtonNum.TextCountUpdate();
        ButtonNum.TextShow(false);
        ButtonNum.TextGO.transform.parent = ButtonGO.transform;
    }
    public void ButtonUpdate()
    {
        // Inactive buttons are hidden and ignore input.
        if (!ButtonActive)
        {
            ButtonGO.active = false;
            return;
        }
       

        Main.DrawRect(ButtonVectorRect, Color.red);
        if (ButtonToch)
            ButtonGO.renderer.material.mainTexture = ButtonTexON;
        else
            ButtonGO.renderer.material.mainTexture = ButtonTexOFF;
        ButtonGO.active = true;
        ButtonPosCurent.z = ButtonLayer;
        // The hit rectangle is rebuilt only when ButtonPosCurent differs from the object's
        // position, so moving the button means changing ButtonPosCurent.
        if(ButtonGO.transform.position!=ButtonPosCurent)
        {
            ButtonGO.transform.position = ButtonPosCurent;
            ButtonVectorRect = Main.RectToVector3(ButtonPosCurent, ButtonRect);
        }
        



        if (Main.MouseOn)
        {
            // A press counts when its start point lies inside the rectangle; the sound plays only
            // when ButtonToch turns on.
            if (Main.RectContains2(ButtonVectorRect, Main.MouseDown))
            {
                if (ButtonToch == false)
                {
                    Main.Sound("Button");
                }
                ButtonToch = true;
                
            }
            // Dragging outside cancels the press and moves the stored press point to the origin,
            // so the same press does not re-arm the button on return unless the origin is inside
            // it.
            if (!Main.RectContains2(ButtonVectorRect, Main.CursorPos0))
            {
                if (ButtonToch)
                {
                    Main.MouseDown = new Vector2(0, 0);
                }
                ButtonToch = false;
            }

        }

        if (!Main.MouseOn)
        {
            // ButtonON is cleared on every update without the mouse held, so a click lasts one
            // update.
            ButtonON = false;
            if (ButtonToch)
            {
                // ButtonToch is cleared here, so the release sets ButtonON just once.
                if (Main.RectContains2(ButtonVectorRect, Main.MouseUP))
                {
                    ButtonToch = false;
                    ButtonON = true;
                    
                }
            }
        }
    }

}
