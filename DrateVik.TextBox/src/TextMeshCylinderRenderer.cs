/*
 * Lays out glyph quads like TextMeshRenderer but bends them onto a cylinder. On its first call,
 * Prepare looks for TextMeshCylinderSettings on the parent, and whenever one was found it copies
 * the radius and axis from it. Add writes four UVs, colors and vertices per glyph and advances the
 * vertex index. The flat offset along the bending direction becomes an angle equal to distance
 * divided by the negated radius.
 */
using UnityEngine;

namespace DrateVik.TextBox
{
	public class TextMeshCylinderRenderer : TextMeshRenderer
	{
		public CylinderRevolveAxis revolveAxis;

		public float radius;

		TextMeshCylinderSettings settings;

		bool fetchedSettings;
		
		public override void Prepare ()
		{
			base.Prepare();
			
			if (!fetchedSettings) {
				fetchedSettings = true;
				// The lookup happens only on the first Prepare; without a parent settings
				// component, the serialized fields on this renderer are used as they are.
				settings = transform.parent.GetComponent<TextMeshCylinderSettings>();
			}

			if (settings) {
				radius = settings.radius;
				revolveAxis = settings.revolveAxis;
			}
		}

		public override void Add (CharMetaData meta, Vector2 offset)
		{
			BitmapFontChar c = meta.font[meta.id];

			int vi = currentVertexIndex;
			Vector2 v;
			v.x = c.uMin;
			v.y = c.vMax;
			uv[vi] = v;
			v.x = c.uMax;
			uv[vi + 1] = v;
			v.y = c.vMin;
			uv[vi + 2] = v;
			v.x = c.uMin;
			uv[vi + 3] = v;

			colors[vi] = colors[vi + 1] = colors[vi + 2] = colors[vi + 3] = meta.color;

			Vector3 p;
			// Arc length is kept: with radius 10, r is -10 and n is -0.1, so a glyph 5 units up
			// gets angle -0.5 rad, y = sin(-0.5)·-10 ≈ 4.79 and z = cos(-0.5)·-10 ≈ -8.78.
			float r = -radius, n = r == 0 ? 0 : 1 / r, angle, angleInRad, originalOffset;
			if (revolveAxis == CylinderRevolveAxis.X) {
				//revolve around the X-axis, so a point becomes (x, sin(angle) * R, cos(angle) * R)
				angle = (offset.y + meta.scale * c.yOffset + meta.positionInBox.y) * n;
				originalOffset = p.x = (offset.x + meta.scale * c.xOffset + meta.positionInBox.x);
				p.y = Mathf.Sin(angle) * r;
				p.z = Mathf.Cos(angle) * r;
				
				vertices[vi] = p;
				
				p.x += meta.scale * c.width;
				vertices[vi + 1] = p;
				
				// The bottom edge lies one glyph height further along the arc, matching the
				// top-left, top-right, bottom-right, bottom-left order of the UVs above.
				angle -= c.height * meta.scale * n;
				p.y = Mathf.Sin(angle) * r;
				p.z = Mathf.Cos(angle) * r;
				vertices[vi + 2] = p;
				
				p.x = originalOffset;
				vertices[vi + 3] = p;
			}
			else {
				//revolve around the Y-axis, so a point becomes (sin(angle) * R, y, cos(angle) * R)
				angle = (offset.x + meta.scale * c.xOffset + meta.positionInBox.x) * n;
				p.x = Mathf.Sin(angle) * r;
				originalOffset = p.y = (offset.y + meta.scale * c.yOffset + meta.positionInBox.y);
				p.z = Mathf.Cos(angle) * r;
				
				vertices[vi] = p;
				
				// The Y-axis branch fills the same four slots in the order 0, 3, 2, 1, so each
				// vertex still pairs with its matching UV corner.
				p.y -= meta.scale * c.height;
				vertices[vi + 3] = p;
				
				angle += c.width * meta.scale * n;
				p.x = Mathf.Sin(angle) * r;
				p.z = Mathf.Cos(angle) * r;
				vertices[vi + 2] = p;
				
				p.y = originalOffset;
				vertices[vi + 1] = p;
			}

			currentVertexIndex += 4;
		}
	}
}
