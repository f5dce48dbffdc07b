/*
 * Reports whether a pointer is held on this UI object: isTouch is set on press and cleared on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchCheck : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isTouch = false;
    int touchID = -99;

    public void OnPointerDown(PointerEventData eventData) {
        if (touchID != -99) { return; }
        isTouch = true;
    }

    public void OnPointerUp(PointerEventData eventData) {
        isTouch = false;
    }
}
