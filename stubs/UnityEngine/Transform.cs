// Plain stand-in of the Unity engine: Transform hierarchy and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        internal Transform root => parentValue is null ? this : parentValue.root;

        internal Vector3 lossyScale => parentValue is null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Quaternion localRotation
        {
            get => localRotationValue;
            set => localRotationValue = value;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Vector3 position
        {
            get => parentValue is null
                ? localPositionValue
                : parentValue.position + Quaternion.Rotate(parentValue.rotation, Vector3.Scale(parentValue.lossyScale, localPositionValue));
            set
            {
                if (parentValue is null)
                {
                    localPositionValue = value;
                    return;
                }
                var local = Quaternion.Rotate(Quaternion.Inverse(parentValue.rotation), value - parentValue.position);
                var s = parentValue.lossyScale;
                localPositionValue = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
            }
        }

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => parentValue is null ? localRotationValue : Quaternion.Mul(parentValue.rotation, localRotationValue);
            set => localRotationValue = parentValue is null ? value : Quaternion.Mul(Quaternion.Inverse(parentValue.rotation), value);
        }

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// With worldPositionStays only the position and rotation are restored, not the scale,
        /// whereas Unity also adjusts localScale to keep the world scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            parentValue?.children.Remove(this);
            parentValue = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Host.Sync(gameObject);
        }

        public void SetAsLastSibling()
        {
            // A root transform stays where it is here, whereas Unity moves a root object to the
            // end of its scene's list.
            if (parentValue is null)
            {
                return;
            }
            parentValue.children.Remove(this);
            parentValue.children.Add(this);
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        public void LookAt(Transform target) => LookAt(target.position);

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotationValue = Quaternion.Mul(localRotationValue, Quaternion.Euler(xAngle, yAngle, zAngle));

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + Quaternion.Rotate(q, position - point);
            rotation = Quaternion.Mul(q, rotation);
        }

        public Matrix4x4 localToWorldMatrix => new Matrix4x4 { position = position, rotation = rotation, scale = lossyScale };

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        internal Vector2 sizeDeltaValue;

        /// <summary>
        /// The rect is always centred, as if the pivot were (0.5, 0.5), whereas Unity takes the
        /// real pivot and anchors into account.
        /// </summary>
        public Rect rect => new Rect(-sizeDeltaValue.x / 2, -sizeDeltaValue.y / 2, sizeDeltaValue.x, sizeDeltaValue.y);

        public Vector2 sizeDelta
        {
            get => sizeDeltaValue;
            set
            {
                var changed = value.x != sizeDeltaValue.x || value.y != sizeDeltaValue.y;
                sizeDeltaValue = value;
                if (changed)
                {
                    Host.Message(gameObject, "OnRectTransformDimensionsChange");
                }
            }
        }

        public Vector2 anchoredPosition { get; set; }
    }
}
