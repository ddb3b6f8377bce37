/*
 * Opens a URL only after a parental gate is passed. OpenParentalGateURL stores the URL, points the
 * gate prefab's messageReceiver at this object and spawns the popup under the canvas found in
 * Start. ParentalGateAccept schedules the open after openUrlDelay, and ParentalGateCancel clears
 * the stored URL.
 */
using UnityEngine;

public class ParentalGateOpenURL : MonoBehaviour
{
    public GameObject parentalGatePrefab;
    public Canvas canvas;
    public float openUrlDelay = 0.5f;
    string _url = string.Empty;

    protected void Start()
    {
        if (!canvas)
        {
            // Uses the first object tagged Main Canvas; if there is none, only an error is logged
            // and canvas stays unassigned.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Main Canvas");
            if (gos.Length > 0)
            {
                canvas = gos[0].GetComponent<Canvas>();
            }
            else
            {
                Debug.LogError("Main Canvas tag not found!");
            }
        }
    }

    public void OpenParentalGateURL(string url)
    {
        _url = url;

        // This writes to the prefab itself before instantiation, so the spawned copy carries the
        // receiver.
        parentalGatePrefab.GetComponent<ParentalGate>().messageReceiver = this.gameObject;
        OpenPopup(parentalGatePrefab);
    }

    public void OpenPopup(GameObject popupPrefab)
    {
        GameObject go = Instantiate(popupPrefab);
        go.SetActive(true);
        go.transform.localScale = Vector3.zero;
        // Passing false keeps the local scale and position instead of preserving world values
        // under the new parent.
        go.transform.SetParent(canvas.transform, false);
        MyPopup popup = go.GetComponent<MyPopup>();
        popup.canvas = canvas;
        popup.Open(string.Empty);
    }

    void ParentalGateAccept()
    {
        // An empty URL, such as one cleared by a cancel, makes accept do nothing.
        if (!string.IsNullOrEmpty(_url))
        {
            // Invoke finds the method by name, so renaming OpenUrlDelayed would silently stop the
            // URL from opening.
            Invoke("OpenUrlDelayed", openUrlDelay);
        }
    }

    void ParentalGateCancel()
    {
        _url = string.Empty;
    }

    void OpenUrlDelayed()
    {
        Application.OpenURL(_url);
        GA.LogEvent("ParentalGate", "OpenUrl", _url, 0);
    }
}
