/*
 * Estimates this RectTransform's world-space velocity on every physics step and exposes it as
 * velocity, averaged over the last smoothing samples.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeasureUISpeed : MonoBehaviour {

	public int smoothing = 1;
	public Vector3 velocity;

	Vector3 savedPosition;
	RectTransform rt;
	List<Vector3> list;

	// Use this for initialization
	void Start () {
		list = new List<Vector3> ();
		// Values below 1 are clamped to 1, which means no averaging.
		smoothing = smoothing > 1 ? smoothing : 1;
		velocity = new Vector3 (0f, 0f, 0f);
		rt = GetComponent<RectTransform> ();
		if (rt) 
			savedPosition = rt.position;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (rt) {
			// Movement since the previous step divided by the fixed step length gives units per
			// second.
			Vector3 curVelocity = (rt.position - savedPosition) / Time.fixedDeltaTime;
			velocity = SmoothVector3 (curVelocity, smoothing);
			savedPosition = rt.position;
		}
	}

	Vector3 SmoothVector3(Vector3 v, int k) {
		if (k > 1) {
			// Trims the history to k-1 samples before inserting the newest, so with k=3 the result
			// is the mean of the three latest velocities.
			for (int i = list.Count-1; i >= k-1; i--) {
				list.RemoveAt (i);
			}
			list.Insert (0, v);
			Vector3 res = new Vector3 (0f, 0f, 0f);
			for (int i = 0; i < list.Count; i++) {
				res += list [i];
			}
			return res / list.Count;
		}
		return v;
	}
}
