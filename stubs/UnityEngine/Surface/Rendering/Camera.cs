// Stand-in for UnityEngine.Camera: Camera.main, orthographic size, culling mask and world/viewport/screen conversions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> _enabled = new List<Camera>();

        [SerializeField] private bool m_Orthographic = true;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private int m_CullingMask = -1;

        /// <summary>
        /// The first enabled camera tagged "MainCamera". When no enabled camera carries that tag (objects built from the
        /// scene table have no tags), the first enabled camera stands in for it.
        /// </summary>
        public static Camera main
        {
            get
            {
                _enabled.RemoveAll(c => c == null);
                foreach (Camera c in _enabled)
                {
                    if (c.gameObject.tag == "MainCamera") return c;
                }
                return _enabled.Count > 0 ? _enabled[0] : null;
            }
        }

        /// <summary>Half the height of the view in world units.</summary>
        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        public int cullingMask
        {
            get => m_CullingMask;
            set => m_CullingMask = value;
        }

        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        /// <summary>Half the view's height at a distance in front of the camera.</summary>
        private float HalfHeightAt(float distance) =>
            m_Orthographic ? m_OrthographicSize : distance * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Viewport x, y in 0..1 across the view; z is the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = HalfHeightAt(local.z);
            float halfW = halfH * aspect;
            if (halfH == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (2f * halfW) + 0.5f, local.y / (2f * halfH) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeightAt(position.z);
            float halfW = halfH * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>Screen pixels to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = Screen.width == 0 ? 1f : Screen.width;
            float h = Screen.height == 0 ? 1f : Screen.height;
            return ViewportToWorldPoint(new Vector3(position.x / w, position.y / h, position.z));
        }

        void OnEnable()
        {
            if (!_enabled.Contains(this)) _enabled.Add(this);
        }

        void OnDisable()
        {
            _enabled.Remove(this);
        }
    }
}
