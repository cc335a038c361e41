using UnityEngine;

namespace DrateVik.EventSystem
{
	public interface IPointerEnterHandler
	{
		void OnPointerEnter (PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit (PointerEventData eventData);
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public class PointerEventData
	{
		/// <summary>
		/// Where the pointer's ray hit the object, in world space.
		/// </summary>
		public Vector3 point;
	}

	/// <summary>
	/// Put on the camera: each frame it casts a ray from the main camera through the mouse and
	/// tells the handlers on the hit object when the pointer enters, leaves or presses the left
	/// button on it.
	/// </summary>
	public class PointerEventDispatcher : MonoBehaviour
	{
		GameObject hovered;

		PointerEventData eventData = new PointerEventData();

		void Update ()
		{
			GameObject hit = null;
			RaycastHit info;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out info)) {
				hit = info.collider.gameObject;
				eventData.point = info.point;
			}

			if (hit != hovered) {
				// A destroyed object compares equal to null and is not told.
				if (hovered != null) {
					foreach (IPointerExitHandler h in hovered.GetComponents<IPointerExitHandler>()) {
						h.OnPointerExit(eventData);
					}
				}
				hovered = hit;
				if (hit != null) {
					foreach (IPointerEnterHandler h in hit.GetComponents<IPointerEnterHandler>()) {
						h.OnPointerEnter(eventData);
					}
				}
			}

			if (hit != null && Input.GetMouseButtonDown(0)) {
				foreach (IPointerDownHandler h in hit.GetComponents<IPointerDownHandler>()) {
					h.OnPointerDown(eventData);
				}
			}
		}
	}
}
