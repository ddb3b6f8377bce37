/*
 * A parental check that picks digitCount distinct random digits, shows their localized names, and
 * compares them with the digits the user types. When the input reaches the code length, a match
 * closes the popup after 0.5 s and sends ParentalGateAccept upward from messageReceiver. A
 * mismatch clears the input, draws new digits, and plays particles and an error sound. Cancel
 * sends ParentalGateCancel the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using System.Linq;
using System.Collections.Generic;

public class ParentalGate : MonoBehaviour {
	protected string[] digits;

	[Tooltip("определяет количество вводимых пользователем цифр (размер кода)")]
	public int digitCount = 2;

	[Tooltip("Эти цифры отображаем текстом")]
	public Text digitsToEnter;

	[Tooltip("Сюда выводим цифрами введенный результат")]
	public Text digitsEntered;

	public AudioClip errorSound;

	public ParticleSystem particleSystem;

	[Tooltip("Посылаем сюда сообщения: ParentalGateAccept")]
	public GameObject messageReceiver;

	static Dictionary<string, int> dg;

	// Use this for initialization
	void Start() {
		digits = new string[digitCount];

		digitsEntered.text = "";

		GenerateRandomDigits ();
		digitsToEnter.text = GetDigitsNames ();

	}

	void ClearDigits() {
		for (int i = 0; i < digits.Length; i++) {
			// Filling with "*" first stops old digits from blocking isUniqueDigit, which checks
			// the whole array, including slots not yet filled.
			digits[i] = "*";
		}
	}

	bool isUniqueDigit(int d) {
		bool res = true;
		foreach (string digit in digits) {
			// The loop stops at the first equal slot, so the result is false whenever d already
			// occurs anywhere.
			res = d.ToString () != digit;
			if (!res)
				break;
		}
		return res;
	}

	int GetUniqueRandomInt() {
		int r;
		do {
			// Range(0,10) yields 0 to 9, so a digitCount above 10 would loop forever because no
			// unique digit remains.
			r = UnityEngine.Random.Range(0,10);
		} while (!isUniqueDigit(r));
		return r;
	}

	void GenerateRandomDigits() {
		ClearDigits ();
		for (int i = 0; i < digits.Length; i++) {
			digits[i] = GetUniqueRandomInt().ToString();
		}
	}
	
	string GetDigitsString() {
		return string.Join("", digits);
	}

	string GetDigitName(int idx) {
		string digit;
		switch (digits [idx]) {
		case "0": digit = "zero"; break;
		case "1": digit = "one"; break;
		case "2": digit = "two"; break;
		case "3": digit = "three"; break;
		case "4": digit = "four"; break;
		case "5": digit = "five"; break;
		case "6": digit = "six"; break;
		case "7": digit = "seven"; break;
		case "8": digit = "eight"; break;
		case "9": digit = "nine"; break;
		default: digit = "???"; break;
		}
		// The English word is a localization key, and an unexpected entry maps to "???".
		return MyLang.Get (digit);
	}

	string GetDigitsNames() {
		var str = GetDigitName (0);
		for (int i = 1; i < digits.Length; i++) {
			str += ", " + GetDigitName (i);
		}
		return str;
	}



	// Update is called once per frame
	void Update () {
	
	}

	public void OnDigitEntered(string digit) {
		digitsEntered.text += digit;
		// Only the length is checked until it equals the code length; the typed text is then
		// compared as a string, so "37" matches digits {"3","7"} only in that order.
		if (digitsEntered.text.Length == digits.Length) {
			if (digitsEntered.text == GetDigitsString ()) {
				Invoke("Success", 0.5f);
			} else {
				Invoke ("Error", 0.5f);
			}
			
		}
	}

	void Error() {
		// Clears the input and draws new digits for the retry.
		digitsEntered.text = "";
		GenerateRandomDigits ();
		digitsToEnter.text = GetDigitsNames ();
		particleSystem.Play ();
		Utils.PlayClip (errorSound, false);
	}

	void Success() {
		GetComponent<MyPopup>().Close();
		if (messageReceiver) {
			messageReceiver.SendMessageUpwards ("ParentalGateAccept");
		}
	}

	public void Cancel() {
		if (messageReceiver) {
			messageReceiver.SendMessageUpwards ("ParentalGateCancel");
		}
	}
}
