/*
 * Pans the camera offset by dragging. The offset saved at pointer-down plus the drag distance, at
 * 40 pixels per unit, is clamped and written back, so each drag starts from where the last one
 * ended.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DifferenceScript : MonoBehaviour, IDragHandler, IPointerDownHandler
{
	private Vector3 start_position;
	private Vector3 touch_position;
	private Vector3 camera_position;

	public void OnPointerDown(PointerEventData eventData)
	{
		start_position = eventData.position;
		camera_position = UnderlyingScript.Instance.camera_script.difference;
	}

	public void OnDrag(PointerEventData eventData)
	{
		touch_position.x = eventData.position.x - start_position.x;
		touch_position.y = eventData.position.y - start_position.y;
		// Dragging 200 pixels right lowers x by 5, clamped to between -5 minus the trailer's
		// camera_difference and 5; y is clamped to -1.5..2.
		UnderlyingScript.Instance.camera_script.difference.x = Mathf.Clamp(camera_position.x - touch_position.x / 40, -5f - TrailerScript.Instance.camera_difference, 5);
		UnderlyingScript.Instance.camera_script.difference.y = Mathf.Clamp(camera_position.y - touch_position.y / 40, -1.5f, 2);
	}
}
