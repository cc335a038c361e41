using UnityEngine;

namespace DrateVik.Clipping
{
	/// <summary>
	/// Keeps its transform at its bounds within the ClipBox on its parent, and its GameObject
	/// inactive while the bounds lie wholly outside the viewport.
	/// </summary>
	public class ClippedElement : MonoBehaviour
	{
		ClipBox clipBox;

		ClipBounds bounds;

		/// <summary>
		/// In the clip box's content coordinates; setting it places the element.
		/// </summary>
		public ClipBounds ContentBounds {
			get { return bounds; }
			set {
				bounds = value;
				if (clipBox == null) {
					clipBox = transform.parent.GetComponent<ClipBox>();
					clipBox.elements.Add(this);
				}
				Place();
			}
		}

		internal void Place ()
		{
			Vector2 p = clipBox.ContentOrigin + bounds.center;
			transform.localPosition = new Vector3(p.x, p.y, transform.localPosition.z);
			gameObject.SetActive(
				Mathf.Abs(p.x) - bounds.extends.x <= clipBox.viewportSize.x * 0.5f &&
				Mathf.Abs(p.y) - bounds.extends.y <= clipBox.viewportSize.y * 0.5f
			);
		}
	}

	/// <summary>
	/// A rectangle by its centre and half size.
	/// </summary>
	public struct ClipBounds
	{
		public Vector2 center, extends;
	}
}
