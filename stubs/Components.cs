// Stand-in for Unity's built-in components and assets: renderers, sprites and textures, 2D colliders
// and queries, Rigidbody2D, Animator, AudioSource and clips, Camera, ParticleSystem. They keep the
// state the scripts set and read; nothing is drawn, simulated or heard. Lengths of clips and the
// state that the host reads (clips played, triggers fired) are the host's part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        public bool enabled = true;
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// <summary>A material of this renderer's own.</summary>
        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material()); }
            set { ownMaterial = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's rect at 100 pixels a unit, scaled as the object is.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 scale = transform.lossyScale;
                var size = new Vector3(sprite.rect.width / 100f * Math.Abs(scale.x), sprite.rect.height / 100f * Math.Abs(scale.y), 0f);
                return new Bounds(transform.position, size);
            }
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture2D : Object
    {
        private Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; private set; }
        public int height { get; private set; }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        /// <summary>Uploads the pixels to the graphics card, which the stand-in has not.</summary>
        public void Apply()
        {
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 center;

        public abstract Bounds bounds { get; }
        internal abstract bool Overlaps(Vector2 point, float radius);

        protected Vector2 WorldCenter
        {
            get { return transform.position + Vector3.Scale(transform.lossyScale, center); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(WorldCenter, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }

        internal override bool Overlaps(Vector2 point, float radius)
        {
            Bounds b = bounds;
            float dx = Math.Max(Math.Abs(point.x - b.center.x) - b.extents.x, 0f);
            float dy = Math.Max(Math.Abs(point.y - b.center.y) - b.extents.y, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        private float WorldRadius
        {
            get { return radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y)); }
        }

        public override Bounds bounds
        {
            get { return new Bounds(WorldCenter, new Vector3(2f * WorldRadius, 2f * WorldRadius, 0f)); }
        }

        internal override bool Overlaps(Vector2 point, float radius)
        {
            return (point - WorldCenter).magnitude <= radius + WorldRadius;
        }
    }

    /// <summary>What OnCollisionEnter2D receives; the host makes it for the object collided with.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    /// <summary>Queries over the enabled colliders of active objects; nothing is simulated.</summary>
    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return GameObject.all.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                                 .SelectMany(go => go.GetComponents<Collider2D>())
                                 .Where(c => c.enabled && c.Overlaps(point, radius)).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
        {
            return OverlapCircle(point, 0f, layerMask);
        }
    }

    public class Rigidbody2D : Component
    {
        // Unity's default fixed time step, over which AddForce acts.
        private const float FixedDeltaTime = 0.02f;

        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1f;

        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity = velocity + force * (FixedDeltaTime / mass);
        }
    }

    /// <summary>Keeps the parameters the scripts set; it plays no clips and fires no events.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>The host's part: every trigger fired, in order.</summary>
        public readonly List<string> firedTriggers = new List<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
        public void SetTrigger(string name) { firedTriggers.Add(name); }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; the host gives it.</summary>
        public float length { get; set; }
    }

    public class AnimationClip : Object
    {
        /// <summary>Seconds; the host gives it.</summary>
        public float length { get; set; }
    }

    /// <summary>Plays nothing aloud: a clip counts as playing until its length of game time has passed.</summary>
    public class AudioSource : Behaviour
    {
        private double playingUntil = double.MinValue;
        private bool looping;

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        /// <summary>The host's part: every clip played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying
        {
            get { return looping || Time.now < playingUntil; }
        }

        public void Play()
        {
            if (clip == null) return;
            played.Add(clip);
            looping = loop;
            playingUntil = Time.now + clip.length;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            played.Add(clip);
            playingUntil = Math.Max(playingUntil, Time.now + clip.length);
        }

        public void Stop()
        {
            looping = false;
            playingUntil = double.MinValue;
        }
    }

    public class Camera : Behaviour
    {
        private float aspectRatio;

        public float orthographicSize = 5f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                return GameObject.all.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                                     .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public float aspect
        {
            get { return aspectRatio > 0f ? aspectRatio : (float)Screen.width / Screen.height; }
            set { aspectRatio = value; }
        }

        /// <summary>A screen point in pixels to the world, for an orthographic camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float x = (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
            float y = (position.y / Screen.height * 2f - 1f) * orthographicSize;
            return new Vector3(cam.x + x, cam.y + y, position.z);
        }
    }

    public class ParticleSystem : Component
    {
    }
}
