/*
 * Camera page that switches puzzles: each load unloads the current one, loads by name and rebuilds
 * the parts without starting play.
 */
using UnityEngine;
using DarkArtsStudios.ScreenshotCreator;

[RequireComponent(typeof(Camera))]
public class PuzzlePage : MonoBehaviour {

    public PuzzleControl puzzleControl;
    
    /// <summary>
    /// Falls back to the first PuzzleControl among its children when none is assigned.
    /// </summary>
    void Start() {
        if (!puzzleControl) {
            puzzleControl = GetComponentInChildren<PuzzleControl>();
        }
    }

    private Camera _camera;
    public new Camera camera {
        get {
            if (!_camera) {
                _camera = GetComponent<Camera>();
            }
            return _camera;
        }
    }

    /// <summary>
    /// GetNext advances the shared index, wrapping back to the first puzzle.
    /// </summary>
    public void LoadNext() {
        puzzleControl.Unload();
        puzzleControl.Load(Puzzles.GetNext());
        puzzleControl.MakePuzzle();
    }

    public void LoadCurrent() {
        puzzleControl.Unload();
        puzzleControl.Load(Puzzles.Current);
        puzzleControl.MakePuzzle();
    }
}
