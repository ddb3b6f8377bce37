/*
 * Starts a transition to the chosen scene through AppSceneLoader when LoadLevelTransition is
 * called, for example from a UI event.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {

	[Tooltip("Вызываем эту сцену")]
	public AppScenes scene = AppScenes.Scene_Play;
	public float duration = 1f; // Seconds
	public bool useDefaultColor = true;
	public Color color = AppSceneLoader.DefaultColor;


	/// <summary>
	/// Осуществляется переход к новой сцене
	/// </summary>
	public void LoadLevelTransition() {
		// The color field is passed on only when useDefaultColor is off.
		if (useDefaultColor) {
			AppSceneLoader.LoadSceneTransition (scene);
		} else {
			AppSceneLoader.LoadSceneTransition (scene, color);
		}
	}
}
