/*
 * Carries the string before and after a StringChange update; PreviousValue is null on the first
 * change.
 */
using System;

namespace CalnoVia.Utility
{
    public class StringChangedEventArgs : EventArgs
    {
        public StringChangedEventArgs(string previousValue, string value)
        {
            PreviousValue = previousValue;
            Value = value;
        }

        public string PreviousValue { get; }

        public string Value { get; }
    }
}
