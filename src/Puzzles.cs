/*
 * Static registry of fifteen puzzle names with a shared current index. The class derives from
 * List<string>, but all its state lives in static fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class Puzzles : List<string> {

    static private List<string> puzzleList;
    static private int currentIdx = 0;
    static Puzzles() {
        puzzleList = new List<string>();
        puzzleList.Add ("cat");
        puzzleList.Add ("dog");
        puzzleList.Add ("cow");
        puzzleList.Add ("goat");
        puzzleList.Add ("rabbit");
        puzzleList.Add ("horse");
        puzzleList.Add ("sheep");
        puzzleList.Add ("donkey");
        puzzleList.Add ("duck");
        puzzleList.Add ("hamster");
        puzzleList.Add ("hen");
        puzzleList.Add ("mouse");
        puzzleList.Add ("pig");
        puzzleList.Add ("rat");
        puzzleList.Add ("rooster");
    }

    /// <summary>
    /// The setter clamps to the list range; with 15 names, 20 becomes 14 and -3 becomes 0.
    /// </summary>
    static public int CurrentIdx {
        get {
            return currentIdx;
        }
        set {
            currentIdx = Mathf.Clamp(value, 0, puzzleList.Count - 1);
        }
    }

    /// <summary>
    /// The setter trims the value and matches it exactly, so case matters. An unknown name logs an
    /// error and leaves the index unchanged.
    /// </summary>
    static public string Current {
        get {
            return puzzleList [currentIdx];
        }
        set {
            int idx = puzzleList.IndexOf(value.Trim());
            if (idx >= 0) {
                currentIdx = idx;
            } else {
                Debug.LogError("@ Puzzle Name not found: " + value);
            }
        }
    }

    /// <summary>
    /// Advances and wraps: from 14, the last index, it returns to 0.
    /// </summary>
    static public string GetNext() {
        currentIdx++;
        if (currentIdx >= puzzleList.Count) {
            currentIdx = 0;            
        }
        return Current;
    }
}
