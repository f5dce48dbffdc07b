// Stand-in for UnityEngine.ParticleSystem: takes Play, Stop, Emit and a start colour; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        Color startColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Emit(int count)
        {
        }

        // As in Unity, a handle whose setters change the system itself.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }
    }
}
