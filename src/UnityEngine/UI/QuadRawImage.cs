/*
 * Draws the RawImage texture on a quad whose four corners are normalized positions inside the
 * element's rect, so the image can be skewed. Changing a corner property marks the vertices dirty,
 * and OnPopulateMesh then rebuilds the mesh from them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public class QuadRawImage : RawImage
	{
		[Tooltip ("Le haut gauche du quad")]
		[SerializeField]
		protected Vector2 topleft = new Vector2 (0f, 1f);
		[Tooltip ("Le haut droit du quad")]
		[SerializeField]
		protected Vector2 topright = new Vector2 (1f, 1f);
		[Tooltip ("Le bas gauche du quad")]
		[SerializeField]
		protected Vector2 bottomleft = new Vector2 (0f, 0f);
		[Tooltip ("Le bas droit du quad")]
		[SerializeField]
		protected Vector2 bottomright = new Vector2 (1f, 0f);

		public Vector2 TopLeft {
			get {
				return topleft;
			}
			set {
				// Skipping equal values avoids a needless mesh rebuild.
				if (topleft != value) {
					topleft = value;
					SetVerticesDirty ();
				}
			}
		}

		public Vector2 TopRight {
			get {
				return topright;
			}
			set {
				if (topright != value) {
					topright = value;
					SetVerticesDirty ();
				}
			}
		}

		public Vector2 BottomLeft {
			get {
				return bottomleft;
			}
			set {
				if (bottomleft != value) {
					bottomleft = value;
					SetVerticesDirty ();
				}
			}
		}

		public Vector2 BottomRight {
			get {
				return bottomright;
			}
			set {
				if (bottomright != value) {
					bottomright = value;
					SetVerticesDirty ();
				}
			}
		}

		protected override void OnPopulateMesh (VertexHelper vh)
		{
			vh.Clear ();

			//Creer les sommets
			Rect rect = GetPixelAdjustedRect ();
			Color color32 = color;
			// Each corner maps its 0..1 position into the pixel rect; for example, a 100x50 rect
			// at (-50,-25) puts top left (0,1) at (-50,25). UVs stay at the uvRect corners, so
			// moving a corner stretches the texture.
			vh.AddVert (new Vector3 (rect.width * topleft.x + rect.x, rect.height * topleft.y + rect.y), color32, new Vector2 (uvRect.xMin, uvRect.yMax));
			vh.AddVert (new Vector3 (rect.width * topright.x + rect.x, rect.height * topright.y + rect.y), color32, new Vector2 (uvRect.xMax, uvRect.yMax));
			vh.AddVert (new Vector3 (rect.width * bottomright.x + rect.x, rect.height * bottomright.y + rect.y), color32, new Vector2 (uvRect.xMax, uvRect.yMin));
			vh.AddVert (new Vector3 (rect.width * bottomleft.x + rect.x, rect.height * bottomleft.y + rect.y), color32, new Vector2 (uvRect.xMin, uvRect.yMin));

			// Triangles
			vh.AddTriangle (0, 1, 2);
			// Vertices were added clockwise from top left, so the two triangles share the diagonal
			// between indices 0 and 2.
			vh.AddTriangle (2, 3, 0);
		}
	}
}
