/*
 * Carries the value before and after a change of a StateChange, for its Changed event.
 */
using System;

namespace CalnoVia.Utility
{
    public class StateChangedEventArgs<T> : EventArgs
    {
        public StateChangedEventArgs(T previousValue, T value)
        {
            PreviousValue = previousValue;
            Value = value;
        }

        public T PreviousValue { get; }

        public T Value { get; }
    }
}
