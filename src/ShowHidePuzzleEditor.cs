/*
 * Reveals hidden objects after requiredClickCount clicks within clickTimeout seconds. Each
 * completed series flips isActive and applies it to every listed object, whatever their state in
 * the scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowHidePuzzleEditor : MonoBehaviour, IPointerClickHandler
{
    public GameObject[] GameObjectsToOnOff;

    public int requiredClickCount = 7;
    public float clickTimeout = 5f;

    int clickCount;
    float startTime;

    bool isActive;

    // Use this for initialization
    void Start()
    {
        // Always starts hidden, regardless of the objects' scene state.
        OnOffObjects(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (clickCount == 0)
        {
            startTime = Time.realtimeSinceStartup;
        }

        // A click after the timeout zeroes the count without counting itself, so with the default
        // of 7 the series restarts on the following click.
        if (Utils.IsTimeoutReached(ref startTime, clickTimeout))
        {
            clickCount = 0;
        }
        else
        {
            clickCount++;
        }

        if (clickCount >= requiredClickCount)
        {
            OnOffObjects(!isActive);
            clickCount = 0;
        }
    }

    public void OnOffObjects(bool isActive)
    {
        // Stored so that the next completed series inverts it.
        this.isActive = isActive;

        Debug.Log("OnOffObjects: " + isActive);

            foreach (GameObject go in GameObjectsToOnOff)
            {
                if (go)
                {
                    go.SetActive(isActive);
                }
            }
        
    }
}
