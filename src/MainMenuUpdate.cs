/*
 * Stores a contentRoot reference only and is marked to run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MainMenuUpdate : MonoBehaviour {

	public GameObject contentRoot;
	
}
