// Stand-in for UnityEngine.ParticleSystem: play state only.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool _playing;

        /// <summary>
        /// Only a play flag is kept here, so nothing is emitted or simulated, unlike Unity.
        /// </summary>
        public void Play(bool withChildren)
        {
            _playing = true;
            if (withChildren) ForChildren(p => p._playing = true);
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            _playing = false;
            if (withChildren) ForChildren(p => p._playing = false);
        }

        private void ForChildren(System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (p != this) action(p);
            }
        }
    }
}
