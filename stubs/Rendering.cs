// Stand-in for Unity's rendering and animation objects (Camera, Animator, Renderer, MeshRenderer,
// SpriteRenderer, Material, Shader, Texture2D, Sprite) and the inspector attributes. Nothing is drawn:
// each object holds the state the scripts give it, and the camera projects points as Unity's does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 1f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((1f + p.x * f / (p.z * aspect)) * Screen.width / 2f, (1f + p.y * f / p.z) * Screen.height / 2f, p.z);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>What a controller would read: triggers set, bools and floats.</summary>
        public readonly Dictionary<string, object> parameters = new();

        /// <summary>
        /// Unity's Animator warns on parameter names its controller lacks and resets a trigger once
        /// a transition uses it. This stub accepts any name and keeps a trigger as the string
        /// "trigger" until the same name is set again.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = "trigger";
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        private bool instanced;

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = (Material[])value.Clone();
        }

        // As in Unity, the first use of material(s) gives this renderer its own copies.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                    for (int i = 0; i < m_Materials.Length; i++)
                        m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                instanced = true;
                return (Material[])m_Materials.Clone();
            }
        }

        public Material material => materials[0];
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader name it cannot find. This stub always returns a new
        /// shader carrying the given name.
        /// </summary>
        public static Shader Find(string name) => new() { name = name };
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
        public readonly Dictionary<string, Color> colors = new();
        public readonly Dictionary<string, float> floats = new();

        public Material(Shader shader) => name = shader.name;

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color
        {
            get => colors.TryGetValue("_Color", out Color c) ? c : Color.white;
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored here. Unity cuts the sprite from that rect of the texture
        /// and places it by the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { texture = texture };
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class NonReorderableAttribute : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here, while Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }
}
