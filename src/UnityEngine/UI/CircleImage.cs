/*
 * Draws a UI image as a filled circle mesh instead of the usual rectangle, or falls back to the
 * standard image mesh when the classic flag is set. OnPopulateMesh picks the path. For the Simple
 * image type, GenerateSimpleCircleSprite builds a triangle fan of segments. It uses
 * GetDrawingDimensions only to learn the drawable width and height, which size the circle and
 * scale its texture coordinates. The serialized fields are read on every rebuild, so changing them
 * takes effect the next time the graphic repopulates its mesh.
 */
using System;
using UnityEngine;
using UnityEngine.Sprites;


namespace UnityEngine.UI
{
	public class CircleImage : Image
	{
		[SerializeField]
		[Tooltip("Use the classic image component")]
		private bool useClassicImageComponent;

		/// <summary>
		/// Offset of the circle centre, in units of the circle radius; it moves both the vertex
		/// positions and the sampled UV centre.
		/// </summary>
		[SerializeField]
		[Tooltip("Width and Height are Normalized")]
		private Vector2 centerPosition;

		[SerializeField]
		[Range(0, 1f)]
		private float circleRadius = 1f;

		/// <summary>
		/// Number of wedges in the fan; zero or a negative value leaves the loop empty and produces
		/// no triangles.
		/// </summary>
		[SerializeField]
		private int circleSegments = 200;

		public bool UseClassicImageComponent {
			get {
				return useClassicImageComponent;
			}
			set {
				useClassicImageComponent = value;
			}
		}

		public Vector2 CenterPosition {
			get {
				return centerPosition;
			}
			set {
				centerPosition = value;
			}
		}

		public float CircleRadius {
			get {
				return circleRadius;
			}
			set {
				circleRadius = value;
			}
		}

		public int CircleSegments {
			get {
				return circleSegments;
			}
			set {
				circleSegments = value;
			}
		}

		protected override void OnPopulateMesh (VertexHelper toFill)
		{
			if (useClassicImageComponent) {
				base.OnPopulateMesh (toFill);
				return;
			}
			// Only Simple generates geometry here; the other types leave toFill as it is.
			switch (base.type) {
			case Image.Type.Simple:
				GenerateSimpleCircleSprite (toFill, base.preserveAspect);
				break;
			case Image.Type.Sliced:
				break;
			case Image.Type.Tiled:
				break;
			case Image.Type.Filled:
				break;
			}
		}

		protected virtual void GenerateSimpleCircleSprite (VertexHelper vbo, bool pAspect)
		{
			// Clearing first matters because the triangle indices below assume this method's
			// vertices start at index zero.
			vbo.Clear ();
			UIVertex simpleVert = UIVertex.simpleVert;
			simpleVert.color = color;
			Vector4 drawingDimensions = GetDrawingDimensions (preserveAspect);
			Vector4 uv = ((!(overrideSprite != null)) ? new Vector4 (0f, 0f, 1f, 1f) : DataUtility.GetOuterUV (overrideSprite));
			float width = Mathf.Abs (drawingDimensions.z - drawingDimensions.x);
			float height = Mathf.Abs (drawingDimensions.w - drawingDimensions.y);
			// Example: a 100 by 50 rect with radius 1 gives diameter 50, so the circle fits the
			// shorter side.
			float diameter = Mathf.Min (width, height) * circleRadius;
			float radius = diameter / 2f;
			Vector2 uvCenter = new Vector2 ((uv.z + uv.x) / 2f, (uv.w + uv.y) / 2f);
			// Each wedge adds four vertices (centre, edge at angle i+1, edge at angle i, centre
			// again), so wedge i owns indices i*4 to i*4+3.
			for (int i = 0; i < CircleSegments; i++) {
				simpleVert.position = Vector2.zero + centerPosition * radius;
				// Centre UV: the middle of the sprite's outer UV rect, shifted by the offset
				// scaled to the circle's share of the rect.
				simpleVert.uv0 = uvCenter + new Vector2 (centerPosition.x * diameter / width * (uv.z - uv.x) * 0.5f, centerPosition.y * diameter / height * (uv.w - uv.y) * 0.5f);
				vbo.AddVert (simpleVert);

				float x = Mathf.Cos ((i + 1) * 2 * Mathf.PI / CircleSegments);
				float y = Mathf.Sin ((i + 1) * 2 * Mathf.PI / CircleSegments);
				simpleVert.position = new Vector2 (x, y) * radius + centerPosition * radius;
				// With the example sizes, x=1, no offset and UVs 0..1, this gives
				// 1*50/100*1*0.5+0.5 = 0.75, so the circle samples the middle half of the texture
				// across.
				simpleVert.uv0 = new Vector2 (((x + centerPosition.x) * diameter / width * (uv.z - uv.x)) * 0.5f + uvCenter.x, ((y + centerPosition.y) * diameter / height * (uv.w - uv.y)) * 0.5f + uvCenter.y);
				vbo.AddVert (simpleVert);
				 
				x = Mathf.Cos (i * 2 * Mathf.PI / CircleSegments);
				y = Mathf.Sin (i * 2 * Mathf.PI / CircleSegments);
				simpleVert.position = new Vector2 (x, y) * radius + centerPosition * radius;
				simpleVert.uv0 = new Vector2 (((x + centerPosition.x) * diameter / width * (uv.z - uv.x)) * 0.5f + uvCenter.x, ((y + centerPosition.y) * diameter / height * (uv.w - uv.y)) * 0.5f + uvCenter.y);
				vbo.AddVert (simpleVert);

				simpleVert.position = Vector2.zero + centerPosition * radius;
				simpleVert.uv0 = uvCenter + new Vector2 (centerPosition.x * diameter / width * (uv.z - uv.x) * 0.5f, centerPosition.y * diameter / height * (uv.w - uv.y) * 0.5f);
				vbo.AddVert (simpleVert);

				// Two triangles per wedge share the edge 1-2; the second uses the duplicated
				// centre vertex.
				vbo.AddTriangle (i * 4, i * 4 + 1, i * 4 + 2);
				vbo.AddTriangle (i * 4 + 1, i * 4 + 2, i * 4 + 3);
			}
		}

