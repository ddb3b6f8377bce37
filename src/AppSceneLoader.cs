/*
 * Switches scenes by AppScenes value, either at once or through a timed colored transition, and
 * records the requested scene in currentScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public static class AppSceneLoader
{
    public static float LoadLevelDuration = 0.7f;
    public static Color DefaultColor = new Color(0.207f, 0.686f, 0.971f, 1f);


    public static AppScenes currentScene = AppScenes.Scene_Main;


	public static void LoadScene(AppScenes scene){
        currentScene = scene;
        // The enum value is used as the build index, so AppScenes members must follow the build
        // settings order.
        SceneManager.LoadScene((int)scene);
	}


    public static void LoadSceneTransition(AppScenes scene)
    {
        LoadSceneTransition(scene, DefaultColor);
    }
	public static void LoadSceneTransition(AppScenes scene, Color color){
        currentScene = scene;
		Transition.LoadLevel (scene, LoadLevelDuration, color);

	}
}
