/*
 * Binds a Toggle on the same object to AppSettings.MusicOn. Start loads the stored value, then
 * each change saves it, plays toggleSound and calls MyMusic.MusicOnOff.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetMusicOnOff : MonoBehaviour
{
    Toggle toggle;
    public AudioClip toggleSound;

    // Use this for initialization
    void Start()
    {
        toggle = GetComponent<Toggle>();
        // The value is set before the listener is added, so the initial sync does not run
        // OnValueChanged.
        toggle.isOn = AppSettings.MusicOn;
        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    public void OnValueChanged(bool isOn)
    {
        AppSettings.MusicOn = isOn;
        Utils.PlayClip(toggleSound);
        MyMusic.MusicOnOff();
    }
}
