/*
 * Shows or hides a set of objects together, starting from showObjects and flipping whenever hotKey
 * is pressed or OnOffObjects is called with no argument.
 */
using UnityEngine;

public class ShowHideObjects : MonoBehaviour
{
    public KeyCode hotKey;
    public bool showObjects;

    public GameObject[] GameObjectsToOnOff;

    // Use this for initialization
    void Start()
    {
        OnOffObjects(showObjects);
    }

    void Update()
    {
        if (Input.GetKeyDown(hotKey))
        {
            OnOffObjects();
        }
    }

    public void OnOffObjects()
    {
        // Inverts the last applied state, which the bool overload records so that later toggles
        // stay in step.
        OnOffObjects(!showObjects);
    }

    public void OnOffObjects(bool mShowObjects)
    {
        showObjects = mShowObjects;

        Debug.Log("OnOffObjects: " + mShowObjects);

        foreach (GameObject go in GameObjectsToOnOff)
        {
            // Null entries in the array are skipped.
            if (go)
            {
                go.SetActive(mShowObjects);
            }
        }
    }
}
