/*
 * Shows one puzzle's texture as a centered sprite when it starts, and PlayNow stores that puzzle
 * as current before switching to the play scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuItem : MonoBehaviour {

	public string puzzleName;
	public Image image;

	void Start () {
		LoadImage();
	}

	public void LoadImage() {
		Texture2D tex =  PuzzleControl.LoadPuzzleTexture( puzzleName );
		image.sprite = Sprite.Create(tex, new Rect(0,0,tex.width,tex.height), new Vector2(0.5f,0.5f), 100, 0, SpriteMeshType.Tight);
	}


	void OnEnable() {
	}

	public void PlayNow() {
		Puzzles.Current = puzzleName;
		AppSceneLoader.LoadSceneTransition( AppScenes.Scene_Play );
	}
}
