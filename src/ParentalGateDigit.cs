/*
 * One digit key of a parental gate: it keeps its label equal to digit, and it forwards presses to
 * the ParentalGate, whether from the button or from the matching keyboard character. It runs in
 * edit mode, so the label also updates in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ParentalGateDigit : MonoBehaviour
{
    public string digit;
    public Text numberText;

    public ParentalGate parentalGate;

    // Use this for initialization
    void Start()
    {
        if (!numberText)
        {
            numberText = GetComponentInChildren<Text>();
        }

        if (parentalGate == null)
        {
            // Falls back to the nearest ParentalGate up the hierarchy when none is assigned.
            parentalGate = GetComponentInParent<ParentalGate>();
        }
    }

    void Update()
    {
        // Comparing first avoids reassigning the text every frame.
        if (digit != numberText.text)
        {
            numberText.text = digit;
        }

        if (Input.anyKeyDown)
        {
            // Only an exact match with the whole string typed this frame triggers the press.
            if (digit == Input.inputString)
            {
                Debug.Log("KeyPress: " + Input.inputString);
                OnButtonPressed();
            }
        }
    }

    public void OnButtonPressed()
    {
        parentalGate.OnDigitEntered(digit);
    }
}
