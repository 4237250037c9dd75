using UnityEngine;

/// <summary>
/// The game's materials, made once by Main.Start: lobby, GUI, side menu, charge icon, effect and
/// reward materials, the block atlas with the UV rect of each block variant and break frame, and
/// the two fonts.
/// </summary>
public class Mat
{
	public Material[] MatMenuLobby;
	public Material[] MatGui;
	public Material[] MatMenu;
	public Material[] MatIcon;
	public Material[] MatEffect;
	public Material[] MatRewards;
	public Material[] MatRewards0;
	public Material MatBlok;
	// 18 block variants, then the 8 break frames that Block reads from 18.
	public Rect[] TexBlockUV;
	public MatFont GameFont;
	public MatFont MenuFont;

	/// <summary>
	/// One font atlas: glyphs 0-9, '#', '+' and 'x' side by side, numbered as
	/// Text.StringToTextureUV numbers them.
	/// </summary>
	public class MatFont
	{
		public Material FontMat;
		public Rect[] FontUV;

		public MatFont(string TexName)
		{
			FontMat = MatNew(TexName);
			FontUV = AtlasUV(13);
		}
	}

	public Mat()
	{
		MatMenuLobby = MatLoad("MenuLobby", 15);
		MatGui = MatLoad("Gui", 15);
		MatMenu = MatLoad("Menu", 2);
		MatIcon = MatLoad("MissleIcon", 8);
		MatEffect = MatLoad("Effect", 12);
		MatRewards = MatLoad("Rewards", 41);
		MatRewards0 = MatLoad("Rewards0", 41);
		MatBlok = MatNew("Block/Block");
		TexBlockUV = AtlasUV(26);
		GameFont = new MatFont("Font/GameFont");
		MenuFont = new MatFont("Font/MenuFont");
	}

	// Textures load from Resources as "<folder>/<folder>_<i>".
	static Material[] MatLoad(string Folder, int Count)
	{
		Material[] mat = new Material[Count];
		for(int i = 0; i < Count; i++)
		{
			mat[i] = MatNew(Folder + "/" + Folder + "_" + i);
		}
		return mat;
	}

	static Material MatNew(string TexName)
	{
		Material mat = new Material(Shader.Find("Unlit/AlphaSelfIllum"));
		mat.mainTexture = (Texture) Resources.Load(TexName);
		mat.mainTextureScale = new Vector2(1, 1);
		return mat;
	}

	// Cells of one row, left to right.
	static Rect[] AtlasUV(int Count)
	{
		Rect[] uv = new Rect[Count];
		for(int i = 0; i < Count; i++)
		{
			uv[i] = new Rect((float)i / Count, 0, 1.0f / Count, 1);
		}
		return uv;
	}
}
