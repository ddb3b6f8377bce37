/*
 * Horizontally paged ScrollRect menu whose pages are the content's children. Buttons, toggles and
 * swipes set a target scroll position. Update eases toward it over easeTime, or pulls toward it
 * with a per-frame Lerp when no ease is running, for example after a short drag. Nav buttons show
 * only once the view has settled, and every page change raises onCurrentPageChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MyLevelSelect : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	public CameraTransitions.EaseType easeType;
	/// <summary>
	/// Compared with the normalized drag distance times PageCount. With 4 pages and the default of
	/// 0.1, a drag beyond 0.025 counts as a swipe.
	/// </summary>
	public float swipeDistance = 0.1f;
	public CameraTransitions.EaseMode easeMode = CameraTransitions.EaseMode.InOut;
	public float easeTime = 1;
	public float backSpeed = 10;

	public AudioClip tweenSound;

    ScrollRect scrollRect;

    float targetHorizontalPosition;
    bool isDraging;

    float startT;
    float startDragPosX;

	public UnityEvent onCurrentPageChanged;

	public MyTweenButton btnLeft;
	public MyTweenButton btnRight;


	public int CurrentPageIdx {
		get { return _currentPageIdx; }
		set {
			if (_currentPageIdx != value ) {
				_currentPageIdx = value;
				onCurrentPageChanged.Invoke();
			}
		}
	}

	/// <summary>
	/// Static, so all instances share the selected page and it is kept when the menu scene loads
	/// again.
	/// </summary>
	static int _currentPageIdx = 0;
	/// <summary>
	/// -100 marks that no timed ease is running. Positions taken from the scroll rect are near 0 or
	/// above, so Update's &gt; -10 test tells the two cases apart.
	/// </summary>
	float startPosX = -100;

	void Awake() {
		scrollRect = GetComponent<ScrollRect>();
	}

	void Start() {
		ShowPageAnimated(CurrentPageIdx);
	}

	public int PageCount {
		get { 
			return scrollRect.content.transform.childCount;
		}
	}

	public float PageOffset(int pageIdx) {
		// Maps a page to its normalized scroll position: with 5 pages, page 2 gives 2/4 = 0.5.
		float offset = ((float)pageIdx) / (PageCount-1);
		return offset;
	}

	public void TweenMenuPanel(int pageIdx) {
		if (pageIdx < 0 || pageIdx >= scrollRect.content.childCount ) {
			Debug.LogError("* TweenMenuPanel() bad pageIdx: " + pageIdx);
			return;
		}
		var menuPanel = scrollRect.content.GetChild(pageIdx).GetComponent<TweenMenuPanel>();
		if (menuPanel) {
			menuPanel.TweenItems();
		} else {
			Debug.LogError("* TweenMenuPanel() menuPanel == null");
		}
	}

    void Update() {
        if (!isDraging) {

			// A timed ease runs only after EaseToPage has set startPosX and when easeTime exceeds
			// 0.05. startT advances as a 0..1 fraction of easeTime.
			if (startPosX > -10f && easeTime > 0.05f ) {
				startT += Time.deltaTime / easeTime;
				if (startT < 1) {
					scrollRect.horizontalNormalizedPosition = CameraTransitions.Easing.Ease(easeType, easeMode, startPosX, targetHorizontalPosition, startT);
					ShowButtons( false );
				} else {
					scrollRect.horizontalNormalizedPosition = targetHorizontalPosition;
					startPosX = -100;
					ShowButtons( true );
				}
			} else {
				// Otherwise the view Lerps toward the target by deltaTime times backSpeed each
				// frame and snaps once it is within 0.001, which pulls back a drag that was too
				// short to count as a swipe.
				if (Mathf.Abs(scrollRect.horizontalNormalizedPosition - targetHorizontalPosition) < 0.001f) {
					scrollRect.horizontalNormalizedPosition = targetHorizontalPosition;
					ShowButtons( true );
				} else {
					scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetHorizontalPosition, (Time.deltaTime* backSpeed));
					ShowButtons( false );
				}
			}
		} else {
			ShowButtons( false );
		}
	}

	void ShowButtons(bool visible) {

		// The left button stays hidden on the first page and the right one on the last, even when
		// visible is true.
		bool hideLeft = CurrentPageIdx <= 0;
		bool hideRight = CurrentPageIdx >= PageCount-1;
		if (btnLeft) {
			btnLeft.Visible = visible && !hideLeft;
		}
		if (btnRight) {
			btnRight.Visible = visible && !hideRight;
		}
	}

	public void OnBeginDrag(PointerEventData eventData) {
		isDraging = true;
		startPosX = -100;
        startDragPosX = scrollRect.horizontalNormalizedPosition;
	}

	public void OnEndDrag(PointerEventData eventData) {
		isDraging = false;

		float deltaPosX = scrollRect.horizontalNormalizedPosition - startDragPosX;
        if (Mathf.Abs(deltaPosX) * PageCount > swipeDistance)
        {
			if (deltaPosX > 0) {
				SelectNext();
			} else {
                SelectPrev();
			}
		}
	}

    public int GetClosestPageIdx() {
		float posX = scrollRect.horizontalNormalizedPosition; 
        int closestPage = 0;
		float minD = Mathf.Abs(PageOffset(closestPage) - posX);
		for (int i = 1; i < PageCount; i++) {
			float d = Mathf.Abs(PageOffset(i) - posX);
			if (d < minD) {
				closestPage = i;
				minD = d;
			}
		}

		return closestPage;
	}

	public void ShowPageAnimated(int idx) {
		// Jumps straight to the page without easing and replays that page's item tweens.
		idx = Mathf.Clamp(idx, 0, PageCount-1);
		CurrentPageIdx = idx;
		targetHorizontalPosition = PageOffset(CurrentPageIdx);
		if (scrollRect) {
			scrollRect.horizontalNormalizedPosition = targetHorizontalPosition;
		}
		TweenMenuPanel( CurrentPageIdx );
	}

	public void SelectPage(int idx)
    {
        EaseToPage(idx);
    }

    public void SelectPrev()
    {
        EaseToPage(CurrentPageIdx - 1);
    }

    public void SelectNext()
    {
        EaseToPage(CurrentPageIdx + 1);
	}

	public void EaseToPage(int idx) {
		idx = Mathf.Clamp(idx, 0, PageCount-1);

        // A request for the current page does nothing and plays no sound, including an
        // out-of-range request that clamps to it.
        if (idx != CurrentPageIdx)
        {
            Debug.Log ("* EaseToPage: " + idx);
			startPosX = scrollRect.horizontalNormalizedPosition;
			startT = 0;
			CurrentPageIdx = idx;
			targetHorizontalPosition = PageOffset(CurrentPageIdx);

			PlayTweenSound();
		}
	}


	void PlayTweenSound() {
		Utils.PlayClip(tweenSound);
	}
}
