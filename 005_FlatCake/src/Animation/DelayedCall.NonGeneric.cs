/*
 * One-shot timer behind DelayedCall<T>. PrepareDCObject stores the delay and the context to post
 * to: the caller's synchronization context (the UI thread under Windows Forms), or a thread-pool
 * context for the async variants. Start (re)arms the timer, Cancel disarms it and marks the call
 * cancelled; when the timer fires, OnFire runs on the timer thread and posts the callback.
 */
using Timer = System.Threading.Timer;

namespace FlatCake.Animation;

internal abstract class DelayedCall
{
    protected readonly object timerLock = new();
    protected SynchronizationContext? context;
    protected bool cancelled;
    private Timer? _timer;
    private int _milliseconds;

    /// <summary>
    /// Gets or sets the delay before the call.
    /// </summary>
    public int Milliseconds
    {
        get => _milliseconds;
        set
        {
            lock (timerLock)
            {
                _milliseconds = value;
            }
        }
    }

    protected static void PrepareDCObject(DelayedCall dc, int milliseconds, bool async)
    {
        dc._milliseconds = milliseconds;
        dc.context = async ? new SynchronizationContext() : SynchronizationContext.Current;
    }

    /// <summary>
    /// Starts, or restarts, the delay.
    /// </summary>
    public void Start()
    {
        lock (timerLock)
        {
            cancelled = false;
            _timer?.Dispose();
            _timer = new Timer(_ => OnFire(), null, _milliseconds, Timeout.Infinite);
        }
    }

    /// <summary>
    /// Stops the call from being made.
    /// </summary>
    public void Cancel()
    {
        lock (timerLock)
        {
            cancelled = true;
            _timer?.Dispose();
            _timer = null;
        }
    }

    protected abstract void OnFire();
}
