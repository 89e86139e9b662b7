/*
 * Shows an on-screen frames-per-second figure in large green text, refreshed every updateInterval
 * real seconds.
 */
using UnityEngine;

public class fpsO : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private double lastInterval;
    private int frames;
    private float fps;
    GUIStyle gs = new GUIStyle();

    void Start()
    {		
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;

        gs.fontSize = 60;
        
        gs.normal.textColor = Color.green;
    }

    void OnGUI()
    {
        GUILayout.Label("" + fps.ToString("f2"), gs);
    }

    // Update is called once per frame
    void Update()
    {
        ++frames;		
        			
        float timeNow = Time.realtimeSinceStartup;		
        if (timeNow > lastInterval + updateInterval)		
        {

            // For example, 30 frames over 0.5 s gives 60.00. realtimeSinceStartup ignores
            // timeScale, so slow motion does not skew the figure.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;					
        }
    }
}
