// Stand-in for Unity's UnityEngine.Camera and Screen: the main camera and the maths between screen pixels and the world (nothing is drawn).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.cameras)
                    if (!c.destroyed && c.m_Enabled && Engine.IsLive(c.gameObject) && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        static float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Half the view's height at one unit in front of the camera (perspective) or in world units (orthographic).</summary>
        float HalfHeight { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>Pixels (origin bottom-left) to a world ray: from the camera plane along the view (orthographic) or from the camera (perspective).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float h = HalfHeight, x = (position.x / Screen.width * 2f - 1f) * h * aspect, y = (position.y / Screen.height * 2f - 1f) * h;
            Quaternion rot = transform.rotation;
            if (orthographic) return new Ray(transform.position + rot * new Vector3(x, y, 0f), rot * Vector3.forward);
            return new Ray(transform.position, rot * new Vector3(x, y, 1f));
        }

        /// <summary>World to pixels (origin bottom-left); z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographic ? orthographicSize : p.z * HalfHeight;
            return new Vector3((p.x / (h * aspect) + 1f) * 0.5f * Screen.width, (p.y / h + 1f) * 0.5f * Screen.height, p.z);
        }
    }
}
