/*
 * Declares three callback delegate types, each taking one particle, follower or trail point
 * argument.
 */
namespace ParticlePlayground {

    public delegate void OnPlaygroundParticle( PlaygroundEventParticle particle );
    public delegate void OnPlaygroundFollower( PlaygroundFollower follower );
    public delegate void OnPlaygroundTrailPoint( PlaygroundEventTrailPoint trailPoint );
}
