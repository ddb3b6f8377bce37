/*
 * Plays animals in the puzzle scene through the shared test host and checks loading, dragging,
 * snapping, hit-testing on the mask, finishing, paging and leaving. The static accessors look up
 * PlayControl again on each use, so after a page swap they reach the new current puzzle and its
 * pieces. DragPiece feeds pointer events into the event system one frame at a time, and the tests
 * combine it with scripted Run commands that wait, tap, drag and press keys.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene_Play, from tapping an animal in the menu.</summary>
public class PlayTests : GameTest
{
	/// <summary>
	/// Found anew on each call. A held reference would still point at the old page after Next, or
	/// at a destroyed object after leaving the scene.
	/// </summary>
	static PlayControl Control { get { return GameObject.FindObjectOfType<PlayControl>(); } }
	static PuzzleControl Puzzle { get { return Control.GetPuzzleControl(); } }
	static PuzzlePart[] Parts { get { return Puzzle.GetComponentsInChildren<PuzzlePart>(); } }
	/// <summary>
	/// Turns a point in the puzzle's local space into world space, which the pointer events work
	/// in.
	/// </summary>
	static Vector2 Screen(Vector2 local) { return Puzzle.transform.TransformPoint(local); }
	/// <summary>
	/// Measured in the piece's local space, the same space GetHomePos uses.
	/// </summary>
	static float HomeDistance(PuzzlePart p) { return ((Vector2)p.transform.localPosition - p.GetHomePos()).magnitude; }

	/// <summary>Presses on the piece, starts the drag, moves it so the piece passes through the local points, releases.</summary>
	static void DragPiece(PuzzlePart part, params Vector2[] locals)
	{
		// The press lands on the piece's centre. The first move of 12 units up starts the drag.
		// The same offset is added to every later waypoint, so the pointer keeps that gap from the
		// piece.
		Vector2 from = part.transform.position, start = new Vector2(0, 12);
		EventSystem.current.PointerDown(from);
		GameHost.Frames(1);
		Vector2 at = from + start;
		EventSystem.current.PointerMove(at);
		foreach (Vector2 local in locals) {
			Vector2 to = Screen(local) + start;
			// Ten steps, one frame each. For example, a waypoint 200 units away is covered in
			// moves of 20.
			for (int i = 1; i <= 10; i++) {
				EventSystem.current.PointerMove(Vector2.Lerp(at, to, i / 10f));
				GameHost.Frames(1);
			}
			at = to;
		}
		// The 60 frames give snapping or flying back time to finish before the caller checks the
		// state.
		EventSystem.current.PointerUp(at);
		GameHost.Frames(60);
	}

	[Fact]
	public void PlayingLoadsTheAnimalAndScattersItsPieces()
	{
		Play("cat");
		Assert.Contains("GA.LogScreen: Play: cat", Output);
		// The value comes from the puzzle's loaded info, so this checks that the right animal's
		// data arrived.
		Assert.Equal(0.6f, Puzzle.puzzleInfo.scale_iPad);
		Assert.Equal("backside", Get<Image>("Pages/PuzzlePage/Canvas/Puzzle").sprite.name);
		Assert.Equal(1, Get<Image>("Pages/PuzzlePage/Canvas/Puzzle").material.GetInt("ShowGrid"));
		// The piece names carry their mask colours, and their order is the order of the children.
		Assert.Equal(new[] { "PuzzlePart-RGBA(0.000, 0.000, 1.000, 1.000)", "PuzzlePart-RGBA(1.000, 1.000, 0.000, 1.000)",
			"PuzzlePart-RGBA(1.000, 0.000, 0.000, 1.000)", "PuzzlePart-RGBA(0.000, 1.000, 0.000, 1.000)" }, Parts.Select(p => p.name));
		foreach (PuzzlePart p in Parts) {
			Assert.Equal(PuzzlePart.State.Away, p.state);
			Assert.True(((Vector2)p.transform.localPosition - p.GetAwayPos()).magnitude < 0.01f);
			Assert.True(Shown("Pages/PuzzlePage/Canvas/Puzzle/" + p.name));
		}
		// A single value from the loaded layout. Piece sizes come from data, not from the prefab.
		Assert.Equal(393.75f, ((RectTransform)Parts[0].transform).sizeDelta.y, 2);
	}

	[Fact]
	public void APieceDroppedNearHomeSnapsHomeAndOneDroppedFarFliesBack()
	{
		Play("dog");
		PuzzlePart part = Parts[0];
		Vector2 away = part.transform.localPosition;
		// A drop 200 units to the right of home is outside the snap radius. The piece returns to
		// the exact position it held before.
		DragPiece(part, part.GetHomePos() + new Vector2(200, 0));
		Assert.Equal(PuzzlePart.State.Away, part.state);
		Assert.True(((Vector2)part.transform.localPosition - away).magnitude < 0.01f);
		Assert.Equal(1f, part.transform.localScale.z);

		// Two fingers: the first piece's drag ends while the second piece is still dragged home.
		PuzzlePart second = Parts[1];
		// The handlers are called directly, so two drags can overlap without the event system.
		// Ending the first drag must not cancel or snap the second.
		var firstDrag = Parts[2].GetComponent<PuzzlePartDragHandeler>();
		var secondDrag = second.GetComponent<PuzzlePartDragHandeler>();
		var first = new PointerEventData { position = Parts[2].transform.position };
		var other = new PointerEventData { position = second.transform.position };
		firstDrag.OnBeginDrag(first);
		secondDrag.OnBeginDrag(other);
		firstDrag.OnEndDrag(first);
		other.position = Screen(second.GetHomePos());
		secondDrag.OnDrag(other);
		secondDrag.OnEndDrag(other);
		GameHost.Frames(60);
		Assert.Equal(PuzzlePart.State.Home, second.state);

		// The path passes 60 units above home and then ends on it. A piece at home stops taking
		// raycasts, so it can no longer be picked up.
		DragPiece(part, part.GetHomePos() + new Vector2(0, 60), part.GetHomePos());
		Assert.Equal(PuzzlePart.State.Home, part.state);
		Assert.True(HomeDistance(part) < 0.01f);
		Assert.False(part.GetComponent<Image>().raycastTarget);
		Assert.Contains("* OnPuzzlePartHome() " + part.name, Output);
	}

	[Fact]
	public void APressCountsOnlyOnThePiecesOwnMaskColour()
	{
		Play("cow");
		PuzzlePart part = Parts[2];
		var rect = ((RectTransform)part.transform).rect;
		// Scans the centres of a 20 by 20 grid of mask cells for the first transparent one. For
		// example, i = 21 gives (0.075, 0.075).
		Vector2 uvOff = Enumerable.Range(0, 400).Select(i => new Vector2(i % 20 / 20f + 0.025f, i / 20 / 20f + 0.025f)).First(part.IsMaskTextelTransparent);
		Vector2 uvOn = new Vector2(0.3f, 0.6f);
		Assert.False(part.IsMaskTextelTransparent(uvOn));
		var hits = new System.Collections.Generic.List<RaycastResult>();
		EventSystem.current.RaycastAll(new PointerEventData { position = part.transform.TransformPoint(rect.min + Vector2.Scale(rect.size, uvOff)) }, hits);
		// The press on a transparent texel falls through the piece to the background behind it.
		Assert.NotEqual(part.gameObject, hits[0].gameObject);
		Assert.Equal("Background", hits[0].gameObject.name);
		EventSystem.current.RaycastAll(new PointerEventData { position = part.transform.TransformPoint(rect.min + Vector2.Scale(rect.size, uvOn)) }, hits);
		Assert.Equal(part.gameObject, hits[0].gameObject);
	}

	[Fact]
	public void AutoCompletionEndsTheDragNearHomeAndTheSnapDistanceRules()
	{
		Play("goat");
		PuzzlePart part = Parts[1];
		// The path comes within 15 units of home and then moves away to 60. With auto completion
		// left on, that close pass is enough to snap the piece home.
		DragPiece(part, part.GetHomePos() + new Vector2(0, 15), part.GetHomePos() + new Vector2(0, 60));
		Assert.Equal(PuzzlePart.State.Home, part.state);

		// With auto completion off, only the release point counts. A release at 35 units stays
		// away and one at 25 snaps, so the snap radius lies between those two.
		PlayerPrefs.SetInt("PuzzleAutoCompletion", 0);
		part = Parts[2];
		DragPiece(part, part.GetHomePos() + new Vector2(0, 15), part.GetHomePos() + new Vector2(0, 60));
		Assert.Equal(PuzzlePart.State.Away, part.state);
		DragPiece(part, part.GetHomePos() + new Vector2(0, 35));
		Assert.Equal(PuzzlePart.State.Away, part.state);
		DragPiece(part, part.GetHomePos() + new Vector2(0, 25));
		Assert.Equal(PuzzlePart.State.Home, part.state);
	}

	/// <summary>Drags every piece home.</summary>
	void Complete()
	{
		// Parts is queried once, before the loop. Each piece is dragged straight to its home.
		foreach (PuzzlePart p in Parts) DragPiece(p, p.GetHomePos());
	}

	[Fact]
	public void FinishingShowsThePictureBalloonsSoundAndNext()
	{
		Play("pig");
		Complete();
		Assert.True(Shown("Pages/PuzzlePage/Canvas/Balloons"));
		Run("wait 1");
		// After a second the balloons are moving. A later sample of the same balloon must be
		// higher, so they rise.
		Balloon balloon = GameObject.FindObjectsOfType<Balloon>().First();
		float y = balloon.transform.position.y;
		Run("wait 0.2");
		Assert.True(balloon.transform.position.y > y);
		Vector2 at = GameHost.ScreenRect((RectTransform)balloon.transform).center;
		Run("tap " + at.x + " " + at.y);
		// A popped balloon stops taking raycasts, which tells it apart from the ones still
		// floating.
		Balloon popped = GameObject.FindObjectsOfType<Balloon>().First(b => !b.GetComponent<Image>().raycastTarget);
		Assert.True(popped.balloonPopParticle.isPlaying);
		Run("wait 1");
		// A destroyed Unity object compares as false, so this checks that the popped balloon is
		// removed after its particle burst.
		Assert.False(popped);
		Gone("Pages/PuzzlePage/Canvas/ButtonNext");

		// The Next button stays hidden while the balloons fly and appears after they are gone. The
		// finished picture then replaces the pieces.
		Run("wait 7");
		Gone("Pages/PuzzlePage/Canvas/Balloons");
		Assert.True(Shown("Pages/PuzzlePage/Canvas/ButtonNext"));
		Assert.Equal("image", Get<Image>("Pages/PuzzlePage/Canvas/Puzzle").sprite.name);
		Assert.Empty(Parts);
		Assert.Equal("pig", Puzzle.animalSound.name);
		Run("wait 2", "tap Pages/PuzzlePage/Canvas/Puzzle", "wait 0.5");
		Assert.True(GameObject.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip == Puzzle.animalSound));
		// Tapping the finished picture plays the animal's sound. It also bounces the picture to
		// 1.1 scale, which has settled back to 1 a second later.
		Assert.Equal(1.1f, Puzzle.aspectScaler.scaleK, 3);
		Run("wait 1");
		Assert.Equal(1f, Puzzle.aspectScaler.scaleK, 3);
	}

	[Fact]
	public void NextSwapsThePagesAndWrapsAfterTheLastAnimal()
	{
		Play("rooster");
		PuzzlePage first = Control.CurrentPage;
		// Rooster is the last animal, so the page made ready in the background wraps around to
		// cat.
		Assert.Equal("cat", Control.NextPage.puzzleControl.puzzleName);
		Control.DebugPlayFinish();
		Run("wait 9", "tap Pages/PuzzlePage/Canvas/ButtonNext", "wait 0.5");
		Assert.NotEqual(first, Control.CurrentPage);
		// During the swap both pages' cameras render. Three seconds later only the new page's
		// camera is still on.
		Assert.True(first.camera.enabled && Control.CurrentPage.camera.enabled);
		Run("wait 3");
		Assert.False(first.camera.enabled);
		Assert.Equal("cat", Puzzle.puzzleName);
		Assert.Equal("dog", Control.NextPage.puzzleControl.puzzleName);
		Assert.All(Parts, p => Assert.Equal(PuzzlePart.State.Away, p.state));
		Assert.Contains("GA.LogScreen: Play: cat", Output);
		PuzzlePart part = Parts[0];
		string path = "Pages/PuzzlePage/Canvas/Puzzle/" + part.name;
		// The drag begins at the first of its ten steps, so the piece trails the pointer by that step.
		Vector2 to = Centre(path) + (Screen(part.GetHomePos()) - (Vector2)part.transform.position) / 0.9f;
		// The drop point is the piece's home in screen terms, so the new page's pieces can be
		// played.
		Run("drag " + path + " " + to.x + " " + to.y, "wait 1");
		Assert.Equal(PuzzlePart.State.Home, part.state);
	}

	[Fact]
	public void BackKeyAndHomeButtonGoBackToTheMenu()
	{
		Play("hen");
		Run("key Escape", "wait 2");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		// Leaving unloads the play scene, so no PlayControl remains and lookups of it compare as
		// false.
		Assert.False(Control);
		Assert.Empty(GameObject.FindObjectsOfType<PuzzlePart>());
		Assert.True(Shown("Canvas/LevelSelect"));
		Assert.Contains("GA.LogScreen: Play Closed", Output);

		Play("hen");
		Run("tap Canvas/ButtonHome", "wait 2");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
	}
}
