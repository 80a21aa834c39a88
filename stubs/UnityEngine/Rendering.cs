// Stand-in for the Unity engine: materials, textures, renderers, lights, cameras, text meshes and particle
// systems. Renders nothing: these keep their values; EncodeToPNG gives a blank image of the texture's size.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Copies nothing here; Unity reads pixels from the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() { return EngineHost.BlankPng(width, height); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        /// <summary>
        /// The depth argument is ignored here; Unity keeps it as the depth buffer's bit count.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Light : Behaviour { public Color color = Color.white; }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        float? setAspect;

        public float aspect { get { return setAspect ?? (float)Screen.width / Screen.height; } set { setAspect = value; } }

        public void Render() { }

        // The first active camera tagged MainCamera, else the first active camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in EngineHost.Objects())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Camera c in go.GetComponents<Camera>())
                    {
                        if (!c.enabled) continue;
                        if (go.tag == "MainCamera") return c;
                        // Unity returns null when no enabled camera is tagged MainCamera instead
                        // of falling back to another camera.
                        if (first == null) first = c;
                    }
                }
                return first;
            }
        }
    }

    public class TextMesh : Component { public string text = ""; }

    public class ParticleSystem : Component
    {
        bool emitting = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }
}
