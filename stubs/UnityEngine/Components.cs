// Plain stand-in for the Unity engine's built-in components and assets. Nothing is drawn or heard:
// renderers keep their values, audio sources record what they were told to play, and art and
// sounds are blank placeholders that carry only their names.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material
    {
        public Texture2D mainTexture;
    }

    public class Renderer : Component
    {
        /// <summary>No camera culls here: a renderer is seen while its object is active.</summary>
        public bool isVisible
        {
            get { return gameObject.activeInHierarchy; }
        }
    }

    public class MeshRenderer : Renderer
    {
        Material _material;

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Camera : Behaviour
    {
        public float aspect = 1.778646f;
        public float orthographicSize = 5f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;

        /// <summary>The clip last played, or null: a record, no sound.</summary>
        public AudioClip playing { get; private set; }

        public void Play()
        {
            playing = clip;
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
        public bool enabled = true;
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            gameObject = other.gameObject;
        }

        public GameObject gameObject { get; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }
}
