/*
 * Timer-based call that delivers one typed value to a callback after a delay. Create and
 * CreateAsync differ only in the flag they pass to PrepareDCObject, and the Start variants also
 * start the timer at once. When the timer fires, OnFire posts to the stored context, and nothing
 * is posted if that context is null. Reset cancels, swaps data and delay, and restarts, all under
 * timerLock.
 */
namespace FlatCake.Animation;

internal class DelayedCall<T> : DelayedCall
{
    public delegate void Callback(T data);

    private Callback callback;
    private T data;

    public static DelayedCall<T> Create(Callback cb, T data, int milliseconds)
    {
        var dc = new DelayedCall<T>();
        PrepareDCObject(dc, milliseconds, false);
        dc.callback = cb;
        dc.data = data;
        return dc;
    }

    public static DelayedCall<T> CreateAsync(Callback cb, T data, int milliseconds)
    {
        var dc = new DelayedCall<T>();
        PrepareDCObject(dc, milliseconds, true);
        dc.callback = cb;
        dc.data = data;
        return dc;
    }

    public static DelayedCall<T> Start(Callback cb, T data, int milliseconds)
    {
        var dc = Create(cb, data, milliseconds);
        dc.Start();
        return dc;
    }

    public static DelayedCall<T> StartAsync(Callback cb, T data, int milliseconds)
    {
        var dc = CreateAsync(cb, data, milliseconds);
        dc.Start();
        return dc;
    }

    protected override void OnFire()
    {
        context?.Post(delegate
        {
            lock (timerLock)
            {
                if (cancelled)
                {
                    return;
                }
            }
            // Cancellation is checked under the lock just before the call, but the callback runs
            // outside it, from a local copy of the field.
            var cb = callback;
            cb?.Invoke(data);
        }, null);
    }

    public void Reset(T data, int milliseconds)
    {
        lock (timerLock)
        {
            Cancel();
            this.data = data;
            this.Milliseconds = milliseconds;
            Start();
        }
    }


}
