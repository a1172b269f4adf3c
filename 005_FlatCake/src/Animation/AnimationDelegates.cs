/*
 * Callbacks for animations: one applies a step, one reports whether it has finished.
 */
namespace FlatCake.Animation;
public delegate void AnimationAction();
public delegate bool AnimationFinishedEvaluator();
