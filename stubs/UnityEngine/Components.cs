// Stand-in for Unity's drawing and animation components: they keep the values set on them; nothing is drawn or animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value)
        {
            textureOffsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            return textureOffsets.TryGetValue(name, out value) ? value : new Vector2(0, 0);
        }
    }

    // A renderer starts with one blank material, as the art it would draw with is not here.
    public class Renderer : Component
    {
        public bool enabled = true;
        private Material[] m_Materials = { new Material() };

        public Material[] materials
        {
            // Unity returns a copy of the array, with the materials instanced for this renderer.
            // This stub hands back the renderer's own array, so changing an entry changes the
            // renderer at once.
            get { return m_Materials; }
            set { m_Materials = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public Color endColor = new Color(1f, 1f, 1f, 1f);
        private Vector3[] positions = new Vector3[0];

        // Changing the count keeps the first points and adds new ones at the origin.
        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, Mathf.Max(0, value)); }
        }

        // Copies as many points as both the line and the array hold.
        public void SetPositions(Vector3[] newPositions)
        {
            System.Array.Copy(newPositions, positions, Mathf.Min(newPositions.Length, positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public class Animator : Behaviour
    {
        public AnimatorCullingMode cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// Unity keeps the pivot on the sprite, but this stub drops it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// Unity draws these lines and spheres in the Scene view. Here these methods draw nothing.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
