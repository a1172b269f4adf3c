/*
 * Passes a PropertyValue to handlers by reference, so any handler can alter its Value.
 */
using System;

namespace CalnoVia.Properties
{
    public class PropertyValueChangedEventArgs : EventArgs
    {
        public PropertyValueChangedEventArgs(PropertyValue propertyValue)
        {
            PropertyValue = propertyValue;
        }

        public PropertyValue PropertyValue { get; }
    }
}
