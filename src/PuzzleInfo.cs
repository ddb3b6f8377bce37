/*
 * Asset holding a puzzle's part layout list plus one display scale for each of two aspect bands.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleInfo : ScriptableObject {
    public List<PuzzlePartInfo> puzzlePartInfos;

    [Tooltip ("Масштаб для iPad, аспект 4/3")]
    public float scale_iPad = 0.9f;
    [Tooltip ("Масштаб для Galaxy S8, аспект 2.1")]
    public float scale_S8 = 1f;
}
