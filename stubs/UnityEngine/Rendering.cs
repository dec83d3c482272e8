// Stand-in for the Unity engine: materials and renderers that hold named values, cameras, blits, sprites,
// animators, particle systems and TextMeshPro texts. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public class Texture2D : Texture
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public bool enableInstancing;
        /// <summary>The named values set on the material (the host prints them).</summary>
        public readonly SortedDictionary<string, object> Values = new SortedDictionary<string, object>();

        public Material(string name) => this.name = name;

        public Material(Material source) : this(source.name + " (Instance)")
        {
            mainTexture = source.mainTexture;
            enableInstancing = source.enableInstancing;
            foreach (var kv in source.Values)
            {
                Values[kv.Key] = kv.Value;
            }
        }

        public void SetFloat(string name, float value) => Values[name] = value;
        public void SetVector(string name, Vector4 value) => Values[name] = value;
    }

    public class MaterialPropertyBlock
    {
        internal readonly SortedDictionary<string, object> m_Values = new SortedDictionary<string, object>();
        public void SetColor(string name, Color value) => m_Values[name] = value;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] bool m_OwnMaterial;
        /// <summary>The values of the last property block set (the host prints them).</summary>
        [NonSerialized] public SortedDictionary<string, object> Block;

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    m_OwnMaterial = true;
                }
                return sharedMaterial;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) => Block = new SortedDictionary<string, object>(properties.m_Values);
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>Left, bottom, right and top border in pixels.</summary>
        public Vector4 border;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int pixelWidth = 1920, pixelHeight = 1080;
        /// <summary>The frame the camera renders, handed to OnRenderImage.</summary>
        [NonSerialized] internal readonly RenderTexture m_Image = new RenderTexture { name = "camera image" };

        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>The world point under screen pixel (x, y) at distance z in front of a perspective camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = p.z * MathF.Tan(fieldOfView * MathF.PI / 360f), w = h * pixelWidth / pixelHeight;
            return transform.position + transform.rotation * new Vector3((2 * p.x / pixelWidth - 1) * w, (2 * p.y / pixelHeight - 1) * h, p.z);
        }
    }

    public static class Graphics
    {
        /// <summary>What the last blit of the frame copied, to where, through which material.</summary>
        public static string LastBlit { get; internal set; }

        public static void Blit(Texture source, RenderTexture dest, Material mat) =>
            LastBlit = $"{source.name} -> {(dest ? dest.name : "screen")} through {mat.name}";
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public readonly SortedDictionary<string, bool> Bools = new SortedDictionary<string, bool>();
        public void SetBool(string name, bool value) => Bools[name] = value;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public MainModule main => new MainModule { duration = duration };

        public struct MainModule
        {
            public float duration;
        }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        /// <summary>The sprite's rect less its border, over the texture's size: (xMin, yMin, xMax, yMax).</summary>
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            Rect r = sprite.rect;
            Vector4 b = sprite.border;
            float w = sprite.texture.width, h = sprite.texture.height;
            return new Vector4((r.x + b.x) / w, (r.y + b.y) / h, (r.x + r.width - b.z) / w, (r.y + r.height - b.w) / h);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
