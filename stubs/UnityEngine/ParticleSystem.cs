// Stand-in for UnityEngine.ParticleSystem: takes Play, Stop, Emit and a start colour; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public MainModule main { get { return new MainModule(); } }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Emit(int count)
        {
        }

        public struct MainModule
        {
            public Color startColor { get; set; }
        }
    }
}
