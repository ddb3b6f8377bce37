/*
 * Derives puzzle-piece regions from a color-coded mask texture and saves them into the current
 * page's puzzle description. ProcessMask first scans the mask for distinct colors, then measures
 * each color's bounding box in normalized texture coordinates. It then stores the list on the
 * PuzzleControl and writes it out as JSON. The other public members forward to the PuzzleControl
 * of whichever page PlayControl shows; PlayControl is found in Start, and the name field is
 * refreshed on every page change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

	public class MaskProcessor:MonoBehaviour {
		public PuzzlePart prefabPuzzlePart;
		public InputField puzzleName;

		public List<PuzzlePartInfo> maskInfo;
		[Range (0, 100)]
		[Tooltip ("Размер сетки для определения цветов, 0 = 0.1%, 100 = 10% от разрешения маски")]
		public float gridSize = 10;

		PlayControl playControl;

		/// <summary>
		/// Resolved on each access so it follows page switches; this needs Start to have run first.
		/// </summary>
		PuzzleControl puzzleControl {
			get {
				return playControl.GetPuzzleControl ();
			}
		}

		public bool isEditMode {
			get {
				return puzzleControl.isEditMode;
			}
			set {
				puzzleControl.isEditMode = value;
			}
		}

		public bool ShowGrid {
			get {
				return puzzleControl.ShowGrid;
			}
			set {
				puzzleControl.ShowGrid = value;
			}
		}

		// Use this for initialization
		void Start() {
			playControl = GetComponentInParent<PlayControl> ();
			playControl.onPageChanged.AddListener (OnPageChanged);
			OnPageChanged ();
		}

		void OnPageChanged() {
			puzzleName.text = puzzleControl.puzzleName;
		}

		bool CompareColors( Color color1, Color color2) {
			return color1 == color2;
		}

		// Ищем цвета на маске
		void ScanMaskForColors() {
			maskInfo = new List<PuzzlePartInfo> ();
			Texture2D maskTex = puzzleControl.puzzleMask;

			// gridSize is clamped to 1..100 and divided by 1000. The default of 10 gives a step of
			// 0.01, which is roughly 99 samples per axis in UV space.
			float step = Mathf.Clamp (gridSize, 1, 100) / 1000f;  // Шаг по текселям для определения цвета, 0.001 = 0.1%
			for (float j = 0; j < 1 - step; j += step) {
				for (float i = 0; i < 1 - step; i += step) {
					Color col0 = maskTex.GetPixelBilinear (i, j);
					// White is background and never becomes a piece.
					if (col0 == Color.white)
						continue;
					Color col1 = maskTex.GetPixelBilinear (i + step, j);
					Color col2 = maskTex.GetPixelBilinear (i, j + step);
					Color col3 = maskTex.GetPixelBilinear (i + step, j + step);
					// Если цвета совпадают, то записываем его в список
					if (col0 == col1 && col0 == col2 && col0 == col3) {
						bool inList = false;
						for (int k = 0; k < maskInfo.Count; k++) {
							PuzzlePartInfo info = maskInfo [k];
							// Если такой цвет уже есть в списке, выходим
							if (col0 == info.maskColor) {
								inList = true;
								break;
							}
						}
						if (!inList) {
							// Если такого цвета еще нет, то добавляем
							PuzzlePartInfo info = new PuzzlePartInfo (
								                      col0, 
								                      new Vector2 (i, j), 
								                      new Vector2 (i + step, j + step)
							                      );
							maskInfo.Add (info);
						}
					}
				}
			}
			int notFoundCount = 0;
			// Определяем прямоугольную область для каждого найденного цвета

			int mWidth = maskTex.width;
			int mHeight = maskTex.height;
			// In this pass each pixel whose color exactly matches a listed color is merged into
			// that info's min and max corners. The right and top edges use i+1 so a whole texel is
			// covered; pixel 511 in a 512-wide mask gives a right edge of 1.0.
			for (int j = 0; j < mHeight; j++) {
				for (int i = 0; i < mWidth; i++) {
					Color col0 = maskTex.GetPixel (i, j);
					// Проверяем попадающие в список цвета
					bool inList = false;
					for (int k = 0; k < maskInfo.Count; k++) {
						PuzzlePartInfo info = maskInfo [k];
						if (CompareColors (col0, info.maskColor)) {
							info.maskPosLeftBottom.x = Mathf.Min ((float)i / mWidth, info.maskPosLeftBottom.x);
							info.maskPosLeftBottom.y = Mathf.Min ((float)j / mHeight, info.maskPosLeftBottom.y);
							info.maskPosRightUp.x = Mathf.Max ((float)(i + 1) / mWidth, info.maskPosRightUp.x);
							info.maskPosRightUp.y = Mathf.Max ((float)(j + 1) / mHeight, info.maskPosRightUp.y);
							inList = true;
							break;
						}
					}
					if (!inList) {
						if (col0 != Color.white) {
							// Only the first ten unmatched non-white pixels are logged. y is
							// printed as mHeight - j, counting from the top, because GetPixel rows
							// start at the bottom.
							if (notFoundCount++ < 10) {
								Debug.LogError ("* Not found color:" + col0 + " x:" + i + " y:" + (mHeight - j));
							}
						}
					}
				}

			}
			// Two texels of the mask width, for example 2/1024 ≈ 0.002 on a 1024-wide mask. It is
			// used on both axes, and the result is clamped to 0..1.
			float extend = 1f/maskTex.width*2;
			// Отодвигаем краями на 2 текселя наружу
			for (int i = 0; i < maskInfo.Count; i++) {
				PuzzlePartInfo info = maskInfo [i];
				info.maskPosLeftBottom = new Vector2 (Mathf.Clamp01 (info.maskPosLeftBottom.x - extend), Mathf.Clamp01 (info.maskPosLeftBottom.y - extend));
				info.maskPosRightUp = new Vector2 (Mathf.Clamp01 (info.maskPosRightUp.x + extend), Mathf.Clamp01 (info.maskPosRightUp.y + extend));
			}
		}

		public void ProcessMask() {
			ScanMaskForColors ();
			ApplyMask ();
		}

		public void MakePuzzle() {
			puzzleControl.MakePuzzle();
		}

		public void Play() {
			puzzleControl.Play ();
		}


		public void UpdatePositions() {
			float canvasAspect = puzzleControl.GetCanvasAspect ();
			// Only aspects between 1.3 and 1.4, or between 1.9 and 2.2, are accepted. 4:3 (1.333)
			// passes and 16:9 (1.778) fails. A failure shows a dialog and throws, so nothing is
			// saved.
			if ((canvasAspect > 1.3 && canvasAspect < 1.4) 
			    || (canvasAspect > 1.9 && canvasAspect < 2.2)) {
				puzzleControl.UpdatePuzzlePartPositions ();
			} else {
				Utils.DisplayEditorDialog ("Error", "UpdatePositions(), Incorrect aspect:" + canvasAspect, "OK");
				throw new System.Exception ("UpdatePositions(), Incorrect aspect:" + canvasAspect);
			}
			// save
			Save ();
		}


		public void ApplyMask() {
			// Replaces the puzzle's part list with whatever maskInfo holds, so a scan should come
			// first.
			puzzleControl.puzzleInfo.puzzlePartInfos = maskInfo;
			Save ();
		}

		public void Save() {
			File.WriteAllText (puzzleControl.GetPuzzleInfoPath (), puzzleControl.GetJsonString (2));
		}

		public void Load() {
			puzzleControl.Load (puzzleName.text);

		}
	}
