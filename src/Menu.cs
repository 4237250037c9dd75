using UnityEngine;

/// <summary>
/// One panel: a tile with a material that stands at its open or its closed position, and the
/// buttons set in its slots. MenuUpdate slides it toward the position MenuOpen asks for and carries
/// the buttons, whose ButtonPos are offsets from the panel.
/// </summary>
public class Menu
{
	public string MenuName;
	public GameObject MenuGO;
	public Vector2 MenuRect;
	public Vector3 MenuPosOpen;
	public Vector3 MenuPosClose;
	// Where the panel stands, and the base that a drag starts from.
	public Vector3 MenuPosCurent;
	public Vector3 MenuPos;
	public float MenuLayer;
	public float MenuSpeed;
	public bool MenuOpen;
	public Button[] MenuButton;
	// Each button's flag as its last update here left it. A flag set since then, as the Escape key
	// sets Back's, is kept through the update for the state that reads it.
	public bool[] MenuButtonON;

	public Menu(string MenuName, Material MenuMat, Vector2 MenuRect, Vector3 MenuPosOpen, Vector3 MenuPosClose, float MenuLayer, float MenuSpeed, bool MenuOpen)
	{
		this.MenuName = MenuName;
		this.MenuRect = MenuRect;
		this.MenuLayer = MenuLayer;
		this.MenuSpeed = MenuSpeed;
		this.MenuOpen = MenuOpen;
		MenuPosOpen.z = MenuLayer;
		MenuPosClose.z = MenuLayer;
		this.MenuPosOpen = MenuPosOpen;
		this.MenuPosClose = MenuPosClose;
		MenuPosCurent = MenuOpen ? MenuPosOpen : MenuPosClose;
		MenuPos = MenuPosCurent;
		MenuButton = new Button[7];
		MenuButtonON = new bool[7];

		MenuGO = Main.CreateTile("Menu_" + MenuName, MenuRect.x, MenuRect.y, 0);
		MenuGO.renderer.material = MenuMat;
		MenuGO.transform.rotation = Quaternion.AngleAxis(180, -Vector3.forward);
		MenuGO.transform.position = MenuPosCurent;
	}

	public void MenuButtonSet(Button bButton, int Slot)
	{
		MenuButton[Slot] = bButton;
	}

	public void MenuOnHide()
	{
		MenuGO.active = false;
		for(int i = 0; i < MenuButton.Length; i++)
		{
			if(MenuButton[i] != null)
			{
				MenuButton[i].ButtonActive = false;
				MenuButton[i].ButtonGO.active = false;
			}
		}
	}

	public void MenuUnHide()
	{
		MenuGO.active = true;
		for(int i = 0; i < MenuButton.Length; i++)
		{
			if(MenuButton[i] != null)
			{
				bool Pressed = MenuButton[i].ButtonON && !MenuButtonON[i];
				MenuButton[i].ButtonActive = true;
				MenuButton[i].ButtonUpdate();
				MenuButtonON[i] = MenuButton[i].ButtonON;
				if(Pressed) MenuButton[i].ButtonON = true;
			}
		}
	}

	public void MenuUpdate()
	{
		MenuPosCurent = Vector3.Lerp(MenuPosCurent, MenuOpen ? MenuPosOpen : MenuPosClose, Main.Timer * 5.0f * MenuSpeed);
		MenuGO.transform.position = MenuPosCurent;
		for(int i = 0; i < MenuButton.Length; i++)
		{
			if(MenuButton[i] != null)
			{
				MenuButton[i].ButtonPosCurent.x = MenuPosCurent.x + MenuButton[i].ButtonPos.x;
				MenuButton[i].ButtonPosCurent.y = MenuPosCurent.y + MenuButton[i].ButtonPos.y;
				MenuButton[i].ButtonUpdate();
			}
		}
	}
}
