// Stand-in for the Unity engine's Gradient, GradientColorKey and GradientAlphaKey (UnityEngine).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    // Colour over 0..1 from keys sorted by time, blended linearly between neighbouring keys.
    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys =
        {
            new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f)
        };

        [SerializeField] private GradientAlphaKey[] m_AlphaKeys =
        {
            new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f)
        };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = Sorted(colorKeys, k => k.time);
            m_AlphaKeys = Sorted(alphaKeys, k => k.time);
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                int i = Segment(m_ColorKeys.Length, k => m_ColorKeys[k].time, time, out float t);
                // Keys are always blended linearly here; the engine's Gradient can also be set to
                // a fixed mode, which holds each key's colour until the next key.
                c = Color.LerpUnclamped(m_ColorKeys[i].color, m_ColorKeys[Math.Min(i + 1, m_ColorKeys.Length - 1)].color, t);
            }
            c.a = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                int i = Segment(m_AlphaKeys.Length, k => m_AlphaKeys[k].time, time, out float t);
                c.a = Mathf.LerpUnclamped(m_AlphaKeys[i].alpha, m_AlphaKeys[Math.Min(i + 1, m_AlphaKeys.Length - 1)].alpha, t);
            }
            return c;
        }

        // Index of the key at or before time and the fraction towards the next key.
        private static int Segment(int count, Func<int, float> keyTime, float time, out float t)
        {
            t = 0f;
            if (time <= keyTime(0))
            {
                return 0;
            }
            for (int i = 0; i < count - 1; i++)
            {
                float t0 = keyTime(i), t1 = keyTime(i + 1);
                if (time <= t1)
                {
                    t = t1 > t0 ? (time - t0) / (t1 - t0) : 1f;
                    return i;
                }
            }
            return count - 1;
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            T[] copy = keys == null ? new T[0] : (T[])keys.Clone();
            Array.Sort(copy, (a, b) => time(a).CompareTo(time(b)));
            return copy;
        }
    }
}
