/// <summary>
/// Names two particle movement modes, LeftUp and Circle.
/// </summary>
public enum ParticleMoveType
{
    LeftUp,
    Circle
}
