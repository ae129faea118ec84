// Stand-in for the Unity engine's ParticleSystem and the modules the game sets (UnityEngine).
namespace UnityEngine
{
    // Shows no particles; keeps whether it plays, how many were emitted and its module settings.
    // Modules are views onto their system, so setting a module's value changes the system.
    public class ParticleSystem : Component
    {
        [SerializeField] internal MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        [SerializeField] internal float m_SpeedModifierMultiplier = 1f;
        private bool m_Playing;
        private int m_Emitted;

        public MainModule main => new MainModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Emitted = 0;
        }

        public void Emit(int count)
        {
            m_Emitted += count;
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxGradient startColor
            {
                get => m_System.m_StartColor;
                set => m_System.m_StartColor = value;
            }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal VelocityOverLifetimeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float speedModifierMultiplier
            {
                get => m_System.m_SpeedModifierMultiplier;
                set => m_System.m_SpeedModifierMultiplier = value;
            }
        }
    }
}
