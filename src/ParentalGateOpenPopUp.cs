/*
 * Opens a parental gate popup and, once it reports acceptance, opens another popup and closes
 * popupToClose. OpenParentalGate registers this object as the gate's messageReceiver and sets
 * isActive. Only an accept that follows this object's own request opens popupPrefab, after
 * openPopupDelay; a cancel just clears the flag.
 */
using UnityEngine;

public class ParentalGateOpenPopUp : MonoBehaviour {
	public GameObject popupParentalGate;

	[Tooltip("This popup opens on ParentalGate Accept")]
	public GameObject popupPrefab;
	[Tooltip("This popup will be closed on ParentalGate Accept")]
	public MyPopup popupToClose;

	public Canvas canvas;

	public float openPopupDelay = 0.5f;

	bool isActive;

	protected void Start() {
		// Если ремню назначены канвасы - используем их 
		if (!canvas) {
			
			// When no canvas is assigned, the first object tagged Main Canvas supplies it.
			GameObject[] mCanvas = GameObject.FindGameObjectsWithTag("Main Canvas");

			if(mCanvas.Length > 0){
				canvas = mCanvas[0].GetComponent<Canvas>();
			}else{
				Debug.LogError ("Main Canvas tag not found!");
			}
		}
	}

	public void OpenParentalGate() {
		isActive = true;
		popupParentalGate.GetComponent<ParentalGate> ().messageReceiver = gameObject;
		OpenPopup (popupParentalGate);
	}

	public void OpenPopup(GameObject popupPrefab) {

		GameObject popup = Instantiate(popupPrefab);
		popup.SetActive (true);
		// The popup is made active at zero scale and parented without keeping its world position,
		// then given the canvas before Open is called.
		popup.transform.localScale = Vector3.zero;

		popup.transform.SetParent (canvas.transform, false);

		MyPopup mypopup = popup.GetComponent<MyPopup> ();

		mypopup.canvas = canvas;
		mypopup.Open ("", null);
	}

	private void ParentalGateAccept() {
		if (isActive) {
			isActive = false;
			Invoke("OpenPopupDelayed", openPopupDelay);
		}
	}

	private void ParentalGateCancel() {
		isActive = false;
	}

	private void OpenPopupDelayed() {
		OpenPopup (popupPrefab);
		if (popupToClose) {
			popupToClose.Close();
		}
	}
}
