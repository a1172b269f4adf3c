using System;
using System.Collections.Generic;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Holds a state and raises <see cref="Changed"/> when a different value is set.
    /// </summary>
    public class StateChange<T>
    {
        public StateChange(T value)
        {
            Value = value;
        }

        public event EventHandler<StateChangedEventArgs<T>> Changed;

        public T Value { get; private set; }

        public void SetValue(T value)
        {
            if (EqualityComparer<T>.Default.Equals(Value, value))
            {
                return;
            }
            T previousValue = Value;
            Value = value;
            Changed?.Invoke(this, new StateChangedEventArgs<T>(previousValue, value));
        }
    }
}
