/*
 * Persists the player profile as XML and loads level layouts. The constructor allocates Main's
 * status arrays, which ProfileRead fills and ProfileSave serializes, so it has to run before
 * either of them. ProfileTryRead and ProfileTrySave pick a file location from the build flags in
 * Main. When the file is absent they first write a default profile through ProfileNew. Status
 * arrays are stored as strings of one digit per entry, and per-level scores as
 * semicolon-terminated numbers. MapRead and GenerateRandomMap fill the map fields separately from
 * the profile.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;


public class SaveLoadXml
{
	// Variables 
	public XmlWriter			writer;	
	public XmlWriterSettings 	settings;
	/// <summary>
	/// Static file name with a leading slash; every path below prepends a folder to it.
	/// </summary>
	public static string FileNamePrifile;
	public string FileNameMap;
	public int 	StatusMapCount;
	public int	StatusFigureCount;
	public int	StatusPazleCount;
	public int	StatusGemsCount;
	public int	StatusRewardsCount;
	public int 	RewardMapCount;
	public int 	Value1;
	public bool	Value2;
	public string Value3;
	// Map
	public int[,] MapBlock;
	public int MapBlockCount;
	/// <summary>
	/// Filled by MapRead in file order, one entry per Block element.
	/// </summary>
	public int[] MapBlockType;
	public int MapSizeX;
	public int MapSizeY;
	
	
	// Constructor -----------------------------------------
	public SaveLoadXml()
	{
		FileNamePrifile = "/Profile.xml";
		FileNameMap = Application.persistentDataPath + "/Map";
		// These counts fix how many characters each Read method consumes from the profile strings.
		StatusMapCount = 120;
		Main.StatusMap = new int[StatusMapCount]; 
		RewardMapCount = 120;
		Main.RewardMap = new int[RewardMapCount];
		StatusRewardsCount = 41;
		Main.StatusRewards = new int[StatusMapCount]; 
		
		StatusFigureCount = 12;
		Main.StatusFigure = new int[StatusFigureCount]; 
		StatusPazleCount = 12;
		Main.StatusPazle = new int[StatusPazleCount]; 
		StatusGemsCount = 17;
		Main.StatusGems = new int[StatusGemsCount]; 
	}
	
	// Setting XML
	public void XmlSettings()
	{
		// These indentation and newline settings reach only the web-build writers below, and only
		// if XmlSettings has run before them.
		settings = new XmlWriterSettings(); 
		settings.Indent = true;
		settings.IndentChars = ("    ");
		settings.NewLineChars = ("\n"); 
		settings.OmitXmlDeclaration = true;
	}
	// Profile Xml File New Create ------------------------------------------------
	public void ProfileNew()
	{	
		// Path chosen by build flag: the persistent data path for iDeviceBuild and AndroidBuild,
		// StreamingAssets for WEBuild. Only the web branch passes settings; the others write with
		// default writer settings.
		if(Main.iDeviceBuild)
		{ 
			writer = XmlWriter.Create(Application.persistentDataPath + SaveLoadXml.FileNamePrifile);
		}
		if (Main.WEBuild)
		{	
			writer = XmlWriter.Create(Application.dataPath + "/StreamingAssets" + SaveLoadXml.FileNamePrifile, settings); 
		} 
		if(Main.AndroidBuild)
		{ 
			writer = XmlWriter.Create(Application.persistentDataPath + SaveLoadXml.FileNamePrifile);
		}
		// Default profile: StatusMap starts with 1 and is otherwise zeros, the other status
		// strings are all zeros, item counters are 0 and both volumes are 1.
		writer.WriteStartElement("Prifile");
		writer.WriteElementString("StatusMap", "100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
		writer.WriteElementString("RewardMap", "000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
		writer.WriteElementString("StatusRewards", "00000000000000000000000000000000000000000000000000000000000000000000000000000000");
		
		writer.WriteElementString("StatusFigure", "0000000000000000000000000");
		writer.WriteElementString("StatusPazle",  "0000000000000000000000000"); 
		writer.WriteElementString("StatusGems",  "000000000000000000000000000000");
		
		writer.WriteElementString("BarrelChemicalsCount", "0"); 
		writer.WriteElementString("BarrelDynamiteCount", "0"); 
		writer.WriteElementString("BowlingCount", "0");
		writer.WriteElementString("LightCount", "0");
		writer.WriteElementString("SandTimeCount", "0");
		writer.WriteElementString("MusicVolume", "1");
		writer.WriteElementString("SoundVolume", "1");
		
		// По уровням набранные баллы
		string ByLevelScore = string.Empty;
		// Writes StatusMapCount zero entries; with 120 the text is "0;" repeated 120 times, the
		// same shape ByLevelScoreSerialize produces.
		for(int i = 0; i < Main.mSaveLoadXml.StatusMapCount; i++)
		{
			ByLevelScore += "0;";
		}   
		writer.WriteElementString("ByLevelScore", ByLevelScore);
		// end
		writer.WriteEndElement();
		// Close releases the file, so ProfileSave or ProfileRead can open it right afterwards.
		writer.Flush();
		writer.Close();
	} 
	// Profile Trye Save 
	public void ProfileTrySave()
	{
		// A missing file is first created with defaults and then overwritten with the current
		// values.
		if (Main.iDeviceBuild)
		{
			if (File.Exists(Application.persistentDataPath + SaveLoadXml.FileNamePrifile)) 
			{ 
				ProfileSave(); 
			} 
			else 
			{ 
				ProfileNew();
				ProfileSave(); 
				Debug.Log("ProfileTrySave");
			}
		}
		if(Main.AndroidBuild)
		{
			WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets" + SaveLoadXml.FileNamePrifile);
			if (www != null)
			{ 
				ProfileSave(); 
			} 
			else 
			{ 
				ProfileNew();
				ProfileSave(); 
			} 
		}
		if(Main.WEBuild)
		{
			if (File.Exists(Application.dataPath + "/StreamingAssets" + SaveLoadXml.FileNamePrifile))
			{ 
				ProfileSave(); 
			} 
			else 
			{   
				ProfileNew();
				ProfileSave();   
				Debug.Log("ProfileTrySave");
			}  
		}   
	}
	
	// Profile Trye Read
	public void ProfileTryRead()
	{
		// When no file exists, a default one is written first, so the read always has a document
		// to load.
		if (Main.iDeviceBuild)
		{
			if (File.Exists(Application.persistentDataPath + SaveLoadXml.FileNamePrifile)) 
			{ 
				ProfileRead(); 
			} 
			else 
			{
				ProfileNew(); 
				ProfileRead(); 
			}
		}
		// The Android profile is read from the persistent data path, the same place ProfileSave
		// writes it.
		if(Main.AndroidBuild)
		{
			if (File.Exists(Application.persistentDataPath + SaveLoadXml.FileNamePrifile))
			{    
				ProfileRead(); 
			} 
			else 
			{ 
				ProfileNew(); 
				ProfileRead(); 
			}
		}
		if(Main.WEBuild)
		{
			if (File.Exists(Application.dataPath + "/StreamingAssets" + SaveLoadXml.FileNamePrifile))
			{ 
				ProfileRead(); 
			} 
			else 
			{  
				ProfileNew(); 
				ProfileRead(); 
			}  
		}   
	}
	
	// Profile Xml File  Save ------------------------------------------------
	public void ProfileSave()
	{	
		if(Main.iDeviceBuild)
		{ 
			writer = XmlWriter.Create(Application.persistentDataPath + SaveLoadXml.FileNamePrifile);
		}
		if (Main.WEBuild)
		{	
			writer = XmlWriter.Create(Application.dataPath + "/StreamingAssets" + SaveLoadXml.FileNamePrifile, settings); 
		} 
		if(Main.AndroidBuild)
		{ 
			writer = XmlWriter.Create(Application.persistentDataPath + SaveLoadXml.FileNamePrifile);
		}
		// Uses the same element names as ProfileNew, so ProfileRead parses either output.
		writer.WriteStartElement("Prifile");
		writer.WriteElementString("StatusMap", StatusMapToString(Main.StatusMap)); 
		writer.WriteElementString("RewardMap", StatusMapToString(Main.RewardMap));
		writer.WriteElementString("StatusRewards", StatusMapToString(Main.StatusRewards));
		
		writer.WriteElementString("StatusFigure", StatusMapToString(Main.StatusFigure));
		writer.WriteElementString("StatusPazle",  StatusMapToString(Main.StatusPazle));
		writer.WriteElementString("StatusGems",  StatusMapToString(Main.StatusGems));	
		
		writer.WriteElementString("BarrelChemicalsCount", Main.BarrelChemicalsCount.ToString());
		writer.WriteElementString("BarrelDynamiteCount", Main.BarrelDynamiteCount.ToString()); 
		writer.WriteElementString("BowlingCount", Main.BowlingCount.ToString());
		writer.WriteElementString("LightCount", Main.LightCount.ToString());
		writer.WriteElementString("SandTimeCount", Main.SandTimeCount.ToString());  
		writer.WriteElementString("MusicVolume", Main.MusicVolume.ToString());
		writer.WriteElementString("SoundVolume", Main.SoundVolume.ToString());
		// По уровням набранные баллы
		writer.WriteElementString("ByLevelScore", ByLevelScoreSerialize());

		// end
		writer.WriteEndElement();
		writer.Flush();
		writer.Close();
	}
	
	/// <summary>
	/// Concatenates the decimal text of each entry with no separator. The readers take one
	/// character per index, so only values 0 to 9 round-trip; a 12 would shift every following
	/// entry by one.
	/// </summary>
	public string  StatusMapToString(int[] StatusMap)
	{
		string Code = string.Empty;
		for(int i = 0; i < StatusMap.Length; i++)
		{
			Code += StatusMap[i].ToString(); 
		}
		return Code;
	}
	
	// Profile Xml File Read ----------------------------------------------
	public void ProfileRead()
	{
		XmlDocument doc = new XmlDocument();
		// A null resolver keeps the loader from fetching external DTDs or entities.
		doc.XmlResolver = null;
		if (Main.iDeviceBuild)
		{
			doc.Load(Application.persistentDataPath + SaveLoadXml.FileNamePrifile);
		} 
		if (Main.WEBuild)
		{  
			doc.Load(Application.dataPath + "/StreamingAssets" + SaveLoadXml.FileNamePrifile);
		} 
		if(Main.AndroidBuild)
		{
			doc.Load(Application.persistentDataPath + SaveLoadXml.FileNamePrifile);
		}
		// Elements are matched by name in any order. Unknown ones are ignored, and absent ones
		// leave the Main value unchanged.
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{   
			switch(node.Name)
			{
			case "StatusMap":
				ReadMapStatus(node.InnerText); 
				break;
			case "RewardMap":
				ReadRewardMap(node.InnerText);
				break;
			case "StatusRewards":
				ReadStatusRewards(node.InnerText);
				break; 
			case "StatusFigure":
				ReadFigureStatus(node.InnerText);
				break;
			case "StatusPazle":
				ReadPazleStatus(node.InnerText); 
				break;
			case "StatusGems":
				ReadGemsStatus(node.InnerText); 
				break; 
			case "BarrelChemicalsCount":
				Main.BarrelChemicalsCount = Convert.ToInt32(node.InnerText); 
				break;
			case "BarrelDynamiteCount":
				Main.BarrelDynamiteCount = Convert.ToInt32(node.InnerText);
				break;
			case "BowlingCount":
				Main.BowlingCount = Convert.ToInt32(node.InnerText);
				break;
			case "LightCount":
				Main.LightCount = Convert.ToInt32(node.InnerText);
				break;
			case "SandTimeCount":
				Main.SandTimeCount = Convert.ToInt32(node.InnerText);
				break;
			case "MusicVolume":
				Main.MusicVolume = (float)Convert.ToDouble(node.InnerText);
				break;
			case "SoundVolume":
				Main.SoundVolume = (float)Convert.ToDouble(node.InnerText);
				break;   
			case "ByLevelScore":
				ByLevelScoreDeserialize(node.InnerText);
				break;   
			}
		}
		
	}
	
	
	/// <summary>
	/// Random.Range with int arguments excludes the maximum, so MaxType 3 gives -1, 0, 1 or 2 per
	/// cell. The parameters shadow the fields of the same name, so the MapSizeX and MapSizeY fields
	/// keep their old values. MapBlockCount ends at MapSizeX * MapSizeY.
	/// </summary>
	public void GenerateRandomMap(int MapSizeX, int MapSizeY, int MaxType)
	{
		MapBlock = new int[MapSizeX, MapSizeY];
		MapBlockCount = 0;
		for(int i = 0; i < MapSizeY; i++)
		{
			for(int j = 0; j < MapSizeX; j++)
			{
				int type = UnityEngine.Random.Range(-1, MaxType);
				MapBlock[j,i] = type;	
				MapBlockCount ++;
			}
		}
		
		
	}
	 
	// Map XML
	public void MapRead(int FileIndx)
	{
		MapBlockCount = 0;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		if (Main.iDeviceBuild)
		{
			// Map files are named Map plus the index, e.g. Map3.xml for index 3.
			doc.Load(Application.dataPath + "/Raw/Map" + FileIndx.ToString()  + ".xml");
		} 
		if (Main.WEBuild)
		{ 
			doc.Load(Application.dataPath + "/StreamingAssets/Map" + FileIndx.ToString()  + ".xml");
		}
		if(Main.AndroidBuild)
		{
			WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/Map" + FileIndx.ToString()  + ".xml");
			while(!www.isDone) {}
			MemoryStream ms = new MemoryStream(www.bytes);
			XmlTextReader mReader = new XmlTextReader(ms);
			mReader.XmlResolver = null;
			doc.Load(mReader);
		}
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{   
			switch(node.Name)
			{
			case "MapSizeX": 
				MapSizeX = System.Convert.ToInt32(node.InnerText);
				break;
			// MapSizeY allocates the block array from both sizes, so MapSizeX has to appear before
			// it and both before any Block. A 10 by 12 map holds 120 blocks, and a 121st Block
			// element would overrun the array.
			case "MapSizeY":
				MapSizeY = System.Convert.ToInt32(node.InnerText);
				MapBlockType = new int[MapSizeX * MapSizeY];
				break;
			case "Block":
				MapBlockType[MapBlockCount] = System.Convert.ToInt32(node.InnerText);
				MapBlockCount ++;
				break;
			case "End"	:
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Takes the first StatusMapCount characters of Code, one digit each. A shorter string makes
	/// Substring throw ArgumentOutOfRangeException, and a non-digit makes Convert.ToInt32 throw
	/// FormatException.
	/// </summary>
	public void ReadMapStatus(string Code)
	{
		for(int i = 0; i < this.StatusMapCount; i++)
		{
			if (i < this.StatusMapCount)
			{
				Main.StatusMap[i] = System.Convert.ToInt32(Code.Substring(i, 1));
			} 
		}
	} 
	
	/// <summary>
	/// Same one-digit rule as ReadMapStatus, also bounded by StatusMapCount.
	/// </summary>
	public void ReadRewardMap(string Code)
	{
		for(int i = 0; i < this.StatusMapCount; i++)
		{
			if (i < this.StatusMapCount)
			{
				Main.RewardMap[i] = System.Convert.ToInt32(Code.Substring(i, 1));
			} 
		}
	}
	
	/// <summary>
	/// Reads StatusRewardsCount digits, one per entry.
	/// </summary>
	public void ReadStatusRewards(string Code)
	{
		for(int i = 0; i < StatusRewardsCount; i++)
		{
			if (i < StatusRewardsCount)
			{
				Main.StatusRewards[i] = System.Convert.ToInt32(Code.Substring(i, 1));
			} 
		}
	} 
	
	/// <summary>
	/// Reads StatusFigureCount digits, one per entry.
	/// </summary>
	public void ReadFigureStatus(string Code)
	{
		for(int i = 0; i < this.StatusFigureCount; i++)
		{
			
			if (i < this.StatusFigureCount)
			{
				Main.StatusFigure[i] = System.Convert.ToInt32(Code.Substring(i, 1));
			} 
		}
		
	}
	
	/// <summary>
	/// Reads StatusPazleCount digits, one per entry.
	/// </summary>
	public void ReadPazleStatus(string Code)
	{
		for(int i = 0; i < this.StatusPazleCount; i++)
		{
			if (i < this.StatusPazleCount)
			{
				Main.StatusPazle[i] = System.Convert.ToInt32(Code.Substring(i, 1));
			} 
			
		}
		
	}

	/// <summary>
	/// Reads StatusGemsCount digits, one per entry.
	/// </summary>
	public void ReadGemsStatus(string Code)
	{
		for(int i = 0; i < this.StatusGemsCount; i++)
		{
			if (i < this.StatusGemsCount)
			{
				Main.StatusGems[i] = System.Convert.ToInt32(Code.Substring(i, 1));
			} 
			
		}
		
	} 
	
	/// <summary>
	/// Collects characters until each ';' and converts the collected text, so "12;0;" sets entries
	/// 0 and 1 to 12 and 0. Text after the last ';' is dropped, an empty Code changes nothing, and
	/// ";;" fails in Convert.ToInt32. Main.ByLevelScore must hold at least as many entries as there
	/// are semicolons.
	/// </summary>
	public void ByLevelScoreDeserialize(string Code)
	{
		string Str = string.Empty;
		int Count = 0;
		
		for(int i = 0; i < Code.Length; i++)
		{
			if(Code[i] != ';')
			{
				Str += Code[i];
			}
			else
			{
				Main.ByLevelScore[Count] = Convert.ToInt32(Str);
				Count ++;
				Str = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Writes StatusMapCount entries, each followed by ';'. The output therefore ends with ';',
	/// which ByLevelScoreDeserialize needs in order to keep the last value.
	/// </summary>
	public string ByLevelScoreSerialize()
	{
		string Code = string.Empty;
		for(int i = 0; i < Main.mSaveLoadXml.StatusMapCount; i++)
		{
			Code += Main.ByLevelScore[i].ToString() + ";";
		}
		return Code;
	}
}
