// Stand-in for the Unity engine: sprites, animation, particles and sound kept as state only. Nothing
// is drawn or heard; an AudioSource records what it played.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Classes here keep bare state, such as colors, flags and played clips, which code sets and
    /// reads back.
    /// </summary>
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>Every clip played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }

        /// <summary>
        /// volumeScale is ignored in this stub, unlike Unity, which scales the clip's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            played.Add(clip);
        }
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = Color.white;
    }
}
