// Stand-in for the Unity engine (no renderer or audio device here): renderers and materials with
// colours, blank named placeholders for textures, sprites and clips; PlayOneShot prints the clip.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        private Material ownMaterial;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        /// <summary>This renderer's own material (made on first use, never shared with a clone).</summary>
        public Material material => ownMaterial ??= new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        private Sprite() { }
    }

    public class AudioClip : Object
    {
        private AudioClip() { }
        /// <summary>A blank clip with that name.</summary>
        public static AudioClip Create(string name) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Prints "Sound: name" (nothing for no clip).</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                Engine.Out.WriteLine("Sound: " + clip.name);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
