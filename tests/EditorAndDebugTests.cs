/*
 * Drives the puzzle editor and the debug panel of the play scene through GameHost commands, then
 * checks what they change: the loaded puzzle, the mask processor's results, the puzzle file the
 * editor writes, and pieces, labels and log lines. The editor test writes a real puzzleinfo file
 * under the assets and deletes it in its finally block. The debug test sends raw pointer events
 * through EventSystem.current, one frame per move, so the panel's speed measurement has a known
 * time base.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The puzzle editor and the debug tools of Scene_Play.</summary>
public class EditorAndDebugTests : GameTest
{
	/// <summary>
	/// Looked up on each use, so it always gives the puzzle of whichever PlayControl is current
	/// after a load.
	/// </summary>
	static PuzzleControl Puzzle { get { return GameObject.FindObjectOfType<PlayControl>().GetPuzzleControl(); } }

	[Fact]
	public void TheEditorProcessesAMaskAndSavesThePieces()
	{
		// The editor writes this file during the test; the finally block deletes it and unloads
		// resources, so a horse puzzleinfo does not outlive the test.
		string file = Path.Combine(Root, "Assets/DIS/Puzzles/Resources/Puzzles/horse/puzzleinfo.txt");
		try {
			Play("cat");
			for (int i = 0; i < 7; i++) Run("tap Canvas/EditorSwitch");
			Assert.Equal("cat", Get<InputField>("Canvas/Editor/EditorPane/PuzzleName").text);
			Run("tap Canvas/Editor/EditorPane/PuzzleName", "type horse", "tap Canvas/Editor/EditorPane/ButtonLoad");
			Assert.Equal("horse", Puzzle.puzzleName);
			// Rect is only a holder of two points here: x and y are the left-bottom corner, while
			// width and height carry the right-up corner, not a size.
			Rect[] shipped = Puzzle.puzzleInfo.puzzlePartInfos.Select(p => new Rect(p.maskPosLeftBottom.x, p.maskPosLeftBottom.y, p.maskPosRightUp.x, p.maskPosRightUp.y)).ToArray();

			// 2048x1536 is a 4:3 screen (aspect 1.33); the saved positions are checked under
			// posAway_iPad, and the 16:9 run below is refused.
			Run("screen 2048 1536", "wait 1", "tap Canvas/Editor/EditorPane/ButtonProcessMask");
			var found = Get<MaskProcessor>("Canvas/Editor/EditorPane").maskInfo;
			Assert.Equal(shipped.Length, found.Count);
			for (int i = 0; i < found.Count; i++) {
				// Each corner must match the shipped value to five decimal places.
				Assert.Equal(shipped[i].x, found[i].maskPosLeftBottom.x, 5);
				Assert.Equal(shipped[i].y, found[i].maskPosLeftBottom.y, 5);
				Assert.Equal(shipped[i].width, found[i].maskPosRightUp.x, 5);
				Assert.Equal(shipped[i].height, found[i].maskPosRightUp.y, 5);
			}
			Run("tap Canvas/Editor/EditorPane/ButtonMakePuzzle", "tap Canvas/Editor/EditorPane/ButtonPlay", "wait 2");
			PuzzlePart moved = Puzzle.GetComponentsInChildren<PuzzlePart>()[0];
			// Moving the first piece up 50 local units should show up as its posAway_iPad.y once
			// ButtonUpdatePositions saves.
			moved.transform.localPosition += new Vector3(0, 50, 0);
			Run("tap Canvas/Editor/EditorPane/ButtonUpdatePositions");

			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) {
				JsonElement[] parts = doc.RootElement.GetProperty("PuzzleParts").EnumerateArray().ToArray();
				Assert.Equal(4, parts.Length);
				Assert.Equal(moved.transform.localPosition.y, parts[0].GetProperty("posAway_iPad").GetProperty("y").GetSingle(), 3);
				Assert.Equal(found[3].maskColor.g, parts[3].GetProperty("maskColor").GetProperty("g").GetSingle());
			}

			Run("screen 1920 1080", "wait 1", "tap Canvas/Editor/EditorPane/ButtonUpdatePositions");
			// 1920/1080 is 1.777…, and Contains also matches when more digits follow "1.77".
			Assert.Contains("UpdatePositions(), Incorrect aspect:1.77", Output);
		} finally {
			File.Delete(file);
			Resources.UnloadUnusedAssets();
		}
	}

	[Fact]
	public void TheDebugToolsShowFinishAndMeasure()
	{
		Play("mouse");
		// D toggles the panel: the first press opens it, the second (below) closes it, and
		// ButtonDebug opens it again.
		Run("key D", "wait 0.1");
		Assert.Equal(SystemInfo.operatingSystem, Get<Text>("Canvas/DebugTools/DebugPanel/OS").text);
		Run("key D");
		Gone("Canvas/DebugTools/DebugPanel");
		Run("tap Canvas/ButtonDebug", "tap Canvas/DebugTools/DebugPanel/ButtonTestSO");
		Assert.Equal("SO2", Get<TestSO>("Canvas/DebugTools/DebugPanel/ButtonTestSO").so.name);

		Run("tap Canvas/DebugTools/DebugPanel/PointerTest");
		Assert.Contains("* PointerTest local: (200.0, 80.0)  norm: (0.5, 0.5)", Output);

		Transform panel = Find("Canvas/DebugTools/DebugPanel/DragPanel").transform;
		Vector3 start = panel.position;
		// Five moves of 20 units left, one frame apart, are 20 units a frame; at 60 frames a
		// second that is -1200, the velocity expected below.
		EventSystem.current.PointerDown(start);
		for (int i = 1; i <= 5; i++) {
			EventSystem.current.PointerMove((Vector2)start - new Vector2(20 * i, 0));
			GameHost.Frames(1);
		}
		Assert.Equal(-20 * 60, Get<MeasureUISpeed>("Canvas/DebugTools/DebugPanel/DragPanel").velocity.x, 1);
		EventSystem.current.PointerUp((Vector2)start - new Vector2(100, 0));
		Assert.Equal(start.x - 80, panel.position.x, 1);
		// The dragged panel is expected to become its parent's last child.
		Assert.Equal(panel, panel.parent.GetChild(panel.parent.childCount - 1));

		Vector3 image = Find("Canvas/DebugTools/DebugPanel/DragImage").transform.position;
		// The image is dragged 110 units right but only 99 are expected, and its alpha is back at
		// 1 once the drag ends.
		Run("drag Canvas/DebugTools/DebugPanel/DragImage " + (image.x + 110) + " " + image.y);
		Assert.Equal(image.x + 99, Find("Canvas/DebugTools/DebugPanel/DragImage").transform.position.x, 1);
		Assert.Equal(1f, Get<CanDragImageAlfa>("Canvas/DebugTools/DebugPanel/DragImage").color.a);

		// Finish must put every piece in the Home state and show the balloons.
		Run("tap Canvas/DebugTools/DebugPanel/ButtonFinish", "wait 2");
		Assert.All(Puzzle.GetComponentsInChildren<PuzzlePart>(), p => Assert.Equal(PuzzlePart.State.Home, p.state));
		Assert.True(Shown("Pages/PuzzlePage/Canvas/Balloons"));
	}
}
