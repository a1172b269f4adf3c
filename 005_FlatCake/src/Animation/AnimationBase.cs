/*
 * Runs an animation step on a UI timer every 10 ms until the finished test returns true, the
 * duration (in ticks) has passed, or the control is disposed. Subclasses compute each step from
 * counter, startTime and targetTime through MakeTransition, which eases a value from start by
 * change over the duration according to the transition type.
 */
using Timer = System.Windows.Forms.Timer;

namespace FlatCake.Animation;

/// <summary>
/// Base of the control animations.
/// </summary>
public abstract class AnimationBase
{
    #region Fields
    private const int kInterval = 10;

    private Timer? _timer;
    private Control? _control;
    private AnimationAction? _action;
    private AnimationFinishedEvaluator? _isFinished;

    protected TransitionType transitionType;
    protected int counter;
    protected int startTime;
    protected int targetTime;
    #endregion

    //-------------------------------------//

    #region Methods
    /// <summary>
    /// Starts calling <paramref name="action"/> every tick for <paramref name="duration"/>
    /// milliseconds, or until <paramref name="isFinished"/> returns true.
    /// </summary>
    protected void Start(Control control, TransitionType type, int duration, AnimationAction action,
        AnimationFinishedEvaluator isFinished)
    {
        _timer?.Dispose();
        _control = control;
        _action = action;
        _isFinished = isFinished;
        transitionType = type;
        counter = 0;
        startTime = 0;
        targetTime = Math.Max(1, duration / kInterval);
        _timer = new Timer { Interval = kInterval };
        _timer.Tick += Timer_Tick;
        _timer.Start();
    }

    private void Timer_Tick(object? sender, EventArgs e)
    {
        if (_control is null || _control.IsDisposed)
        {
            _timer?.Dispose();
            return;
        }
        counter++;
        _action?.Invoke();
        if (counter >= targetTime || _isFinished?.Invoke() == true)
        {
            _timer?.Dispose();
        }
    }

    /// <summary>
    /// Eases a value from <paramref name="start"/> by <paramref name="change"/>, at
    /// <paramref name="time"/> of <paramref name="duration"/>.
    /// </summary>
    protected float MakeTransition(float time, float start, float duration, float change)
    {
        if (duration <= 0 || time >= duration)
        {
            return start + change;
        }
        float t = time / duration;
        return transitionType switch
        {
            TransitionType.EaseInQuad => start + change * t * t,
            TransitionType.EaseOutQuad => start - change * t * (t - 2),
            TransitionType.EaseInOutQuad => t < 0.5f
                ? start + change * 2 * t * t
                : start + change * (1 - 2 * (1 - t) * (1 - t)),
            _ => start + change * t
        };
    }
    #endregion
}
