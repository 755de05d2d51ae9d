// Stand-in for Unity's Camera and Screen (UnityEngine): projection math only, no rendering.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Both values are fixed at 1280 by 720 in this stub, unlike Unity, where Screen.width and
        /// Screen.height give the size of the current window or display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.FindAll<Camera>()) if (c.en && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 rel = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = HalfHeight(rel.z);
            if (h == 0) h = 1e-6f;
            return new Vector3((rel.x / (h * aspect) + 1) * 0.5f * Screen.width, (rel.y / h + 1) * 0.5f * Screen.height, rel.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float h = HalfHeight(screen.z);
            Vector3 rel = new Vector3((screen.x / Screen.width * 2 - 1) * h * aspect, (screen.y / Screen.height * 2 - 1) * h, screen.z);
            return transform.position + transform.rotation * rel;
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.forward);
            Vector3 far = ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1));
            return new Ray(transform.position, far - transform.position);
        }
    }
}
