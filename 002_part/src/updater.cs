/*
 * Rebuilds the saved career level list when the stored "clv" value in PlayerPrefs differs from
 * GameData.clv. It parses the bundled careerLevels resource and any copy in persistent storage,
 * merges the player's progress from the saved copy into the bundled level definitions by key, and
 * overwrites the saved copy. Both readers share GameData.reader and close any earlier reader
 * before opening their own.
 */
using System.Text;
using System.IO;

public class updater : UnityEngine.MonoBehaviour{
	
	public PackedSprite pop;
    private XMLNodeList levelsFromResources;
    private XMLNodeList levelsFromDocuments;
    private string OutputFile;
	
	public updater()
    {
    }
	
	private void Awake()
	{
		
		// GetFloat returns 0 when the key is missing, so a first launch triggers the merge unless
		// GameData.clv is 0; the comparison is an exact float match.
		if(GameData.clv != UnityEngine.PlayerPrefs.GetFloat("clv"))
		{
			updateCareerLevelsData();
			// Stored only after the file is written, so an exception during the merge leaves the
			// old value and the merge runs again on the next launch.
			UnityEngine.PlayerPrefs.SetFloat("clv", GameData.clv);
		}
	}
	
	private void startOffAnimation(EZAnimation trans)
	{
		 // Fades pop from alpha 1 to alpha 0 using expInOut easing.
		 FadeSprite.Do(this.pop, EZAnimation.ANIM_MODE.FromTo, new UnityEngine.Color((float)255, (float)255, (float)255, (float)1), new UnityEngine.Color((float)255, (float)255, (float)255, (float)0), EZAnimation.expInOut, (float)3, (float)2, null, null);
	}

    private void updateCareerLevelsData()
    {
        XMLParser parser = new XMLParser();
        XMLNode root = parser.Parse(this.getResourcesFile());
        // Selects every level element under the first careerLevels element.
        this.levelsFromResources = root.GetNodeList("careerLevels>0>level");
        parser = new XMLParser();
        // getDocumentsFile returns an empty string when no saved file exists yet.
        root = parser.Parse(this.getDocumentsFile());
        this.levelsFromDocuments = root.GetNodeList("careerLevels>0>level");
        StringBuilder stringBuilder = new StringBuilder();
        string line = string.Empty;
        stringBuilder.AppendLine("<careerLevels>");
        foreach (XMLNode levelNode in this.levelsFromResources)
        {
            // fame, id, levelname, course, timetobeat and scoretobeat always come from the bundled
            // resource, so changed level definitions replace the saved ones.
            string fame = levelNode["@fame"] as string;
            string key = levelNode["@key"] as string;
            string id = levelNode["@id"] as string;
            string levelName = levelNode["@levelname"] as string;
            string status = levelNode["@status"] as string;
            string course = levelNode["@course"] as string;
            string highScore = levelNode["@highscore"] as string;
            string bestCombo = levelNode["@bestcombo"] as string;
            string bestTime = levelNode["@besttime"] as string;
            string timeTrial = levelNode["@timetrial"] as string;
            string allLandings = levelNode["@alllandings"] as string;
            string allCoins = levelNode["@allcoins"] as string;
            string comboScore = levelNode["@comboscore"] as string;
            string timeToBeat = levelNode["@timetobeat"] as string;
            string scoreToBeat = levelNode["@scoretobeat"] as string;
            if (this.levelsFromDocuments != null)
            {
                foreach (XMLNode savedNode in this.levelsFromDocuments)
                {
                    string savedKey = savedNode["@key"] as string;
                    // Only progress fields are copied from a saved match. If several saved levels
                    // share a key, the last one wins. Saved levels whose key is not in the
                    // resource are dropped from the output.
                    if (savedKey != string.Empty && savedKey == key)
                    {
                        status = savedNode["@status"] as string;
                        highScore = savedNode["@highscore"] as string;
                        bestCombo = savedNode["@bestcombo"] as string;
                        bestTime = savedNode["@besttime"] as string;
                        comboScore = savedNode["@comboscore"] as string;
                        timeTrial = savedNode["@timetrial"] as string;
                        allLandings = savedNode["@alllandings"] as string;
                        allCoins = savedNode["@allcoins"] as string;
                    }
                }
            }
            // Values are inserted unescaped, and string.Concat writes a null attribute as an empty
            // string.
            line = string.Concat(new string[]
			{
				"<level key =\"",
				key,
				"\" fame=\"",
				fame,
				"\" id=\"",
				id,
				"\" levelname=\"",
				levelName,
				"\" status=\"",
				status,
				"\" course=\"",
				course,
				"\" highscore=\"",
				highScore,
				"\" bestcombo=\"",
				bestCombo,
				"\" besttime=\"",
				bestTime,
				"\" timetrial=\"",
				timeTrial,
				"\" alllandings=\"",
				allLandings,
				"\" allcoins=\"",
				allCoins,
				"\" comboscore=\"",
				comboScore,
				"\" timetobeat=\"",
				timeToBeat,
				"\" scoretobeat=\"",
				scoreToBeat,
				"\" />"
			});
            stringBuilder.AppendLine(line);
        }
        stringBuilder.AppendLine("</careerLevels>");
        StreamWriter streamWriter = null;
        string outputFile = UnityEngine.Application.persistentDataPath + "/careerLevels.txt";
        // CreateText overwrites the saved file that getDocumentsFile read; both files are already
        // in memory by this point.
        streamWriter = File.CreateText(outputFile);
        // Writes the builder's text followed by one extra newline.
        streamWriter.WriteLine(stringBuilder);
        stringBuilder = null;
        streamWriter.Close();
        streamWriter = null;
    }

    private string getResourcesFile()
    {
        if (GameData.reader != null)
        {
            GameData.reader.Close();
        }
        // If the resource is missing, Load returns null and reading .text throws.
        UnityEngine.TextAsset textAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load("careerLevels", typeof(UnityEngine.TextAsset));
        GameData.reader = new StringReader(textAsset.text);
        if (GameData.reader == null)
        {
            UnityEngine.Debug.Log("careerLevels.txt not found or not readable");
        }
        string result = GameData.reader.ReadToEnd().ToString();
        GameData.reader.Close();
        return result;
    }

    private string getDocumentsFile()
    {
        GameData.theSourceFile = null;
        if (GameData.reader != null)
        {
            GameData.reader.Close();
        }
        // Same path that updateCareerLevelsData writes to, so this reads the previous merge
        // result.
        GameData.theSourceFile = new FileInfo(UnityEngine.Application.persistentDataPath + "/careerLevels.txt");
        string result = string.Empty;
        if (GameData.theSourceFile != null && GameData.theSourceFile.Exists)
        {
            GameData.reader = GameData.theSourceFile.OpenText();
            result = GameData.reader.ReadToEnd().ToString();
            GameData.reader.Close();
        }
        GameData.theSourceFile = null;
        return result;
    }
}
