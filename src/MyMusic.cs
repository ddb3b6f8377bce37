/*
 * The first instance survives scene loads and starts the music after firstPlayDelay, while later
 * instances destroy themselves. MusicOnOff syncs the AudioSource with AppSettings.MusicOn and
 * leaves music that is already playing running.
 */
using UnityEngine;

public class MyMusic : MonoBehaviour {

	public static MyMusic instance;

	public float firstPlayDelay = 3f;

	void Awake () {
		if (!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			Invoke("FirstPlay", firstPlayDelay);
		} else {
			Destroy(gameObject);
		}
	}

	void FirstPlay() {
		MusicOnOff();
	}

	public static void MusicOnOff() {
		AudioSource aud = instance.GetComponent<AudioSource>();
		if (AppSettings.MusicOn && !aud.isPlaying ) {
			aud.Play();
		} else if (!AppSettings.MusicOn) {
			aud.Stop();
		}
	}

}
