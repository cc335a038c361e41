using System.Collections.Generic;
using UnityEngine;

namespace DrateVik.Clipping
{
	/// <summary>
	/// A viewport centred on this transform, through which its ClippedElement children show a
	/// scrollable content area. Content coordinates start at the content's top left corner, y
	/// negative downward.
	/// </summary>
	public class ClipBox : MonoBehaviour
	{
		public Vector2 viewportSize;

		public Vector2 contentSize;

		/// <summary>
		/// Elements that were placed in this box; each is placed again when it scrolls.
		/// </summary>
		internal List<ClippedElement> elements = new List<ClippedElement>();

		Vector2 viewportOffsetFactor;

		/// <summary>
		/// How far the content is scrolled, 0 to 1 on each axis: zero shows its top left corner,
		/// one its bottom right.
		/// </summary>
		public Vector2 ViewportOffsetFactor {
			get { return viewportOffsetFactor; }
			set {
				viewportOffsetFactor = value;
				for (int i = 0; i < elements.Count; i++) {
					elements[i].Place();
				}
			}
		}

		/// <summary>
		/// Where the content's top left corner lies in local space at the current scroll.
		/// </summary>
		internal Vector2 ContentOrigin {
			get {
				Vector2 o;
				o.x = -viewportSize.x * 0.5f -
					viewportOffsetFactor.x * Mathf.Max(0f, contentSize.x - viewportSize.x);
				o.y = viewportSize.y * 0.5f +
					viewportOffsetFactor.y * Mathf.Max(0f, contentSize.y - viewportSize.y);
				return o;
			}
		}
	}
}
