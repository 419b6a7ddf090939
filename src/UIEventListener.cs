/*
 * Turns pointer click, enter and exit callbacks into C# events that pass this GameObject to their
 * subscribers. Each callback checks for null, so an event with no subscribers does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
 
public class UIEventListener : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
	public delegate void UIEventProxy(GameObject gb);
	public event UIEventProxy OnClick;
	public event UIEventProxy OnMouseEnter;
	public event UIEventProxy OnMouseExit;
 
	public void OnPointerClick(PointerEventData eventData) {
		if(OnClick != null) OnClick(gameObject);
	}
 
	public void OnPointerEnter(PointerEventData eventData) {
		if(OnMouseEnter != null) OnMouseEnter(gameObject);
	}
 
	public void OnPointerExit(PointerEventData eventData) {
		if(OnMouseExit != null) OnMouseExit(gameObject);
	}
}
