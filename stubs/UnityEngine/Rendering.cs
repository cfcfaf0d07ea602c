// Stand-in for UnityEngine's rendering types: Camera, Renderer/MeshRenderer, Material, Shader,
// MaterialPropertyBlock, Canvas. Nothing is drawn; they hold what the code sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The live camera whose GameObject is named "Main Camera" or tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Player.live)
                    if (!go.destroyed && go.activeInHierarchy && (go.name == "Main Camera" || go.tag == "MainCamera"))
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        /// <summary>Identity-like: screen and world coordinates are the same here.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Renderer : Component
    {
        Material material_;
        internal MaterialPropertyBlock block;
        public Material sharedMaterial { get; set; }
        /// <summary>The renderer's own copy of its shared material (made on first use), as in Unity.</summary>
        public Material material
        {
            get
            {
                if (material_ == null) material_ = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Standard"));
                return material_;
            }
            set { material_ = value; sharedMaterial = value; }
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties; }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>Any name is found: nothing is drawn.</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; name = source.name; }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public sealed class Canvas : Behaviour { }
}
