/*
 * When DoCanDragTest is on, this UI raycaster drops each hit whose object has an ICanDrag that
 * rejects the pointer's screen position. Hits without ICanDrag are kept as the base raycaster
 * returned them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;


/// <summary>
/// Класс нужен для использования маски прозрачности вместо альфа-теста, а также для правильной работы кнопок
/// </summary>
public class  MyGraphicRaycaster : GraphicRaycaster {


	[Tooltip("Если true - выполняем проверку прозрачности элементов, иначе стандартное поведение GraphicRaycaster" )]
	public bool DoCanDragTest; 

	public override void
	Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) {
		base.Raycast (eventData, resultAppendList);
		if (DoCanDragTest) {
			// The loop walks backwards so RemoveAt does not shift entries that are still to be
			// checked.
			for (int i = resultAppendList.Count - 1; i >= 0; i--) {
				var c = resultAppendList[i].gameObject.GetComponent<ICanDrag>();
				if (c != null) {
					if ( !c.CanDrag(resultAppendList[i].screenPosition, eventCamera) ) {
						resultAppendList.RemoveAt(i);
					}
				}
			}
		}

	}
}
