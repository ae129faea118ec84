// Stand-in for the Unity engine's Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, Sprite and RenderSettings (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Always true in this stub, unlike Unity, where it depends on the shader and the graphics
        /// hardware.
        /// </summary>
        public bool isSupported => true;

        // One shader object per name.
        public static Shader Find(string name)
        {
            // Any name gives a shader here, even one that does not exist. Unity's Shader.Find
            // returns null for a shader it cannot find.
            if (!s_Shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader { name = name };
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }

    // Holds the values set on it; a property never set reads as white, 0 or null.
    public class Material : Object
    {
        public Shader shader;

        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public void SetColor(string name, Color value) => m_Colors[name] = value;
        public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float f) ? f : 0f;
        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class Texture : Object
    {
        public virtual int width => 0;
        public virtual int height => 0;
    }

    // Pixels kept in memory; coordinates outside the texture wrap around (repeat mode).
    public class Texture2D : Texture
    {
        private readonly Color[] m_Pixels;
        private readonly int m_Width;
        private readonly int m_Height;

        public Texture2D(int width, int height)
        {
            m_Width = Math.Max(width, 1);
            m_Height = Math.Max(height, 1);
            m_Pixels = new Color[m_Width * m_Height];
        }

        public override int width => m_Width;
        public override int height => m_Height;

        public void SetPixel(int x, int y, Color color) => m_Pixels[Index(x, y)] = color;
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != m_Pixels.Length)
            {
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of the texture");
            }
            Array.Copy(colors, m_Pixels, colors.Length);
        }

        // Uploads to the graphics card in the engine; nothing to do here.
        public void Apply()
        {
        }

        private int Index(int x, int y)
        {
            x = ((x % m_Width) + m_Width) % m_Width;
            y = ((y % m_Height) + m_Height) % m_Height;
            return y * m_Width + x;
        }
    }

    /// <summary>
    /// Empty in this stub, unlike Unity's Sprite, which carries its texture, rect and pivot.
    /// </summary>
    public class Sprite : Object
    {
    }

    // Draws nothing. Reading material (or materials) gives this renderer its own copies of the
    // shared materials the first time, as in the engine.
    public class Renderer : Component
    {
        [SerializeField] internal Material[] m_Materials = new Material[0];
        private bool m_Instanced;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set => SetFirst(value);
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        public Material material
        {
            get
            {
                Instance();
                return sharedMaterial;
            }
            set
            {
                SetFirst(value);
                m_Instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return sharedMaterials;
            }
            set
            {
                sharedMaterials = value;
                m_Instanced = true;
            }
        }

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            m_Materials[0] = value;
        }

        private void Instance()
        {
            if (m_Instanced)
            {
                return;
            }
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] != null)
                {
                    m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; } = new Material(Shader.Find("Skybox/Procedural")) { name = "Default-Skybox" };
        public static Color fogColor { get; set; }
        public static Color ambientLight { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
    }
}
