namespace FlatCake.Animation;

/// <summary>
/// How an animated value moves from its start to its target over the duration.
/// </summary>
public enum TransitionType
{
    Linear,
    EaseInQuad,
    EaseOutQuad,
    EaseInOutQuad
}
