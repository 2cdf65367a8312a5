/*
 * Shows a frames-per-second reading, recounted each interval from real time, so pausing or time
 * scaling does not skew it.
 */
using UnityEngine;

public class HUDFPS1 : MonoBehaviour
{
    public float updateInterval = 0.5F;
 
    private double lastInterval;
    private int frames = 0;
    private float fps;
 
    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }
 
    void OnGUI()
    {
        GUILayout.Label("" + fps.ToString("f2"));
    }
 
    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // Frames over the elapsed time, e.g. 30 frames in 0.5 s gives 60.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
