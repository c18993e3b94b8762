// Stand-in for UnityEngine.ParticleSystem (play state, emitted particle count and module settings kept; nothing is simulated or drawn), written from what src/ calls.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool collisionEnabled;
        MinMaxCurve rate = 10f;

        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public EmissionModule emission => new EmissionModule(this);
        public CollisionModule collision => new CollisionModule(this);

        /// <summary>
        /// withChildren is ignored here and in Stop and Clear, so no child systems are played,
        /// stopped or cleared.
        /// </summary>
        public void Play(bool withChildren = true) => isPlaying = true;

        public void Stop(bool withChildren = true) => isPlaying = false;

        public void Clear(bool withChildren = true) => particleCount = 0;

        /// <summary>
        /// The count only grows until Clear. Particles never expire, rateOverTime adds none, and
        /// there is no cap at main.maxParticles as in Unity.
        /// </summary>
        public void Emit(int count) => particleCount += count;

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;

            internal EmissionModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public MinMaxCurve rateOverTime
            {
                get => ps.rate;
                set => ps.rate = value;
            }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem ps;

            internal CollisionModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public bool enabled
            {
                get => ps.collisionEnabled;
                set => ps.collisionEnabled = value;
            }
        }
    }
}
