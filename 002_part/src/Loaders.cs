/*
 * Loads a level list as text, either customLevels.txt from the persistent data folder or the
 * careerLevels asset from Resources. It returns the full text and also splits it into lines in
 * customLevelList. Two string readers over the same text serve the line loop and the returned
 * copy, and all of this state is static and shared by every caller.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Machine Legos/UI/Loaders")]
public class Loaders : MonoBehaviour
{
	public static System.IO.FileInfo theSourceFile = null;
	public static System.IO.TextReader reader = null;
	public static System.IO.TextReader reader2 = null;
	private static Loaders instance = null;
	
	public static string[] customLevelList;

	/// <summary>
	/// On first access this builds a GameObject named Loaders with this component and keeps it
	/// across scene loads.
	/// </summary>
	public static Loaders Instance
	{
	get 
	{
			if (instance == null) 
			{
				Debug.Log("instantiate");
				GameObject go = new GameObject();
				instance = go.AddComponent<Loaders>();
				go.name = "Loaders";
				DontDestroyOnLoad(go);
			}
			return instance;
		}
		
		
	}
	
	public static string loadCustomLevelsXML(bool localLoad)
	{
	theSourceFile = null;
	
	// Readers left from an earlier call are closed before both are replaced.
	if (reader != null)
	reader.Close();
	if (reader2 != null)
	reader2.Close();
	
	string importalltext = string.Empty;
	if(!localLoad)
	{	
		theSourceFile = new System.IO.FileInfo(Application.persistentDataPath + "/customLevels.txt");
		if(theSourceFile != null && theSourceFile.Exists)
		{
		reader = theSourceFile.OpenText();
		string inputHolder = reader.ReadToEnd().ToString();
		reader.Close();
		reader = new System.IO.StringReader(inputHolder);	
		reader2 = new System.IO.StringReader(inputHolder);

		}
		else
		{
		if(GameData.debug)
		MonoBehaviour.print ("DEBUG: There is no List for Custom Levels. Creating new file.");
		// A missing file is treated as an empty customLevels element.
		importalltext = "<customLevels>\n</customLevels>";
		reader = new System.IO.StringReader(importalltext);	
		reader2 = new System.IO.StringReader(importalltext);
		}
	}
	else //loading base career levels in resources 
	{
	TextAsset file = (TextAsset)Resources.Load("careerLevels",typeof(TextAsset));
	reader = new System.IO.StringReader(file.text);
	reader2 = new System.IO.StringReader(file.text);
	MonoBehaviour.print ("Career Loaded from Resources\n");
	}
	
	theSourceFile = null;
	// The array starts with one null slot, and the loop appends every line plus the final null
	// from ReadLine; for two lines a and b the result is [null, a, b, null].
	customLevelList = new string[1];

	string lviSingle;
	do{
    	lviSingle = reader.ReadLine ();
    	AddElement(lviSingle);
	}while(lviSingle != null);
	
	importalltext = reader2.ReadToEnd ().ToString ();
	
	reader.Close();
	reader2.Close();
	
	return importalltext;
	}
	
	private static void AddElement(string element)
	{
	 	// Grows the array by one on each call, copying every existing element first.
	 	string[] singleArray = customLevelList;
	 	customLevelList = new string[(singleArray.Length + 1)];
 
	 	for (int index = 0; index < singleArray.Length; ++index)
	  	customLevelList[index] = singleArray[index];
 
	 customLevelList[customLevelList.Length - 1] = element;
	}
}
