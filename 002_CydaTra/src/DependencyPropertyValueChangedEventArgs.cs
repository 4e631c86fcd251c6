/*
 * Event arguments carrying a property's old and new values; they can be built only inside this
 * assembly and are read-only outside it.
 */
using System;

namespace CydaTra
{
    public class DependencyPropertyValueChangedEventArgs : EventArgs
    {
        internal DependencyPropertyValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }
}
