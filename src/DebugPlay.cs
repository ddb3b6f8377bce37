/*
 * Toggles debug UI on request.
 */
using UnityEngine;

public class DebugPlay : MonoBehaviour
{
    public bool playByKeycode;

    public GameObject debugPanel;

    // Use this for initialization
    void Start()
    {

    }

    public void DebugPlayNow()
    {
        // A ShowHideObjects found in the scene takes priority; debugPanel is flipped only when
        // none is found, and nothing happens if both are missing.
        ShowHideObjects showHideObjects = FindObjectOfType<ShowHideObjects>();
        if (showHideObjects)
        {
            showHideObjects.OnOffObjects();
        }
        else if (debugPanel)
        {
            debugPanel.SetActive(!debugPanel.activeSelf);
        }
    }
}
