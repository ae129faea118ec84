// Stand-in for the Unity engine's Resources and TextAsset (UnityEngine): registered prefabs and shipped text files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        string m_text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_text = text ?? "";
            m_bytes = Encoding.UTF8.GetBytes(m_text);
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_bytes = bytes;
            this.name = name;
        }

        public string text
        {
            get
            {
                if (m_text == null)
                {
                    m_text = Encoding.UTF8.GetString(m_bytes);
                    if (m_text.Length > 0 && m_text[0] == '\uFEFF')
                    {
                        m_text = m_text.Substring(1);
                    }
                }
                return m_text;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        // Extensions Unity imports as TextAsset, in the order they are tried.
        static readonly string[] s_textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".yaml", ".html", ".htm", ".fnt" };
        static readonly Dictionary<string, TextAsset> s_texts = new Dictionary<string, TextAsset>();

        internal static string NormalizePath(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // A prefab registered by the host (or one of its components), else a text file under Resources/.
        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab = Engine.FindPrefab(path);
            if (prefab is object)
            {
                if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
                {
                    return prefab;
                }
                if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return prefab.GetComponent(systemTypeInstance);
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return LoadText(path);
            }
            // Any other asset type gives null in this stub, unlike Unity, which also loads
            // textures, audio, materials and other assets from Resources folders.
            return null;
        }

        static TextAsset LoadText(string path)
        {
            path = NormalizePath(path);
            if (s_texts.TryGetValue(path, out TextAsset cached) && cached)
            {
                return cached;
            }
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            foreach (string ext in s_textExtensions)
            {
                if (File.Exists(basePath + ext))
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(basePath + ext), Path.GetFileName(path));
                    s_texts[path] = asset;
                    return asset;
                }
            }
            return null;
        }

        internal static void ClearCache()
        {
            s_texts.Clear();
        }
    }
}
