using UnityEngine;


public class HUDFPS : MonoBehaviour
{

    // Attach this to a GameObject to make a frames/second indicator.
    //
    // It calculates frames/second over each updateInterval,
    // so the display does not keep changing wildly.
    //
    // It is also fairly accurate at very low FPS counts (<10).
    // We do this not by simply counting frames per interval, but
    // by accumulating FPS for each frame. This way we end up with
    // correct overall FPS even if the interval renders something like
    // 5.5 frames.

    public float updateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    /// <summary>
    /// Static, so every HUDFPS instance shares these. displayFPS stays null until the first
    /// interval ends.
    /// </summary>
    public static string displayFPS;
    public static float FPS = 0;

    // Use this for initialization
    void Start()
    {

        timeleft = updateInterval;

    }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds this frame's instantaneous FPS, scaled by timeScale. For example, frames of 0.1s
        // and 0.2s add 10 and 5, giving an average of 7.5.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update displayed text and start new interval
        if (timeleft <= 0.0)
        {
            FPS = accum / frames;
            displayFPS = System.String.Format("{0:F2} FPS", FPS);
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.fontSize = 80;
        GUI.Label(new Rect(300, 50, 300, 100), displayFPS, style);
    }

}
