// Stand-in for UnityEngine.ParticleSystem: emits nothing; keeps its play state and module settings.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool emissionEnabled = true;
        private Vector3 shapeScale = Vector3.one;
        private float startSpeed = 5;
        private float startLifetime = 5;

        public bool isPlaying { get; private set; }
        public EmissionModule emission => new EmissionModule { system = this };
        public ShapeModule shape => new ShapeModule { system = this };
        public MainModule main => new MainModule { system = this };

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        // The modules are views: their setters write back to the system.
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem system;
            public Vector3 scale { get => system.shapeScale; set => system.shapeScale = value; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float startSpeed { get => system.startSpeed; set => system.startSpeed = value; }
            public float startLifetime { get => system.startLifetime; set => system.startLifetime = value; }
        }
    }
}
