// Stand-in for Unity's Camera: orthographic screen/world mapping from its position, orthographicSize
// and the Screen size; nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float depth;
        public Color backgroundColor;
        public RenderTexture targetTexture;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Always maps as an orthographic camera facing +z with no rotation, whatever orthographic,
        /// fieldOfView or rotation say; Unity uses the camera's real projection and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel, p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 p = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - p.x) * pixelsPerUnit, Screen.height / 2f + (position.y - p.y) * pixelsPerUnit, position.z - p.z);
        }

        public void Render() { }
    }
}
