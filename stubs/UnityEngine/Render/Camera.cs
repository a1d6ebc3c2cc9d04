// Stand-in for UnityEngine.Camera: it keeps its settings, draws nothing, and maps between screen, viewport and world from its transform.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public sealed class Camera : Behaviour
    {
        private float m_Aspect = -1f;
        private Shader m_ReplacementShader;
        private string m_ReplacementTag;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // width over height of the output unless set
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; }
            set { m_Aspect = value; }
        }

        // the first enabled camera tagged MainCamera on an active object, else the first enabled camera
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject root in Host.Roots)
                {
                    foreach (Camera cam in root.GetComponentsInChildren<Camera>())
                    {
                        if (!cam.isActiveAndEnabled)
                        {
                            continue;
                        }
                        if (cam.CompareTag("MainCamera"))
                        {
                            return cam;
                        }
                        if (first == null)
                        {
                            first = cam;
                        }
                    }
                }
                // No enabled camera tagged MainCamera gives the first enabled camera found here,
                // where Unity gives null.
                return first;
            }
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            m_ReplacementShader = shader;
            m_ReplacementTag = replacementTag;
        }

        public void ResetReplacementShader()
        {
            m_ReplacementShader = null;
            m_ReplacementTag = null;
        }

        // half the size of the view at a distance in front of the camera
        private Vector2 HalfExtents(float distance)
        {
            float halfHeight = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            Vector3 local = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents(local.z);
            return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        // from the near plane: along forward when orthographic, else away from the camera's position
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            if (orthographic)
            {
                return new Ray(origin, transform.rotation * Vector3.forward);
            }
            return new Ray(origin, origin - transform.position);
        }
    }
}
