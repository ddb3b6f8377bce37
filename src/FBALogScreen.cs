/*
 * Component that can be dropped into any GameObject to log a given screen
 */
using UnityEngine;
using UnityEngine.UI;

public class FBALogScreen : MonoBehaviour {

    public string screenName; // Name of screen to log
    /// <summary>
    /// Read nowhere in this component.
    /// </summary>
    public bool addCurrentLevelNum;
    public bool addPurchaseState;

    // Use this for initialization
    void Start () {

        doLogScreen();
    }

    void doLogScreen() {
        string name = screenName;

        // The suffix is added only when both the flag is set and the full version is active.
        if (addPurchaseState && AppInfo.IsFullVersion)
        {
            name = name + " FULL";
        }
 
        FBA.LogScreen(name);
    }
}
