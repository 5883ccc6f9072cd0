// Stands in for Particle Playground's event objects, which its callback signatures pass.
namespace ParticlePlayground
{
    public class PlaygroundEventParticle
    {
    }

    public class PlaygroundFollower
    {
    }

    public class PlaygroundEventTrailPoint
    {
    }
}
