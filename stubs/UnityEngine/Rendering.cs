// Stand-in for the Unity engine: cameras and what is drawn, kept as data; nothing is drawn here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        internal float fieldOfView = 60;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main => Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>Through a perspective view of Screen.width x Screen.height.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = (float)Screen.width / Screen.height;
            Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material shared;
        bool ownCopy;
        public Material sharedMaterial { get => shared; set { shared = value; ownCopy = false; } }
        /// <summary>Reading it the first time copies the shared material and uses the copy from then on.</summary>
        public Material material
        {
            get
            {
                // The copy keeps the shared material's name here, whereas Unity's instance gets "
                // (Instance)" added to it.
                if (!ownCopy && shared != null) shared = new Material(shared);
                ownCopy = true;
                return shared;
            }
            set { shared = value; ownCopy = true; }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string property, Texture t) { textures[property] = t; }
        public Texture GetTexture(string property) => textures.TryGetValue(property, out Texture t) ? t : null;
        public void SetFloat(string property, float v) { floats[property] = v; }
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public int depth, antiAliasing = 1;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    /// <summary>Plays for its duration of game time.</summary>
    public class MovieTexture : Texture
    {
        public float duration;
        float startedAt = float.NaN;
        public MovieTexture(float duration) { this.duration = duration; }
        public void Play() { startedAt = Time.time; }
        public bool isPlaying => Time.time - startedAt < duration;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Projector : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }
}
