/*
 * Exposes a static Purchaser field; BuyFullVersion only logs an error.
 */
using UnityEngine;

public class Purchaser : MonoBehaviour {
	
	public static Purchaser purchaser;
	
	public void BuyFullVersion() {
		Debug.LogError("* BuyFullVersion() - not implemented");
	}
}
