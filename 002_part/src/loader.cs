/*
 * Unloads unused assets, then asynchronously loads the scene named by GameData.levelToLoad, where
 * any value other than Menu or levelSelect loads levelHUB, and afterwards destroys itself and
 * loaderCamera.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Machine Legos/UI/loader")]
public class loader : MonoBehaviour
{
	public GameObject loaderCamera;
	void Awake()
	{
	Resources.UnloadUnusedAssets();
	}
	
	IEnumerator Start () {
	AsyncOperation async;	
		if(GameData.levelToLoad == "Menu")
		{
			async = Application.LoadLevelAsync("Menu");
		}
		else if(GameData.levelToLoad == "levelSelect")
		{
		async = Application.LoadLevelAsync("levelSelect");
		}
		else
		{
		async = Application.LoadLevelAsync("levelHUB");
		}
		yield return async;
		Debug.Log("Loading complete");
		Destroy(gameObject);
		Destroy(loaderCamera);
	}
}
