using UnityEngine;
using UnityEngine.UI;

public class MyFPS : MonoBehaviour {
	Text t;

	float updateInterval = 0.5F;

	private float accum = 0; // FPS accumulated over the interval
	private float frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	// Use this for initialization
	void Start () {
		t = GetComponent<Text> ();
		timeleft = updateInterval;  
	}
	
	// Update is called once per frame
	void Update () {
		timeleft -= Time.deltaTime;
		// Adds each frame's rate, scaled by timeScale. For example, 30 frames of 1/60 s average to
		// 60.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display no fractional digits (f0 format)
			if (t)
				t.text = string.Empty + (accum/frames).ToString("f0");
			timeleft = updateInterval;
			accum = frames = 0;
		}
	}
}
