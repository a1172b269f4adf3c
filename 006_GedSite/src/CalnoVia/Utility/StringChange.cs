using System;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Holds a string (null at first) and raises <see cref="Changed"/> when a different one is set.
    /// </summary>
    public class StringChange
    {
        public event EventHandler<StringChangedEventArgs> Changed;

        public string CurrentValue { get; private set; }

        public void SetValue(string value, StringComparison comparison)
        {
            if (CurrentValue != null && string.Equals(CurrentValue, value, comparison))
            {
                return;
            }
            string previousValue = CurrentValue;
            CurrentValue = value;
            Changed?.Invoke(this, new StringChangedEventArgs(previousValue, value));
        }
    }
}
