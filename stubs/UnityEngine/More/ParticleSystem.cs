// Stand-in for the Unity engine (UnityEngine): ParticleSystem. No particles are made; the component
// remembers whether it plays and its settings, and runs down by itself: a system that does not loop
// stops emitting after `duration`, and what it emitted lives `startLifetime` longer.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startLifetime = 1f;
        public bool loop;
        public bool enableEmission = true;
        public Color startColor = Color.white;
        public float startSize = 1f;

        bool playing;
        bool hasParticles;
        float startedAt;
        float stoppedAt;

        public bool isPlaying
        {
            get { return playing && (loop || Time.time - startedAt < duration); }
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.isPlaying) continue;
                ps.playing = true;
                ps.hasParticles = true;
                ps.startedAt = Time.time;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.playing) continue;
                ps.stoppedAt = Mathf.Min(Time.time, ps.loop ? Time.time : ps.startedAt + ps.duration);
                ps.playing = false;
            }
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.hasParticles = false;
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.Alive) return true;
            }
            return false;
        }

        // Jumps the system to `t` seconds in and leaves it paused there, as the engine does.
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = false;
                ps.hasParticles = t > 0f;
                ps.startedAt = Time.time - t;
                ps.stoppedAt = Time.time;
            }
        }

        bool Alive
        {
            get
            {
                if (!hasParticles) return false;
                if (playing)
                {
                    if (loop || Time.time - startedAt < duration) return true;
                    return Time.time - (startedAt + duration) < startLifetime;
                }
                return Time.time - stoppedAt < startLifetime;
            }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
