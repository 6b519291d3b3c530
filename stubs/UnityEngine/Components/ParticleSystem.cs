// Stand-in for Unity's ParticleSystem: no particles; it holds whether it plays and its emission
// module's values. Modules are structs that write through to their system, as in Unity.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        bool emissionEnabled = true;

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }

        public EmissionModule emission
        {
            get
            {
                EmissionModule module = new EmissionModule();
                module.system = this;
                return module;
            }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }
    }
}
