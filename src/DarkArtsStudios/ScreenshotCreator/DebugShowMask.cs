/*
 * Flags an object carrying a UI Mask with a showMask switch, on by default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DarkArtsStudios.ScreenshotCreator
{
    [RequireComponent(typeof(Mask))]
    public class DebugShowMask : MonoBehaviour
    {
        public bool showMask = true;
    }
}
