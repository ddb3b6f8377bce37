/*
 * Plays the entrance animation of the MenuItemStartTween items under this panel one after another.
 * It can collapse them first, waits startDelay, and then starts each item nextDelay after the
 * previous one. The sequence runs on enable or when MyLevelSelect shows this page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenMenuPanel : MonoBehaviour {

	[Tooltip("Начальная задержка анимации")]
	public float startDelay;

    private MenuItemStartTween[] items;
    public bool zeroScaleOnEnable = true;
    public bool tweenOnEnable = true;

	[Tooltip("Задержка анимации последующих элементов")]
    public float nextDelay = 0.2f;

    // Use this for initialization
    void Awake () {
        // Items are collected once here, so items added later are not animated.
        items = GetComponentsInChildren<MenuItemStartTween>();

    }
    public void HideItems()
    {
        foreach (var item in items)
        {
            item.HideItem();
        }
    }

    public void TweenItems()
    {
        if (zeroScaleOnEnable)
        {
            HideItems();
        }
        StartCoroutine(doTweenItems());
    }

    IEnumerator doTweenItems()
    {
        yield return new WaitForSeconds(startDelay);
        if(items.Length > 0)
        {
            items[0].StartTween();
        }
        for (int i = 1; i < items.Length; i++)
        {
            yield return new WaitForSeconds(nextDelay);
            items[i].StartTween();
        }
    }

    void OnEnable()
    {
        if( tweenOnEnable ) 
        {
            TweenItems();
        }
    }
}
