/*
 * Draws a short string or number as a row of textured glyph quads grouped under one parent object,
 * and plays a pop-up animation on the group. The constructor creates one nested Char per
 * character, each a tile from Main.CreateTileBlock with an atlas UV rectangle chosen by style, and
 * parents it to TextGO. TextCountUpdate and CountUpdate retexture the existing glyphs in place
 * without creating new ones. While TextActive is set, TextUpdate grows, holds, shrinks and lowers
 * the group. It destroys the group after one unit of accumulated Main.Timer.
 */
using UnityEngine;
using System;


public class Text
{
	// Variables
	public bool			TextActive;		// On/Off Anim	
	public GameObject	TextGO;			// MainGO
	public string		TextNameGO;		// MainNameGO
	public string		TextStyle;		// StyleImage
	public string		TextText;		// TextInfo
	// Position
	public Vector3		TextPos;
	public Vector3		TextScale;
	/// <summary>
	/// Glyph size; its x also sets the letter spacing and the smallest animated scale.
	/// </summary>
	public Vector2		TextRect;
	public float		TextLayer;		// Layer of Z
	public string[] TextString;
	public Char[] TextChar;
	public int			TextLength;
	public Vector3		TextChar0Pos;
	
	/// <summary>
	/// Distance between glyph centres: TextRect.x times SizeX.
	/// </summary>
	private float X;
	private float SizeX;
	
	private float SizeMin;
	private float SizeMax;
	private float SizeSpeed;
	
