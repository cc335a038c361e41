/*
 * Holds the radius and axis that child TextMeshCylinderRenderers copy in Prepare.
 */
using UnityEngine;

namespace DrateVik.TextBox
{
	[RequireComponent(typeof(TextBox))]
	public sealed class TextMeshCylinderSettings : MonoBehaviour
	{
		public CylinderRevolveAxis revolveAxis;

		public float radius;
	}
}
