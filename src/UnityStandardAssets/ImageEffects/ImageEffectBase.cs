/*
 * Provides a base for camera image effects. It switches itself off when the platform or the
 * assigned shader can't run, builds one material from the shader on first use, and destroys that
 * material on disable.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("")]
    public class ImageEffectBase : MonoBehaviour {
        public Shader shader;

        Material m_Material;
        
        protected virtual void Start()
        {
            if (!SystemInfo.supportsImageEffects)
            {
                enabled = false;
                return;
            }

            if (!shader || !shader.isSupported)
                enabled = false;
        }

        protected Material material {
            get {
                // After OnDisable destroys the material, this check treats it as null, so the next
                // access rebuilds it. HideAndDontSave keeps it out of the hierarchy and out of
                // saved scenes.
                if (m_Material == null) {
                    m_Material = new Material(shader);
                    m_Material.hideFlags = HideFlags.HideAndDontSave;
                }
                return m_Material;
            }
        }

        protected virtual void OnDisable() {
            if (m_Material) {
                DestroyImmediate(m_Material);
            }
        }
    }
}
