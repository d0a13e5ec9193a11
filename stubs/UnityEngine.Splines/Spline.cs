// Stand-in for UnityEngine.Splines: a spline keeps its knots and is evaluated for real as cubic Bezier curves between them.
using System.Collections.Generic;
using Unity.Mathematics;

namespace UnityEngine.Splines
{
    public enum TangentMode
    {
        /// <summary>
        /// Only Continuous is defined here, while Unity's TangentMode also has other modes, such as
        /// Mirrored and Broken.
        /// </summary>
        Continuous
    }

    public enum BezierTangent
    {
        In,
        Out
    }

    // Tangents are in the knot's own space, turned by its rotation.
    public struct BezierKnot
    {
        public float3 Position;
        public float3 TangentIn;
        public float3 TangentOut;
        public quaternion Rotation;
    }

    public class Spline
    {
        private const int SamplesPerCurve = 32;

        private readonly List<BezierKnot> _knots = new List<BezierKnot>();
        private readonly List<TangentMode> _modes = new List<TangentMode>();

        public void Add(BezierKnot knot, TangentMode mode)
        {
            _knots.Add(knot);
            _modes.Add(mode);
        }

        public void SetKnot(int index, BezierKnot knot, BezierTangent main)
        {
            // Raises no change notification, unlike Unity's Spline.SetKnot, which notifies
            // listeners that the spline changed; here it does exactly what SetKnotNoNotify does.
            SetKnotNoNotify(index, knot, main);
        }

        // Continuous keeps the two tangents on one line: the other tangent turns to point opposite
        // the main one and keeps its own length.
        public void SetKnotNoNotify(int index, BezierKnot knot, BezierTangent main)
        {
            if (_modes[index] == TangentMode.Continuous)
            {
                Vector3 direction = ((Vector3)(main == BezierTangent.Out ? knot.TangentOut : knot.TangentIn)).normalized;
                if (main == BezierTangent.Out)
                {
                    knot.TangentIn = -direction * ((Vector3)knot.TangentIn).magnitude;
                }
                else
                {
                    knot.TangentOut = -direction * ((Vector3)knot.TangentOut).magnitude;
                }
            }
            _knots[index] = knot;
        }

        public float GetLength()
        {
            float length = 0f;
            for (int i = 0; i + 1 < _knots.Count; i++)
            {
                length += CurveLength(i);
            }
            return length;
        }

        // t runs from 0 to 1 by distance along the whole spline.
        public bool Evaluate(float t, out float3 position, out float3 tangent, out float3 upVector)
        {
            position = tangent = upVector = default;
            if (_knots.Count < 2)
            {
                return false;
            }
            float remaining = Mathf.Clamp01(t) * GetLength();
            int curve = 0;
            for (; curve < _knots.Count - 2 && remaining > CurveLength(curve); curve++)
            {
                remaining -= CurveLength(curve);
            }
            float s = CurveParameterAt(curve, remaining);
            position = Point(curve, s);
            tangent = Derivative(curve, s);
            upVector = Quaternion.Slerp(_knots[curve].Rotation, _knots[curve + 1].Rotation, s) * Vector3.up;
            return true;
        }

        private void Controls(int curve, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
        {
            BezierKnot a = _knots[curve], b = _knots[curve + 1];
            p0 = a.Position;
            p1 = p0 + (Quaternion)a.Rotation * a.TangentOut;
            p3 = b.Position;
            p2 = p3 + (Quaternion)b.Rotation * b.TangentIn;
        }

        private Vector3 Point(int curve, float s)
        {
            Controls(curve, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3);
            float r = 1f - s;
            return r * r * r * p0 + 3f * r * r * s * p1 + 3f * r * s * s * p2 + s * s * s * p3;
        }

        private Vector3 Derivative(int curve, float s)
        {
            Controls(curve, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3);
            float r = 1f - s;
            return 3f * r * r * (p1 - p0) + 6f * r * s * (p2 - p1) + 3f * s * s * (p3 - p2);
        }

        private float CurveLength(int curve)
        {
            CurveParameterAt(curve, float.PositiveInfinity, out float length);
            return length;
        }

        private float CurveParameterAt(int curve, float distance)
        {
            return CurveParameterAt(curve, distance, out _);
        }

        // Walks the curve in short chords; gives the curve parameter where the walked distance
        // reaches the one asked for (the end if it never does) and the curve's whole length.
        private float CurveParameterAt(int curve, float distance, out float length)
        {
            length = 0f;
            float found = 1f;
            bool reached = false;
            Vector3 previous = Point(curve, 0f);
            for (int i = 1; i <= SamplesPerCurve; i++)
            {
                Vector3 next = Point(curve, i / (float)SamplesPerCurve);
                float chord = Vector3.Distance(previous, next);
                if (!reached && length + chord >= distance && chord > 0f)
                {
                    reached = true;
                    found = (i - 1 + (distance - length) / chord) / SamplesPerCurve;
                }
                length += chord;
                previous = next;
            }
            return found;
        }
    }
}