		/// <summary>
		/// Returns the sprite's drawable area inside the pixel-adjusted rect as (xMin, yMin, xMax,
		/// yMax). Padding is trimmed as a fraction of the sprite size, and the area can shrink to
		/// keep the sprite's aspect ratio.
		/// </summary>
		private Vector4 GetDrawingDimensions (bool shouldPreserveAspect)
		{
			Vector4 padding = ((!(overrideSprite == null)) ? DataUtility.GetPadding (overrideSprite) : Vector4.zero);
			Vector2 spriteSize = ((!(overrideSprite == null)) ? new Vector2 (overrideSprite.rect.width, overrideSprite.rect.height) : Vector2.zero);
			Rect pixelAdjustedRect = GetPixelAdjustedRect ();
			int spriteWidth = Mathf.RoundToInt (spriteSize.x);
			int spriteHeight = Mathf.RoundToInt (spriteSize.y);
			// A sprite with zero width or height, or no sprite at all, uses the full rect with no
			// padding.
			Vector4 dimensions = (spriteWidth == 0 || spriteHeight == 0) ? new Vector4 (0f, 0f, 1f, 1f) : new Vector4 (padding.x / (float)spriteWidth, padding.y / (float)spriteHeight, ((float)spriteWidth - padding.z) / (float)spriteWidth, ((float)spriteHeight - padding.w) / (float)spriteHeight);
			if (shouldPreserveAspect && spriteSize.sqrMagnitude > 0f) {
				float spriteRatio = spriteSize.x / spriteSize.y;
				float rectRatio = pixelAdjustedRect.width / pixelAdjustedRect.height;
				if (spriteRatio > rectRatio) {
					float height = pixelAdjustedRect.height;
					pixelAdjustedRect.height = pixelAdjustedRect.width * (1f / spriteRatio);
					// The removed height is split according to the pivot, so a pivot of 0.5 keeps
					// the shrunken rect centred.
					pixelAdjustedRect.y += (height - pixelAdjustedRect.height) * rectTransform.pivot.y;
				} else {
					float width = pixelAdjustedRect.width;
					pixelAdjustedRect.width = pixelAdjustedRect.height * spriteRatio;
					pixelAdjustedRect.x += (width - pixelAdjustedRect.width) * rectTransform.pivot.x;
				}
			}
			dimensions = new Vector4 (pixelAdjustedRect.x + pixelAdjustedRect.width * dimensions.x, pixelAdjustedRect.y + pixelAdjustedRect.height * dimensions.y, pixelAdjustedRect.x + pixelAdjustedRect.width * dimensions.z, pixelAdjustedRect.y + pixelAdjustedRect.height * dimensions.w);
			return dimensions;
	}


	}
}
