// Stand-in for the Unity engine's Transform: a parent chain with real position, rotation and scale
// math, and SetParent keeping the world position, rotation and scale as Unity does by default.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, not
            // Unity's UnityException.
            return m_Children[index];
        }

        public Vector3 position
        {
            get { return m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent is null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        /// <summary>
        /// Scales multiply axis by axis and ignore the rotations between levels, so under a rotated
        /// parent with uneven scale this can differ from Unity's lossyScale.
        /// </summary>
        internal Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_Parent is null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (m_Parent is not null)
                point = m_Parent.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            Engine.ChangeActive(gameObject, () =>
            {
                Detach();
                Attach(newParent);
            });
            position = pos;
            rotation = rot;
            Vector3 parentScale = newParent is null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
        }

        internal void Detach()
        {
            if (m_Parent is not null)
                m_Parent.m_Children.Remove(this);
            else
                Engine.s_Roots.Remove(gameObject);
            m_Parent = null;
        }

        internal void Attach(Transform newParent)
        {
            m_Parent = newParent;
            if (newParent is not null)
                newParent.m_Children.Add(this);
            else if (gameObject.m_InScene)
                Engine.s_Roots.Add(gameObject);
        }
    }
}
