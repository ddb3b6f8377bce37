/*
 * Manages a single persistent profiler canvas. The first StartProfiler to start becomes the static
 * holder of the profilerCanvas prefab. ProfilerOnOff creates a copy that survives scene loads when
 * AppInfo.IsProfilerOn is set, and destroys the copy otherwise.
 */
using UnityEngine;

public class StartProfiler : MonoBehaviour
{
    public Canvas profilerCanvas;

    static Canvas currentProfilerCanvas;

    static StartProfiler startProfiler;

    // Use this for initialization
    void Start()
    {
        // Later instances leave the first one as the holder, so ProfilerOnOff needs at least one
        // StartProfiler to have started.
        if (startProfiler == null)
        {
            startProfiler = this;
        }

        ProfilerOnOff();
    }

    public static void ProfilerOnOff()
    {
        if (AppInfo.IsProfilerOn && startProfiler.profilerCanvas)
        {
            // Checking for an existing copy keeps repeated calls from creating duplicates.
            if (!currentProfilerCanvas)
            {
                currentProfilerCanvas = Instantiate(startProfiler.profilerCanvas);
                DontDestroyOnLoad(currentProfilerCanvas);
                Debug.Log("Create ProfilerCanvas:" + currentProfilerCanvas);
            }
            else
            {
                Debug.Log("currentProfilerCanvas already exists:" + currentProfilerCanvas);
            }
        }
        else if (currentProfilerCanvas)
        {
            Debug.Log("DestroyObject(currentProfilerCanvas);");
            DestroyObject(currentProfilerCanvas.gameObject);
        }
    }

    public void ProfilerOff()
    {
        // Clears the flag and reuses ProfilerOnOff to remove the canvas.
        AppInfo.IsProfilerOn = false;
        ProfilerOnOff();
    }
}
