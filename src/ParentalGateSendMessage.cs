/*
 * Asks a parental gate before relaying a result to another object. OpenParentalGate marks a
 * request active, registers this object as the gate prefab's messageReceiver and opens the popup
 * on the canvas. ParentalGateAccept or ParentalGateCancel then sends msgAccept or msgCancel to
 * targetObject by name.
 */
using UnityEngine;

public class ParentalGateSendMessage : MonoBehaviour
{
    public string msgAccept = "OnParentalGateAccept";
    public string msgCancel = "OnParentalGateCancel";

    public GameObject parentalGatePrefab;
    public Canvas canvas;

    public GameObject targetObject;

    /// <summary>
    /// Set when a gate is opened and cleared by the first accept or cancel, so each opening
    /// forwards at most one message.
    /// </summary>
    bool active;

    protected void Start()
    {
        if (!canvas)
        {
            // Takes the first object tagged Main Canvas; if none exists, canvas stays unassigned.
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

    public void OpenParentalGate()
    {
        active = true;
        // The receiver is set on the prefab before it is copied, so the instance inherits it.
        parentalGatePrefab.GetComponent<ParentalGate>().messageReceiver = this.gameObject;
        OpenPopup(parentalGatePrefab);
    }

    public void OpenPopup(GameObject popupPrefab)
    {
        GameObject go = Instantiate(popupPrefab);
        go.SetActive(true);
        go.transform.localScale = Vector3.zero;
        go.transform.SetParent(canvas.transform, false);
        MyPopup popup = go.GetComponent<MyPopup>();
        popup.canvas = canvas;
        popup.Open(string.Empty);
    }

    void ParentalGateAccept()
    {
        if (active)
        {
            active = false;
            // A missing target or an empty message name skips sending, but the request is still
            // used up.
            if (targetObject && !string.IsNullOrEmpty(msgAccept))
            {
                targetObject.SendMessage(msgAccept);
            }
        }
    }

    void ParentalGateCancel()
    {
        if (active)
        {
            active = false;
            if (targetObject && !string.IsNullOrEmpty(msgCancel))
            {
                targetObject.SendMessage(msgCancel);
            }
        }
    }
}
