using UnityEngine;

namespace DrateVik.TextBox
{
	/// <summary>
	/// Draws the glyphs of its parent TextBox as flat quads into the mesh of its MeshFilter.
	/// </summary>
	[RequireComponent(typeof(MeshFilter))]
	public class TextMeshRenderer : MonoBehaviour
	{
		/// <summary>
		/// Number of quads the next Prepare makes room for; set by the TextBox.
		/// </summary>
		internal int glyphCount;

		protected Vector3[] vertices;

		protected Vector2[] uv;

		protected Color[] colors;

		protected int currentVertexIndex;

		int[] triangles;

		/// <summary>
		/// The arrays are only reallocated when the glyph count changes.
		/// </summary>
		public virtual void Prepare ()
		{
			if (vertices == null || vertices.Length != glyphCount * 4) {
				vertices = new Vector3[glyphCount * 4];
				uv = new Vector2[glyphCount * 4];
				colors = new Color[glyphCount * 4];
				triangles = new int[glyphCount * 6];
				// Corners run top left, top right, bottom right, bottom left: two clockwise
				// triangles.
				for (int t = 0, v = 0; t < triangles.Length; t += 6, v += 4) {
					triangles[t] = triangles[t + 3] = v;
					triangles[t + 1] = v + 1;
					triangles[t + 2] = triangles[t + 4] = v + 2;
					triangles[t + 5] = v + 3;
				}
			}
			currentVertexIndex = 0;
		}

		public virtual void Add (CharMetaData meta, Vector2 offset)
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
			p.x = offset.x + meta.scale * c.xOffset + meta.positionInBox.x;
			p.y = offset.y + meta.scale * c.yOffset + meta.positionInBox.y;
			p.z = 0f;
			vertices[vi] = p;

			p.x += meta.scale * c.width;
			vertices[vi + 1] = p;

			p.y -= meta.scale * c.height;
			vertices[vi + 2] = p;

			p.x -= meta.scale * c.width;
			vertices[vi + 3] = p;

			currentVertexIndex += 4;
		}

		/// <summary>
		/// Hands the quads added since Prepare to the MeshFilter's mesh.
		/// </summary>
		public void WriteMesh ()
		{
			Mesh mesh = GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.colors = colors;
			mesh.triangles = triangles;
		}
	}
}
