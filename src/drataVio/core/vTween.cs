/*
 * Places a GameObject along a Catmull-Rom spline through controlPoints and draws that spline as
 * editor gizmos. The first and last control points only shape the curve: the path runs from
 * controlPoints[1] to controlPoints[Length - 2] in Length - 3 segments of equal parameter.
 * PutOnPath maps at onto a segment index and a local t, evaluates OneCR, and writes localPosition,
 * so points are in the parent's space.
 */
using System;
using UnityEngine;

namespace drataVio.core
{
    public class vTween : MonoBehaviour
    {
        public bool showHandles = false;

        public Vector3[] controlPoints;

        public void PutOnPath(GameObject go, float at)
        {
            if ((at < 0f) || (at > 1f))
            {
                throw new ArgumentOutOfRangeException("at", at, "[0, 1]");
            }

            // Gives the segment count: 6 points give 3 segments. An at of 0.5 then gives elapsed
            // 1.5, which means segment 1 at local t 0.5.
            int lastIndex = controlPoints.Length - 3;
            float elapsed = lastIndex * at;

            // At or within Epsilon of the end, the object snaps to the last path point rather than
            // reading past the array.
            if (lastIndex - elapsed <= Mathf.Epsilon)
            {
                go.transform.localPosition = controlPoints[lastIndex + 1];
                return;
            }

            int idx = (int)elapsed;
            float df = elapsed - idx;

            if (idx >= lastIndex)
            {
                Debug.Log("at = " + at + ", f = " + elapsed + ", idx = " + idx + ", df = " + df);
                return;
            }

            go.transform.localPosition = OneCR(df,
                controlPoints[idx + 0],
                controlPoints[idx + 1],
                controlPoints[idx + 2],
                controlPoints[idx + 3]);
        }

        private static Vector3 OneCR(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            Vector3 a = 2.0f * p1;
            Vector3 b = p2 - p0;
            Vector3 c = 2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3;
            Vector3 d = -p0 + 3.0f * (p1 - p2) + p3;

            // Horner form of the uniform Catmull-Rom cubic: t = 0 yields p1 and t = 1 yields p2.
            return 0.5f * (a + t * (b + t * (c + t * d)));
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.white;

            for (int i = 1; i < controlPoints.Length - 2; i++)
            {
                Vector3 p0 = controlPoints[i - 1];
                Vector3 p1 = controlPoints[i];
                Vector3 p2 = controlPoints[i + 1];
                Vector3 p3 = controlPoints[i + 2];

                Vector3 prevPos = p1;
                Gizmos.DrawCube(prevPos, 0.05f * Vector3.one);
                // Each segment is drawn as a ten-step polyline, and the closing line to p2 covers
                // any gap left by float accumulation in t. Cubes mark each segment start and the
                // final path point.
                for (float t = 0.1f; t < 1.0f; t += 0.1f)
                {
                    Vector3 pos = OneCR(t, p0, p1, p2, p3);
                    Gizmos.DrawLine(prevPos, pos);

                    prevPos = pos;
                }

                Gizmos.DrawLine(prevPos, p2);
            }

            Gizmos.DrawCube(controlPoints[controlPoints.Length - 2], 0.05f * Vector3.one);
        }
    }
}
