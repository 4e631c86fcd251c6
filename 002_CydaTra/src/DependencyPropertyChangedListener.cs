/*
 * Watches one property of any DependencyObject by binding its own Value to it. The property system
 * calls OnValueChanged, which raises ValueChanged with the old and new values.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CydaTra
{
    /// <summary>
    /// Сообщает об изменениях свойства зависимостей объекта через привязку к своему свойству Value.
    /// Значение, полученное при создании привязки, изменением не считается
    /// </summary>
    public class DependencyPropertyChangedListener : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(DependencyPropertyChangedListener), new PropertyMetadata(null, OnValueChanged));

        private bool _bound;

        public event EventHandler<DependencyPropertyValueChangedEventArgs> ValueChanged;

        public static DependencyPropertyChangedListener Create(DependencyObject source, string propertyPath)
        {
            var listener = new DependencyPropertyChangedListener();
            BindingOperations.SetBinding(listener, ValueProperty, new Binding(propertyPath) { Source = source });
            // This flag is set only after SetBinding, so the value the binding pushes while it is
            // being set up fails the _bound check and raises nothing.
            listener._bound = true;
            return listener;
        }

        /// <summary>
        /// The property system calls this only when Value actually changes, so assigning an equal
        /// value raises no event.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listener = (DependencyPropertyChangedListener)d;
            EventHandler<DependencyPropertyValueChangedEventArgs> handler = listener.ValueChanged;
            if (listener._bound && handler != null)
            {
                handler(listener, new DependencyPropertyValueChangedEventArgs(e.OldValue, e.NewValue));
            }
        }
    }
}
