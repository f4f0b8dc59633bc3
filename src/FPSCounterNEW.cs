/*
 * Measures frame rate in static fields, so every instance shares the same numbers and the static
 * getters can read them. Update counts frames, finds the current fps over windows of about 0.3 s,
 * tracks the lowest and highest window values, and keeps an average since the start time.
 */
using UnityEngine;


public class FPSCounterNEW : MonoBehaviour
{

    static int interpFrameCounter;
    static float interpTimer;
    static float minFps = (float)10000.0;
    static float fps;
    static float maxFps;
    static float avgFps;
    /// <summary>
    /// This is the window length in seconds. An fps reading is produced only once more than this
    /// much time has passed.
    /// </summary>
    static float windowInS = (float).3;
    static int frameCounter;
    static float startTime;
    static FPSCounterNEW instance;
    static GameObject loggerObject;

    void Start()
    {
        startTime = Time.time;
        interpTimer = Time.time;
        frameCounter = 0;
        interpFrameCounter = 0;
    }

    void Update()
    {
        frameCounter++;
        interpFrameCounter++;

        if (Time.time - interpTimer > windowInS)
        {
            // This is the frame rate over the window that just ended. For example, 20 frames over
            // 0.32 s gives 62.5 fps.
            fps = interpFrameCounter / (Time.time - interpTimer);
            interpTimer = Time.time;
            interpFrameCounter = 0;

            // Min and max are checked only when a window closes, so single-frame spikes are
            // smoothed out. minFps starts at 10000 so the first reading replaces it.
            if (fps < minFps)
            {
                minFps = fps;
            }

            if (fps > maxFps)
            {
                maxFps = fps;
            }
        }
        // This guard prevents a divide by zero on the first frame, when no time has passed since
        // startTime.
        if (Time.time - startTime > 0)
        {
            avgFps = frameCounter / (Time.time - startTime);
        }
    }

    /// <summary>
    /// Resets the totals and the min/max but leaves the window counters alone, so getFPS keeps
    /// reporting without a gap.
    /// </summary>
    public static void reset()
    {
        frameCounter = 0;
        maxFps = 0;
        minFps = 10000;
        avgFps = 0;
        startTime = Time.time;
    }

    public static FPSCounterNEW createInstance()
    {
        // Builds a GameObject named "Logger" with this component the first time this runs. Later
        // calls return the same instance unless that object has been destroyed.
        if (!instance)
        {
            loggerObject = new GameObject();
            loggerObject.name = "Logger";
            instance = loggerObject.AddComponent(typeof(FPSCounterNEW)) as FPSCounterNEW;
        }
        return instance;
    }

    public static float getFPS()
    {
        return fps;
    }

    public static float getMinFps()
    {
        return minFps;
    }

    public static float getMaxFps()
    {
        return maxFps;
    }

    public static float getAvgFps()
    {
        return avgFps;
    }
}