	// Анимация по Времени
	private float TextTimeAnim;
	/// <summary>
	/// Starts at 0, so the grow phase begins from zero scale.
	/// </summary>
	private float SizeCurent;
	public float Timer;	
	/// <summary>
	/// A value of 1 lays the glyphs toward +x, and -1 toward -x.
	/// </summary>
	public float Direct;
	public float TextAnimProgress;
	 
	
	// Constructor 
	public Text(string TextNameGO, string TextText, string TextStyle, Vector2 TextRect, Vector3 TextPos, float TextLayer)
	{
		this.TextNameGO = TextNameGO;
		this.TextText = TextText;
		this.TextScale = new Vector3(TextRect.x, TextRect.y, 1.0f);
		this.TextStyle = TextStyle;
		this.TextRect = TextRect;
		this.TextPos = TextPos;
		this.TextLayer = TextLayer;
		
		// Создаем объект 
		TextGO = new GameObject(TextNameGO);
		
		// Инициализация
	
		TextLength = this.TextText.Length;
		TextChar = new Char[TextLength];
		TextString = new string[TextLength];
		TextChar0Pos = TextPos;
		
		// Settings anim 
		TextTimeAnim = 1.0f;
		SizeMin = TextRect.x;
		SizeMax = 10.0f;
		// With TextTimeAnim 1 and SizeMax 10, the scale changes by 5 per unit of Main.Timer.
		SizeSpeed = (SizeMax * 0.5f / TextTimeAnim);
		
		// Any other style leaves SizeX and Direct at 0, which puts every glyph at the same point.
		switch(TextStyle)
		{
		case "Font" : 
			SizeX = 1.5f;
			Direct = 1.0f; 
		break;
		case "Font1" : 
			SizeX = 2.0f;
			Direct = 1.0f; 
		break;
		case "Font2" : 
			SizeX = 2.0f;
			Direct = -1.0f; 
		break;
		}
		// The field keeps the text reversed. The glyphs are laid out from the text as given, the
		// same order that TextCountUpdate and CountUpdate give them.
		this.TextText = Main.ReverseString(TextText);
		X = TextRect.x * SizeX;  
		// Centres the row. With TextRect.x 1, style Font and 4 characters, X is 1.5 and the glyphs
		// sit at x -2, -0.5, 1 and 2.5. With Font2, X is 2 and the row runs 3, 1, -1, -3.
		TextChar0Pos.x = -((TextLength * 0.5f * X) - TextRect.x) * Direct;
		
			
		for(int i = 0; i < TextLength; i++)
		{
			TextString[i] = TextText.Substring(i, 1);
			// Only the offset is multiplied by Direct, because TextChar0Pos.x already carries its
			// sign.
			TextChar[i] = new Text.Char(i, TextString[i], TextStyle, TextRect, TextChar0Pos + new Vector3(X * i, 0.0f, 0.0f) * Direct);
			// Ребенок для Шрифта.  этот процедурал
			TextChar[i].CharGO.transform.parent = TextGO.transform; 
		}
		// Set Position 
		TextPos.z = TextLayer;
		// The glyphs were placed before this, so moving and rotating the parent carries them
		// along. The 180° turn about z flips the whole row in x and y.
		TextGO.transform.position = TextPos;
		TextGO.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 180.0f));
	}
	
	// Update 
	public void TextUpdate()
	{	
		// Inactive text only hides its glyphs; the animation clock does not advance.
		if(!TextActive)
		{
			TextShow(false);
			return;
		} 
			TextShow(true);
			TextAnimProgress += Main.Timer;
			Timer = Main.Timer; 
			TextAnim();
	}
	
	public void TextCountUpdate()
	{
		// Each call reverses TextText in place, so the stored field alternates between the two
		// orders from call to call. TextText must not be longer than the glyph array built by the
		// constructor, or TextChar[i] is out of range.
		TextLength = TextText.Length;
		TextText =  Main.ReverseString(TextText);
		for(int i = 0; i < TextLength; i++)
		{
			if(i < TextLength)
			{
				TextChar[i].CharGO.name = "Char_" + TextChar[i].CharIndx + "-" + TextText.Substring(i, 1);
				Main.SetTileTex(TextChar[i].CharGO, StringToTextureUV(TextText.Substring(i, 1), TextStyle) );
			}
		} 
	} 
	
	public void CountUpdate(int Count)
	{
		// Digits are reversed so that index 0 holds the last digit: Count 25 with 4 glyphs gives
		// 5, 2, #, #.
		TextText = Main.ReverseString(Count.ToString());
		int stcount = Count.ToString().Length;
		
		// Every glyph is first reset to '#', then the first stcount are overwritten. A number with
		// more digits than there are glyphs overruns TextChar.
		for(int i = 0; i < TextLength; i++)
		{
			TextChar[i].CharGO.name = "Char_" + TextChar[i].CharIndx.ToString() + "-" + "#";
			TextChar[i].CharType = "#";
		}
		for(int i = stcount - 1; i >= 0; i--)
		{ 
				TextChar[i].CharGO.name = "Char_" + TextChar[i].CharIndx + "-" + TextText.Substring(i, 1);
				TextChar[i].CharType = TextText.Substring(i, 1);
		} 
		for(int i = 0; i < TextLength; i++) 
		{
			Main.SetTileTex(TextChar[i].CharGO, StringToTextureUV(TextChar[i].CharType, TextStyle));
		}
	} 
	// -----------------------------------------------------



	public void TextAnim()
	{
		
		// Scale grows during the first 30% of TextTimeAnim, holds between 30% and 60%, and shrinks
		// after 60%. With Main.Timer 0.02, each call changes it by 0.1.
		if(TextAnimProgress < TextTimeAnim * 0.3f)
		{
			if(SizeCurent < SizeMax) 
			{
				SizeCurent += (Timer * SizeSpeed);
			}
		}
		if(TextAnimProgress > TextTimeAnim * 0.6f)
		{
			if(SizeCurent > SizeMin) 
			{
				SizeCurent -= (Timer * SizeSpeed);
			} 
		}
		
		
		TextSize(SizeCurent);
		// The amount subtracted grows with progress, so the group falls faster as the animation
		// goes on.
		TextPos.y -= (TextAnimProgress * 0.05f);
		TextGO.transform.position = TextPos;
		
		// Destroying the parent also destroys the glyphs. Unity's overloaded null check makes
		// destroyed glyphs compare equal to null, which is what TextShow tests on later calls.
		if(TextAnimProgress > TextTimeAnim)
		{
			SizeCurent = SizeMin;
			TextActive = false;
			UnityEngine.Object.Destroy(TextGO);
		}
	}
	public void TextSize(float size)
	{
		TextScale.x = size;
		TextScale.y = size;
		TextGO.transform.localScale = TextScale;	
	}
	
	
	public void TextShow(bool active)
	{
		for(int i = 0; i < TextLength; i++)
		{
			if(TextChar[i].CharGO != null)
			{
				TextChar[i].CharGO.active = active;
			}
		}
	}
	
	
	/// <summary>
	/// Defaults to the game font material; Font1 and Font2 share the menu font.
	/// </summary>
	public static Material SetMaterial(string Style)
	{
		Material mat = Main.mMat.GameFont.FontMat;
		if(Style == "Font")
		{
			mat = Main.mMat.GameFont.FontMat;
		}
		if(Style == "Font1" || Style == "Font2")
		{
			mat = Main.mMat.MenuFont.FontMat;
		}
		return mat;
	} 
	
	// Set Texture UV   ----------------------------------------------------
	public static Rect StringToTextureUV(string s, string Style)
	{
		Rect UV = new Rect(0.0f, 0.0f,0.0f,0.0f);
		// Если Цифра UV координаты
		// В ставленных текстурах последовательно бегает число или символ
		int id = 0; 
		// Digits map to cells 0 to 9, '#' to 10, '+' to 11 and 'x' to 12. Any other string keeps
		// index 0 and shows the same cell as "0".
		if (s == "0")
		{
			id = 0;
		}
		if (s == "1")
		{ 
			id = 1;
		}
		if (s == "2")
		{
			id = 2;
		}
		if (s == "3")
		{
			id = 3;
		}
		if (s == "4")
		{
			id = 4;
		}
		if (s =="5")
		{
			 id = 5;
		}
		if (s == "6")
		{
			id = 6;
		}
		if (s == "7")
		{
			id = 7;
		}
		if (s == "8")
		{
			id = 8;
		}
		if (s == "9")
		{
			id = 9;
		}
		if (s == "#")
		{
			id = 10;
		}
		if (s == "+")
		{
			id = 11;
		}
		if (s == "x")
		{
			id = 12;
		}
		// An unknown style returns the empty rectangle set above.
		switch(Style)
		{
		case "Font":
			// Основной Шрифт
			UV = Main.mMat.GameFont.FontUV[id];
			break;
		case "Font1":
			// Основной Шрифт
			UV = Main.mMat.MenuFont.FontUV[id];
			break;
		case "Font2":
			// Основной Шрифт
			UV = Main.mMat.MenuFont.FontUV[id];
			break;
		}
		return UV;
	} 
	
	// Вложенный Класс. Под каждый символ.
	public class Char
	{
		public int	CharIndx;  // Номер символа
		public GameObject CharGO;  // Объект символъ
		public string CharType;
		public string CharStyle;
		public Vector3 CharPos;
		public float CharLayer;
		public Vector2 CharRect;
		public Rect CharRectUV;
		public Material CharMaterial;
		
		public Char(int CharIndx, string CharType, string CharStyle, Vector2 CharRect, Vector3 CharPos)
		{
			this.CharIndx = CharIndx;
			this.CharPos  = CharPos;
			this.CharRectUV = Text.StringToTextureUV(CharType, CharStyle);
			this.CharMaterial = Text.SetMaterial(CharStyle);
			
			// Создаем Символ
			this.CharGO = Main.CreateTileBlock("Char_" + CharIndx + "-" + CharType, CharRect.x, CharRect.y, 0.0f, CharRectUV);
			this.CharGO.renderer.material = CharMaterial;
			
			// Only the parameter copy is zeroed, so the glyph is placed at y 0 and z 0 while the
			// CharPos field keeps the values passed in.
			CharPos.y = 0.0f;
			CharPos.z = 0.0f;
			this.CharGO.transform.position = CharPos;
		}
	}
}
