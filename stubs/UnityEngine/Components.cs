// Stand-in for the Unity engine's components and assets: colliders are axis-aligned boxes, renderers and
// meshes hold their data and draw nothing, audio reports each clip that plays to the Engine's events.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Bounds here ignore rotation and sit on the transform position; Unity's collider bounds
        /// enclose the rotated box and include its centre offset.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(radius * 2f, height, radius * 2f)); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// Reading mesh gives this same object, whereas Unity's MeshFilter.mesh hands back a
        /// per-object copy of a shared mesh.
        /// </summary>
        public Mesh mesh;
    }

    public enum WrapMode
    {
        Default,
        Loop
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
        public float length;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float time;
        public float normalizedSpeed = 1f;
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool isPlaying;

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip };
        }

        public AnimationClip GetClip(string name)
        {
            return states[name].clip;
        }

        public AnimationState this[string name] { get { return states[name]; } }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            Engine.Events.Add("sound: " + clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            // Only records the clip name as an event; Unity also creates a temporary object that
            // plays the clip and then destroys itself.
            Engine.Events.Add("sound: " + clip.name);
        }
    }

    public class Font : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        readonly int width;
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors)
        {
            pixels = colors;
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }

        public void Apply()
        {
        }
    }

    public class TextAsset : Object
    {
        readonly string text;

        public TextAsset(string text)
        {
            this.text = text;
        }

        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }
}
