// Stand-in for UnityEngine.ParticleSystem and its modules: the settings and the play state are kept, no particle is made.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2,
    }

    public sealed class ParticleSystem : Component
    {
        // a new system plays on awake and loops, so it plays until told otherwise
        private bool m_Playing = true;
        private bool m_Paused;

        private MinMaxCurve m_StartSizeX = new MinMaxCurve(1f);
        private MinMaxCurve m_StartSizeY = new MinMaxCurve(1f);
        private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        private int m_MaxParticles = 1000;
        private float m_SimulationSpeed = 1f;
        private ParticleSystemSimulationSpace m_SimulationSpace;
        private float m_ShapeAngle = 25f;
        private Vector3 m_ShapePosition = Vector3.zero;
        private Vector3 m_ShapeScale = Vector3.one;
        private Burst[] m_Bursts = new Burst[0];

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public CustomDataModule customData => new CustomDataModule(this);

        public bool isPlaying => m_Playing;
        public bool isPaused => m_Paused;
        public bool isStopped => !m_Playing && !m_Paused;

        public float playbackSpeed
        {
            get { return m_SimulationSpeed; }
            set { m_SimulationSpeed = value; }
        }

        public ParticleSystemSimulationSpace simulationSpace
        {
            get { return m_SimulationSpace; }
            set { m_SimulationSpace = value; }
        }

        /// <summary>
        /// Play, Pause and Stop change only this system here, where Unity's versions act on child
        /// particle systems too by default.
        /// </summary>
        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
        }

        public void Pause()
        {
            if (m_Playing)
            {
                m_Playing = false;
                m_Paused = true;
            }
        }

        /// <summary>
        /// Stops at once here, where Unity's default Stop only ends emission and the system reports
        /// stopped once its live particles have died.
        /// </summary>
        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal MainModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public MinMaxCurve startSizeX
            {
                get { return m_ParticleSystem.m_StartSizeX; }
                set { m_ParticleSystem.m_StartSizeX = value; }
            }

            public MinMaxCurve startSizeY
            {
                get { return m_ParticleSystem.m_StartSizeY; }
                set { m_ParticleSystem.m_StartSizeY = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return m_ParticleSystem.m_StartLifetime; }
                set { m_ParticleSystem.m_StartLifetime = value; }
            }

            public MinMaxGradient startColor
            {
                get { return m_ParticleSystem.m_StartColor; }
                set { m_ParticleSystem.m_StartColor = value; }
            }

            public int maxParticles
            {
                get { return m_ParticleSystem.m_MaxParticles; }
                set { m_ParticleSystem.m_MaxParticles = value; }
            }

            public float simulationSpeed
            {
                get { return m_ParticleSystem.m_SimulationSpeed; }
                set { m_ParticleSystem.m_SimulationSpeed = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal ShapeModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public float angle
            {
                get { return m_ParticleSystem.m_ShapeAngle; }
                set { m_ParticleSystem.m_ShapeAngle = value; }
            }

            public Vector3 position
            {
                get { return m_ParticleSystem.m_ShapePosition; }
                set { m_ParticleSystem.m_ShapePosition = value; }
            }

            public Vector3 scale
            {
                get { return m_ParticleSystem.m_ShapeScale; }
                set { m_ParticleSystem.m_ShapeScale = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal EmissionModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            // a new array each time: a copied system may share the old one
            public void SetBurst(int index, Burst burst)
            {
                Burst[] bursts = new Burst[System.Math.Max(index + 1, m_ParticleSystem.m_Bursts.Length)];
                m_ParticleSystem.m_Bursts.CopyTo(bursts, 0);
                bursts[index] = burst;
                m_ParticleSystem.m_Bursts = bursts;
            }
        }

        public struct CustomDataModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal CustomDataModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }
        }

        public struct Burst
        {
            public float time;
            public MinMaxCurve count;

            public Burst(float time, MinMaxCurve count)
            {
                this.time = time;
                this.count = count;
            }
        }

        /// <summary>
        /// Keeps only a constant, where Unity's curve can also hold a random range or curves chosen
        /// by a mode.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        /// <summary>
        /// Keeps only one colour, where Unity's gradient can also hold a random range or gradients
        /// chosen by a mode.
        /// </summary>
        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
