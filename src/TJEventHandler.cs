/*
 * Logs pointer click, enter, exit, down and drag events for debugging. Clicks are told apart by
 * pointerId, which the mouse input reports as -1 for the left button and -2 for the right.
 */
using UnityEngine;
using UnityEngine.EventSystems;
 
public class TJEventHandler : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IDragHandler {
	public void OnPointerClick(PointerEventData eventData) {
		if(eventData.pointerId == -1)
		{
			Debug.Log("Left Mouse Clicked");
		}
		if(eventData.pointerId == -2)
		{
			Debug.Log("Right Mouse Clicked");
		}
	}
 
	public void OnPointerEnter(PointerEventData eventData) {
		Debug.Log("Pointer Enter");
	}
 
	public void OnPointerExit(PointerEventData eventData) {
		Debug.Log("Pointer Exit");
	}
 
	public void OnPointerDown(PointerEventData eventData) {
		Debug.Log("Pointer Down");
	}
 
	public void OnDrag(PointerEventData eventData) {
		Debug.Log("Dragged");
	}
}
