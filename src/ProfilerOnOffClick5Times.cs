/*
 * A hidden toggle: clicking this element requiredClickCount times within clickTimeout seconds
 * flips AppInfo.IsProfilerOn. It then shows or hides the listed objects and calls
 * StartProfiler.ProfilerOnOff to match. Start syncs the objects with the current flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ProfilerOnOffClick5Times : MonoBehaviour, IPointerClickHandler
{
    public GameObject[] GameObjectsToOnOff;

    public int requiredClickCount = 5;
    public float clickTimeout = 5f;

    int clickCount;
    float startTime;

    // Use this for initialization
    void Start()
    {
        OnOffObjects();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The window starts at the first click of a series.
        if (clickCount == 0)
        {
            startTime = Time.realtimeSinceStartup;
        }

        // A click after the timeout zeroes the count without counting itself, so the following
        // click starts a new window.
        if (Utils.IsTimeoutReached(ref startTime, clickTimeout))
        {
            clickCount = 0;
        }
        else
        {
            clickCount++;
        }

        // With the default of 5, the fifth click inside the window toggles, and the count resets
        // for the next series.
        if (clickCount >= requiredClickCount)
        {
            On5TimesClicked();
            clickCount = 0;
        }
    }

    void On5TimesClicked()
    {
        AppInfo.IsProfilerOn = !AppInfo.IsProfilerOn;

        Debug.Log("On5TimesClicked: " + AppInfo.IsProfilerOn);

        OnOffObjects();
        StartProfiler.ProfilerOnOff();
    }

    void OnOffObjects()
    {
        foreach (GameObject go in GameObjectsToOnOff)
        {
            if (go)
            {
                go.SetActive(AppInfo.IsProfilerOn);
            }
        }
    }
}
