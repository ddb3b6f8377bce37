/*
 * Keeps a row of toggles, one per level-select page, in step with MyLevelSelect both ways:
 * clicking a toggle asks for that page, and a page change switches the matching toggle on. Start
 * rebuilds the toggles from scratch, so any existing children are destroyed first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPageSelector : MonoBehaviour {

	public MyLevelSelect myLevelSelect;
	public Toggle pageSelectorPrefab;


	public List<Toggle> pageSelectors;

	/// <summary>
	/// Reads as the index of the first toggle that is on, or 0 when none is. Setting it expects an
	/// index inside the list.
	/// </summary>
	public int CurrentToggle {
		get { 
			int toggle = 0;
			for(int i = 0; i < pageSelectors.Count; i++ ) {
				if (pageSelectors[i].isOn) {
					toggle = i;
					break;
				}
			}
			return toggle;
		}
		set {
			pageSelectors[value].isOn = true;
		}
	}

	void Start() {
		MakeToggles();
		CurrentToggle = myLevelSelect.CurrentPageIdx;
	}

	void MakeToggles() {
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
			
		ToggleGroup tg = GetComponent<ToggleGroup>();
		pageSelectors = new List<Toggle>();
		for(int i = 0; i < myLevelSelect.PageCount; i++) {
			Toggle t = Instantiate<Toggle>(pageSelectorPrefab);
			t.transform.SetParent(transform);
			t.transform.localScale = new Vector3(1,1,1);
			t.name = "Toggle-" + i;
			t.group = tg;
			t.onValueChanged.AddListener( OnToggleClicked );
			pageSelectors.Add(t);
		}
	}


	void OnToggleClicked(bool isOn) {
		if (isOn) {
			// Only a toggle turning on acts. When OnCurrentPageChanged switches a toggle from code
			// it calls back here, but EaseToPage ignores the page that is already current.
			myLevelSelect.SelectPage(CurrentToggle);
		}
	}

	void OnEnable() {
		myLevelSelect.onCurrentPageChanged.AddListener(OnCurrentPageChanged);
	}

	void OnDisable() {
		myLevelSelect.onCurrentPageChanged.RemoveListener(OnCurrentPageChanged);
	}

	void OnCurrentPageChanged() {
		CurrentToggle = myLevelSelect.CurrentPageIdx;
	}


}
