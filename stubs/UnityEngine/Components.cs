// Stand-in for the Unity engine's built-in components and assets the scripts use: Camera, Renderer,
// SpriteRenderer, Material, Sprite, Collider, Collider2D, Rigidbody, TextMesh, ParticleSystem,
// AudioSource and AudioClip. Nothing is drawn or heard: the host prints what they hold, and an
// AudioSource prints what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>An orthographic camera: viewport 0..1 spans the screen's aspect around the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float aspect = Screen.width / (float)Screen.height;
            Vector3 p = transform.position;
            // The camera's rotation and projection are ignored, and z passes through unchanged,
            // where Unity treats viewport z as the distance from the camera. Example with the
            // default 720x1280 screen and size 5: aspect is 0.5625, so viewport x 1 gives p.x +
            // 0.5 * 2 * 5 * 0.5625 = p.x + 2.8125.
            return new Vector3(p.x + (position.x - 0.5f) * 2f * orthographicSize * aspect,
                               p.y + (position.y - 0.5f) * 2f * orthographicSize, position.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            foreach (KeyValuePair<string, Vector2> pair in source.m_offsets)
            {
                m_offsets[pair.Key] = pair.Value;
            }
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            m_offsets[propertyName] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return m_offsets.TryGetValue(propertyName, out Vector2 offset) ? offset : Vector2.zero;
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        Material m_SharedMaterial;
        bool m_instanced;

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; }
        }

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_instanced && m_SharedMaterial != null)
                {
                    m_SharedMaterial = new Material(m_SharedMaterial);
                    m_instanced = true;
                }
                return m_SharedMaterial;
            }
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>Plays until stopped.</summary>
    public class ParticleSystem : Component
    {
        bool m_stopped;

        public void Stop()
        {
            m_stopped = true;
        }

        public bool IsAlive(bool withChildren)
        {
            // withChildren is ignored and the system counts as alive until Stop, while Unity's
            // IsAlive turns false once the last particle dies.
            return !m_stopped;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        internal override void OnEngineEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        public void Play()
        {
            // isPlaying stays true until Stop, even for a clip that does not loop, while Unity
            // clears it when the clip ends.
            isPlaying = true;
            Console.WriteLine("[audio] " + name + " plays " + (clip != null ? clip.name : "nothing") + " at volume " + volume.ToString("0.##"));
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine("[audio] " + name + " stops");
            }
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            Console.WriteLine("[audio] " + name + " plays " + (oneShot != null ? oneShot.name : "nothing") + " at volume " + (volume * volumeScale).ToString("0.##") + ", pitch " + pitch.ToString("0.##"));
        }
    }
}
