/*
 * Holds two hot keys set in the inspector, defaulting to P and N, and has no behaviour of its own.
 */
using UnityEngine;

public class DebugCompletePazzle : MonoBehaviour
{
    public KeyCode hotKeyPlay = KeyCode.P;
    public KeyCode hotKeyNext = KeyCode.N;
}
