using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	/// <summary>
	/// A circle texture.
	/// </summary>
	public class CircleRawImage : RawImage
	{
		//Utiliser la classic Image component
		[Tooltip ("Use the classic image component")]
		[SerializeField]
		bool useClassicImageComponent;
		//La position du centre du cercle
		[SerializeField]
		[Tooltip ("Width and Height are Normalized")]
		Vector2 centerPosition = new Vector2 ();
		//Le radius du cercle
		[Range (0f, 1f)]
		[SerializeField]
		float circleRadius = 1;
		//Le polygone donnant une impression de cercle
		[SerializeField]
		int circleSegments = 200;
		/// <summary>
		/// These setters only store the value. Nothing redraws until the graphic is marked dirty,
		/// for example with SetAllDirty.
		/// </summary>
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

		/// <summary>
		/// When the flag is set, the plain RawImage rectangle is drawn instead of the disc.
		/// </summary>
		protected override void OnPopulateMesh (VertexHelper vh)
		{
			if (UseClassicImageComponent) {
				base.OnPopulateMesh (vh);
			} else {
				GenerateSimpleCircleSprite (vh);
			}
		}

		/// <summary>
		/// Builds a fan of CircleSegments slices around the centre. Zero or negative segments leave
		/// the mesh empty.
		/// </summary>
		protected virtual void GenerateSimpleCircleSprite (VertexHelper vh)
		{
			vh.Clear ();

			UIVertex vertex = UIVertex.simpleVert;
			vertex.color = color;

			// Dimensions of the Canvas area we are going to draw in
			Vector4 drawingDimensions = GetDrawingDimensions ();

			// Dimensions of the Mesh area that is sent to the shader
			Vector4 meshDimensions = new Vector4 (0, 0, 1, 1);

			// Get the width and the height of the drawing area
			float distanceVerticeWidth = Mathf.Abs (drawingDimensions.z - drawingDimensions.x);
			float distanceVerticeHeight = Mathf.Abs (drawingDimensions.w - drawingDimensions.y);

			// Radius that the circle mesh will have
			float meshRadius = Mathf.Min (distanceVerticeWidth, distanceVerticeHeight) * circleRadius;

			//Moyenne du radius du cercle dans les deux axes
			float averageRadius = meshRadius / 2;

			//La moyenne des coordonées utiles dans le mesh pour refaire le cercle
			Vector2 uvMeshCenter = new Vector2 ((meshDimensions.z + meshDimensions.x) / 2f, (meshDimensions.w + meshDimensions.y) / 2f);

			//Remplissage du mesh en fonction du nombre de vertices voulues
			for (int i = 0; i < CircleSegments; i++) {
				//Centre des triangles
				vertex.position = Vector2.zero + centerPosition * averageRadius;
				// UVs map the texture across the whole rect, and uvRect is not used. In the 200 x
				// 100 example the rim spans u 0.25 to 0.75 and v 0 to 1. A zero width or height
				// makes these divisions 0/0.
				vertex.uv0 = uvMeshCenter + new Vector2 (centerPosition.x * meshRadius / distanceVerticeWidth * (meshDimensions.z - meshDimensions.x) * 0.5f, centerPosition.y * meshRadius / distanceVerticeHeight * (meshDimensions.w - meshDimensions.y) * 0.5f);
				vh.AddVert (vertex);
				//Gauche
				float cosinus = Mathf.Cos ((i + 1) * 2f * Mathf.PI / CircleSegments);
				float sinus = Mathf.Sin ((i + 1) * 2f * Mathf.PI / CircleSegments);
				vertex.position = new Vector2 (cosinus, sinus) * averageRadius + centerPosition * averageRadius;
				vertex.uv0 = new Vector2 ((cosinus + centerPosition.x) * meshRadius / distanceVerticeWidth * (meshDimensions.z - meshDimensions.x) * 0.5f + uvMeshCenter.x, (sinus + centerPosition.y) * meshRadius / distanceVerticeHeight * (meshDimensions.w - meshDimensions.y) * 0.5f + uvMeshCenter.y);
				vh.AddVert (vertex);
				//Droit
				cosinus = Mathf.Cos (i * 2f * Mathf.PI / CircleSegments);
				sinus = Mathf.Sin (i * 2f * Mathf.PI / CircleSegments);
				vertex.position = new Vector2 (cosinus, sinus) * averageRadius + centerPosition * averageRadius;
				vertex.uv0 = new Vector2 ((cosinus + centerPosition.x) * meshRadius / distanceVerticeWidth * (meshDimensions.z - meshDimensions.x) * 0.5f + uvMeshCenter.x, (sinus + centerPosition.y) * meshRadius / distanceVerticeHeight * (meshDimensions.w - meshDimensions.y) * 0.5f + uvMeshCenter.y);
				vh.AddVert (vertex);
				//Centre des triangles
				vertex.position = Vector2.zero + centerPosition * averageRadius;
				vertex.uv0 = uvMeshCenter + new Vector2 (centerPosition.x * meshRadius / distanceVerticeWidth * (meshDimensions.z - meshDimensions.x) * 0.5f, centerPosition.y * meshRadius / distanceVerticeHeight * (meshDimensions.w - meshDimensions.y) * 0.5f);
				vh.AddVert (vertex);
				//Creation des faces
				vh.AddTriangle (i * 4, i * 4 + 1, i * 4 + 2);
				vh.AddTriangle (i * 4 + 1, i * 4 + 2, i * 4 + 3);
			}
		}

		private Vector4 GetDrawingDimensions ()
		{
			Rect pixelAdjustedRect = GetPixelAdjustedRect ();
			return new Vector4 (pixelAdjustedRect.x, pixelAdjustedRect.y, pixelAdjustedRect.x + pixelAdjustedRect.width, pixelAdjustedRect.y + pixelAdjustedRect.height);
		}
	}
}
