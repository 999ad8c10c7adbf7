/*
 * Draws a raw image as a quad with rounded corners by rebuilding the UI mesh in OnPopulateMesh.
 * The corner points inherited from the base class are scaled into the pixel-adjusted rect,
 * clipRadius turns the radius setting into per-axis ratios, and these give insets that place four
 * inner corner points. Five quads are emitted first: left, right, top and bottom strips plus the
 * centre, each strip's two triangles added before its four vertices. Each corner gap is then
 * filled by a triangle fan pivoting on an inner point, shaped either by AddRoundForPoints, which
 * rotates an offset vector, or by AddBezier, which samples a quadratic curve.
 */
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// Crée un image Quad avec les bords arrondis.
    /// </summary>
    public partial class QuadRoundRawImage : QuadRawImage
    {
        /// <summary>
        /// L'arrondi du quad
        /// </summary>
        [SerializeField]
        [Tooltip("L'arrondi du quad")]
        protected float radius = 0.5f;
        /// <summary>
        /// nombre de polygones dans le dessin de l'arrondi des bords du quad
        /// </summary>
        [SerializeField]
        [Tooltip("meshPerRound")]
        protected int meshesPerRound = 5;
        /// <summary>
        /// GO_RT_RATIO takes the insets from the whole rect's size, the same for all four corners;
        /// QUAD_RT_RATIO scales them by each edge's span between the corner points, so a skewed
        /// quad gets different insets per corner.
        /// </summary>
        [SerializeField]
        protected RadiusReference radiusRef = RadiusReference.GO_RT_RATIO;
        /// <summary>
        /// MIN and MAX force the width and height ratios to be equal after clipRadius has balanced
        /// them, giving elliptical corners on non-square shapes; BOTH keeps the balanced ratios,
        /// which give circular corners.
        /// </summary>
        [SerializeField]
        protected RadiusConstraint radiusConstraint = RadiusConstraint.BOTH;
        [SerializeField]
        protected CurveAlgoType curveAlgoType = CurveAlgoType.LINEAR_INTERPOLATION;

        [Serializable]
        public enum CurveAlgoType : int { BEZIER = 0, LINEAR_INTERPOLATION = 1 }
        [Serializable]
        public enum RadiusReference : int { QUAD_RT_RATIO = 0, GO_RT_RATIO = 1 }
        [Serializable]
        public enum RadiusConstraint : int { MIN = 0, MAX = 1, BOTH = 2 }

        /// <summary>
        /// Calcul limité par les bornes
        /// </summary>
        private void clipRadius(float w, float h, out float wr, out float hr)
        {
            // The shorter side keeps radius as its ratio and the longer one is scaled by
            // short/long, so both insets come out equal in pixels. With w=200, h=100 and radius
            // 0.5: wr=0.25 and hr=0.5, and in GO_RT_RATIO mode padding.x=200*0.25=50 and
            // padding.y=100*0.5=50, a circular corner of radius 50; MIN would make both 0.25
            // (insets 50 and 25), MAX both 0.5 (insets 100 and 50). Callers rule out w or h being
            // zero.
            wr = h >= w ? radius : (h / w) * radius;
            hr = h >= w ? (w / h) * radius : radius;
            if (radiusConstraint == RadiusConstraint.MIN)
            {
                if (wr > hr) { wr = hr; }
                else if (hr > wr) { hr = wr; }
            }
            else if (radiusConstraint == RadiusConstraint.MAX)
            {
                if (wr < hr) { wr = hr; }
                else if (hr < wr) { hr = wr; }
            }
        }
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Clearing first means the early returns below leave an empty mesh, so a quad with no
            // width or height draws nothing.
            vh.Clear();

            Rect r = GetPixelAdjustedRect();
            Vector4 padding = new Vector4();
            if (radiusRef == RadiusReference.QUAD_RT_RATIO)
            {
                // Uses the narrower of the top and bottom edges and the shorter of the left and
                // right edges, in the corner fields' normalized units; the zero checks keep
                // clipRadius from dividing by zero.
                var w1 = Mathf.Min(Mathf.Abs(topleft.x - topright.x), Mathf.Abs(bottomleft.x - bottomright.x));
                if (w1 == 0) return;
                var h1 = Mathf.Min(Mathf.Abs(topleft.y - bottomleft.y), Mathf.Abs(topright.y - bottomright.y));
                if (h1 == 0) return;
                float wr = 0; float hr = 0;
                clipRadius(w1, h1, out wr, out hr);
                // Each inset is an edge's pixel length times its ratio: padding.x from the top
                // edge, padding.z from the bottom, padding.y from the left and padding.w from the
                // right.
                padding.x = r.width * (topright.x - topleft.x) * wr;
                padding.y = r.height * (topleft.y - bottomleft.y) * hr;
                padding.z = r.width * (bottomright.x - bottomleft.x) * wr;
                padding.w = r.height * (topright.y - bottomright.y) * hr;
            }
            else // RadiusReference.GO_RT_RATIO
            {
                var w1 = r.width;
                if (w1 == 0) return;
                var h1 = r.height;
                if (h1 == 0) return;
                float wr = 0; float hr = 0;
                clipRadius(w1, h1, out wr, out hr);
                padding.x = w1 * wr;
                padding.y = h1 * hr;
                padding.z = w1 * wr;
                padding.w = h1 * hr;
            }
            // Corner fields are fractions of the rect, so each is mapped as r.width*x + r.x and
            // r.height*y + r.y into local positions.
            Vector3 Ptopleft = new Vector3(r.width * topleft.x + r.x, r.height * topleft.y + r.y);
            Vector3 Ptopright = new Vector3(r.width * topright.x + r.x, r.height * topright.y + r.y);
            Vector3 Pbottomleft = new Vector3(r.width * bottomleft.x + r.x, r.height * bottomleft.y + r.y);
            Vector3 Pbottomright = new Vector3(r.width * bottomright.x + r.x, r.height * bottomright.y + r.y);
            // The padded points are the inner corners: left corners add their inset to x and right
            // ones subtract it, while top corners subtract from y and bottom ones add to it.
            Vector3 topleftPadded = new Vector3(Ptopleft.x + padding.x, Ptopleft.y
                - padding.y);
            Vector3 toprightPadded = new Vector3(Ptopright.x - padding.x, Ptopright.y
                - padding.w);
            Vector3 bottomleftPadded = new Vector3(Pbottomleft.x + padding.z, Pbottomleft.y
                + padding.y);
            Vector3 bottomrightPadded = new Vector3(Pbottomright.x - padding.z, Pbottomright.y
                + padding.w);
            // 5 quads sans les coins : bords gauche, droit, haut, bas et centre
            vh.AddTriangle(vh.currentVertCount, vh.currentVertCount + 1, vh.currentVertCount + 2);
            vh.AddTriangle(vh.currentVertCount + 1, vh.currentVertCount + 3, vh.currentVertCount + 2);
            int ivAtLeftBottom; Vector3 PleftBottom;
            {
                // Outer vertex indices such as this one are kept so the corner fans can reuse them
                // instead of adding duplicates.
                ivAtLeftBottom = vh.currentVertCount;
                PleftBottom = new Vector3(Ptopleft.x, topleftPadded.y);
                vh.AddVert(PleftBottom, color, new Vector2(uvRect.xMin, uvRect.yMin));
                vh.AddVert(new Vector3(topleftPadded.x, topleftPadded.y), color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            int ivAtBottomLeft; Vector3 PbottomLeft;
            {
                ivAtBottomLeft = vh.currentVertCount;
                PbottomLeft = new Vector3(Pbottomleft.x, bottomleftPadded.y);
                vh.AddVert(PbottomLeft, color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            vh.AddVert(new Vector3(bottomleftPadded.x, bottomleftPadded.y), color, new Vector2(uvRect.xMin, uvRect.yMin));
            vh.AddTriangle(vh.currentVertCount, vh.currentVertCount + 1, vh.currentVertCount + 2);
            vh.AddTriangle(vh.currentVertCount + 1, vh.currentVertCount + 3, vh.currentVertCount + 2);
            vh.AddVert(new Vector3(toprightPadded.x, toprightPadded.y), color, new Vector2(uvRect.xMin, uvRect.yMin));
            int ivAtTopRight; Vector3 PtopRight;
            {
                ivAtTopRight = vh.currentVertCount;
                PtopRight = new Vector3(Ptopright.x, toprightPadded.y);
                vh.AddVert(PtopRight, color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            vh.AddVert(new Vector3(bottomrightPadded.x, bottomrightPadded.y), color, new Vector2(uvRect.xMin, uvRect.yMin));
            int ivAtBottomRight; Vector3 PbottomRight;
            {
                ivAtBottomRight = vh.currentVertCount;
                PbottomRight = new Vector3(Pbottomright.x, bottomrightPadded.y);
                vh.AddVert(PbottomRight, color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            vh.AddTriangle(vh.currentVertCount, vh.currentVertCount + 1, vh.currentVertCount + 2);
            vh.AddTriangle(vh.currentVertCount + 1, vh.currentVertCount + 3, vh.currentVertCount + 2);
            int ivAtTopEdgeRight; Vector3 PtopEdgeRight;
            {
                ivAtTopEdgeRight = vh.currentVertCount;
                PtopEdgeRight = new Vector3(toprightPadded.x, Ptopright.y);
                vh.AddVert(PtopEdgeRight, color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            int ivAtTopEdgeLeft; Vector3 PtopEdgeLeft;
            {
                ivAtTopEdgeLeft = vh.currentVertCount;
                PtopEdgeLeft = new Vector3(topleftPadded.x, Ptopleft.y);
                vh.AddVert(PtopEdgeLeft, color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            vh.AddVert(new Vector3(toprightPadded.x, toprightPadded.y), color, new Vector2(uvRect.xMin, uvRect.yMin));
            vh.AddVert(new Vector3(topleftPadded.x, topleftPadded.y), color, new Vector2(uvRect.xMin, uvRect.yMin));
            vh.AddTriangle(vh.currentVertCount, vh.currentVertCount + 1, vh.currentVertCount + 2);
            vh.AddTriangle(vh.currentVertCount + 1, vh.currentVertCount + 3, vh.currentVertCount + 2);
            int ivAtBottomEdgeRight; Vector3 PbottomEdgeRight;
            {
                ivAtBottomEdgeRight = vh.currentVertCount;
                PbottomEdgeRight = new Vector3(bottomrightPadded.x, Pbottomright.y);
                vh.AddVert(PbottomEdgeRight, color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            int ivAtBottomEdgeLeft; Vector3 PbottomEdgeLeft;
            {
                ivAtBottomEdgeLeft = vh.currentVertCount;
                PbottomEdgeLeft = new Vector3(bottomleftPadded.x, Pbottomleft.y);
                vh.AddVert(PbottomEdgeLeft, color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            vh.AddVert(new Vector3(bottomrightPadded.x, bottomrightPadded.y), color, new Vector2(uvRect.xMin, uvRect.yMin));
            vh.AddVert(new Vector3(bottomleftPadded.x, bottomleftPadded.y), color, new Vector2(uvRect.xMin, uvRect.yMin));
            // This pair forms the centre quad from the four inner points added next, which also
            // serve as the pivots of the corner fans.
            vh.AddTriangle(vh.currentVertCount, vh.currentVertCount + 1, vh.currentVertCount + 2);
            vh.AddTriangle(vh.currentVertCount + 1, vh.currentVertCount + 3, vh.currentVertCount + 2);
            // Incoins du quad à arrondir
            int iv0; Vector3 P0;
            {
                iv0 = vh.currentVertCount;
                P0 = topleftPadded;
                vh.AddVert(topleftPadded, color, new Vector2(uvRect.xMin, uvRect.yMin));
            }
            int iv1; Vector3 P1;
            {
                iv1 = vh.currentVertCount;
                P1 = toprightPadded;
                vh.AddVert(toprightPadded, color, new Vector2(uvRect.xMin, uvRect.yMax));
            }
            int iv3; Vector3 P3;
            {
                iv3 = vh.currentVertCount;
                P3 = bottomleftPadded;
                vh.AddVert(bottomleftPadded, color, new Vector2(uvRect.xMax, uvRect.yMax));
            }
            int iv2; Vector3 P2;
            {
                iv2 = vh.currentVertCount;
                P2 = bottomrightPadded;
                vh.AddVert(bottomrightPadded, color, new Vector2(uvRect.xMax, uvRect.yMin));
            }

            // Each GetIntersection call gets two points on an outer left or right side and two on
            // an outer top or bottom edge and fills Inter by reference; AddBezier, which takes
            // Inter as its control point, runs only when the call returns true. Inter is reused
            // across the four corners.
            if (curveAlgoType == CurveAlgoType.BEZIER)
            {
                Vector3 Inter = new Vector3(0, 0, 0);
                if (GetIntersection(PleftBottom, PbottomLeft, PtopEdgeLeft, PtopEdgeRight, ref Inter))
                {
                    AddBezier(PleftBottom, PtopEdgeLeft, P0, Inter, ivAtLeftBottom, ivAtTopEdgeLeft, iv0, vh);
                }
                if (GetIntersection(PtopRight, PbottomRight, PtopEdgeLeft, PtopEdgeRight, ref Inter))
                {
                    AddBezier(PtopEdgeRight, PtopRight, P1, Inter, ivAtTopEdgeRight, ivAtTopRight, iv1, vh);
                }
                if (GetIntersection(PleftBottom, PbottomLeft, PbottomEdgeLeft, PbottomEdgeRight, ref Inter))
                {
                    AddBezier(PbottomEdgeLeft, PbottomLeft, P3, Inter, ivAtBottomEdgeLeft, ivAtBottomLeft, iv3, vh);
                }
                if (GetIntersection(PtopRight, PbottomRight, PbottomEdgeLeft, PbottomEdgeRight, ref Inter))
                {
                    AddBezier(PbottomRight, PbottomEdgeRight, P2, Inter, ivAtBottomRight, ivAtBottomEdgeRight, iv2, vh);
                }
            }
            else // CurveAlgoType.LINEAR_INTERPOLATION
            {
                // The first point is where the fan starts and the second where its last triangle
                // closes; the pivot is the inner corner vertex added above.
                AddRoundForPoints(PleftBottom, PtopEdgeLeft, P0, ivAtLeftBottom, ivAtTopEdgeLeft, iv0, vh);
                AddRoundForPoints(PtopEdgeRight, PtopRight, P1, ivAtTopEdgeRight, ivAtTopRight, iv1, vh);
                AddRoundForPoints(PbottomRight, PbottomEdgeRight, P2, ivAtBottomRight, ivAtBottomEdgeRight, iv2, vh);
                AddRoundForPoints(PbottomEdgeLeft, PbottomLeft, P3, ivAtBottomEdgeLeft, ivAtBottomLeft, iv3, vh);
            }
        }

        private void AddRoundForPoints(Vector3 A, Vector3 B, Vector3 C, int avi, int bvi, int cvi, VertexHelper vh)
        {
            // A negative count adds nothing and leaves the corner open; returning here also keeps
            // meshesPerRound+1 from being zero at -1. With zero, the loop is skipped and a single
            // triangle cuts the corner straight.
            if (meshesPerRound < 0) return;
            Vector3 Delta1 = A - C;
            Vector3 Delta2 = B - C;
            // Calcul du pas d'angle pour ajouter des vertex avec Rotate;
            // 90° divisé par le nb de polygones de l'arrondi plus un pour le dernier polygone
            float angleStep90 = (float)(Math.PI / 2 / (meshesPerRound + 1));
            // The offset's length changes by the difference of the two lengths spread over
            // meshesPerRound+1 steps, so the arc bends from one inset to the other when they
            // differ. With meshesPerRound=5 on a square corner, the angle step is 15°, the five
            // added points lie at 15° to 75°, and insets 50 and 25 give a length step of about
            // 4.17.
            float transformStep90 = (Delta1.magnitude - Delta2.magnitude) / (meshesPerRound + 1);
            if (transformStep90 < 0) transformStep90 = -(transformStep90);
            Vector3 Pt = Delta1;
            int viLast = avi;
            for (int i = 0; i < meshesPerRound; ++i)
            {
                // RotateTowards never turns Pt past Delta2's direction or its length.
                Pt = Vector3.RotateTowards(Pt, Delta2, angleStep90, transformStep90);
                vh.AddVert(C + Pt, color, new Vector2(uvRect.xMin, uvRect.yMin));
                // Each new point forms a fan triangle with the previous point and the pivot, so
                // viLast carries the fan's running edge.
                vh.AddTriangle(viLast, cvi, vh.currentVertCount - 1);
                viLast = vh.currentVertCount - 1;
            }
            // Dernière triangle collé sur l'angle droit
            vh.AddTriangle(viLast, cvi, bvi);
        }
        private void AddBezier(Vector3 P0, Vector3 P2, Vector3 C, Vector3 P1, int avi, int bvi, int cvi, VertexHelper vh)
        {
            if (meshesPerRound < 0) return;
            int viLast = avi;
            // As in AddRoundForPoints, a negative count skips the corner; zero skips sampling,
            // which also avoids 1/0, and leaves one straight triangle.
            if (meshesPerRound > 0)
            {
                // Sampling runs d=0, 1/n, …, (n-1)/n and the closing triangle to bvi stands in for
                // d=1. With meshesPerRound=5, d takes 0, 0.2, 0.4, 0.6 and 0.8; at d=0.5 a point
                // would be 0.25*P0+0.5*P1+0.25*P2, pulled toward the control point. The first
                // sample equals P0, the position of vertex avi.
                float t = 1f / meshesPerRound;
                float d = 0;
                Vector3 Pt = P0;
                for (int i = 0; i < meshesPerRound; ++i)
                {
                    Pt = ((1f - d) * (1f - d)) * P0 + 2f * d * (1f - d) * P1 + d * d * P2;
                    vh.AddVert(Pt, color, new Vector2(uvRect.xMin, uvRect.yMin));
                    vh.AddTriangle(viLast, cvi, vh.currentVertCount - 1);
                    viLast = vh.currentVertCount - 1;
                    d += t;
                }
            }
            // Dernière triangle collé sur l'angle droit
            vh.AddTriangle(viLast, cvi, bvi);
        }
    }
}
