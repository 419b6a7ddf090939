/// <summary>
/// 星星特效: the sparkle where the local racer took a star; back to its pool when the particles
/// have played, as the prop box's burst is, but shorter.
/// </summary>
public class PropStarParticle : PropBoxParticle
{
    protected override float LifeTime { get { return 0.5f; } }
}
