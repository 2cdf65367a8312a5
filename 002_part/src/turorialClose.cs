/*
 * Closes the tutorial panel. After one real-time second it restarts the score timer, restores
 * normal time scale and resumes all EZ animations.
 */
using UnityEngine;
using System.Collections;

public class turorialClose : MonoBehaviour {
	private scoreCount scoreScript;
	
	// Use this for initialization
	void Start () {
		scoreScript = GameObject.Find("LevelLoader").GetComponent<scoreCount>();
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	void closePanel(){
		print("unpause");
		transform.GetComponent<UIPanel>().Dismiss();
		
		
		
		StartCoroutine(unPauseInSec(1));


	}
	
	
	IEnumerator unPauseInSec(int p){
        // Real time is used because the pause sets a near-zero time scale, so scaled waits would
        // hardly advance.
        float pauseEndTime = Time.realtimeSinceStartup + p;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
		
		scoreScript.StartTimer(false,false,0);
		Time.timeScale = 1;
		EZAnimator.instance.UnpauseAll();
	}
}
