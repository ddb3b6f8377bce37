/*
 * Small helpers for counting words, starting coroutines and wrapping strings in Unity rich-text
 * tags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public static class MyExtensions {
	public static int WordCount(this string str)
	{
		// Splits on spaces, periods and question marks and drops empty parts, so "Hi. You?" counts
		// as 2 words.
		return str.Split(new char[] { ' ', '.', '?' }, 
		                 System.StringSplitOptions.RemoveEmptyEntries).Length;
	}

	public static void DoTask1(this MonoBehaviour sender, Func<IEnumerator> action)
	{
		// Calls the factory to create a fresh enumerator and runs it as a coroutine on sender.
		sender.StartCoroutine(action());
	}

	/// <summary>
	/// Rich-text markup, e.g. for log lines.
	/// </summary>
	public static string Bold(this string str)
	{
		return "<b>" + str + "</b>";
	}

	public static string Colored(this string str, Colors color)
	{
		// The enum name goes into the tag, so Colors.red gives <color=red>.
		return "<color=" + color + ">" + str + "</color>";
	}
}

public enum Colors { red }
