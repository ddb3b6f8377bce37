/*
 * Hides its GameObject at start unless the current language is Russian.
 */
using UnityEngine;

public class DisableIfNotRussian : MonoBehaviour {
	
	void  Start (){
		if(MyLang.Language != JALMENIA.GoogleDoc.LangCode.RU)
			this.gameObject.SetActive(false);
	}
}
