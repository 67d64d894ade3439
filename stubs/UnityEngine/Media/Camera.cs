// Stand-in for Unity's Camera (UnityEngine): view settings as plain data, Camera.main by tag, and a simple perspective (or orthographic) projection for WorldToScreenPoint / ScreenPointToRay. Nothing is rendered. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        static Camera()
        {
            StandIn.OnReset += cameras.Clear;
        }

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;
        public bool useOcclusionCulling = true;

        internal Shader replacementShader;
        internal string replacementTag;
        internal float aspectValue;
        internal bool aspectSet;

        public Camera()
        {
            cameras.Add(this);
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(camera => camera == null);
                foreach (Camera camera in cameras)
                {
                    if (camera.enabled && camera.gameObject != null && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Screen.width / Screen.height until set.
        public float aspect
        {
            get
            {
                if (aspectSet)
                {
                    return aspectValue;
                }
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
            set
            {
                aspectValue = value;
                aspectSet = true;
            }
        }

        /// <summary>
        /// This only records the shader and tag for later reads; Unity renders the camera's view
        /// with the replacement shader, and that does not happen here.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            replacementShader = shader;
            this.replacementTag = replacementTag;
        }

        // x, y in pixels from the bottom left; z = distance along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            float ndcX = halfWidth == 0f ? 0f : local.x / halfWidth;
            float ndcY = halfHeight == 0f ? 0f : local.y / halfHeight;
            return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, local.z);
        }

        // A ray from the near plane through the given pixel (z is ignored).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float ndcX = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
            float ndcY = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
            if (orthographic)
            {
                Vector3 start = new Vector3(ndcX * orthographicSize * aspect, ndcY * orthographicSize, nearClipPlane);
                return new Ray(transform.TransformPoint(start), transform.TransformDirection(new Vector3(0f, 0f, 1f)));
            }
            float halfHeight = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 direction = new Vector3(ndcX * halfHeight * aspect, ndcY * halfHeight, 1f);
            Vector3 origin = transform.TransformPoint(direction * nearClipPlane);
            return new Ray(origin, transform.TransformDirection(direction).normalized);
        }

        private float HalfHeightAt(float distance)
        {
            if (orthographic)
            {
                return orthographicSize;
            }
            return distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }
    }
}
