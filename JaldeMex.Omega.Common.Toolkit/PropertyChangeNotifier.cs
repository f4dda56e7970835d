using System;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Tells when a dependency property of an object changes, through a binding on that property.
    /// </summary>
    public sealed class PropertyChangeNotifier : DependencyObject
    {
        private static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(PropertyChangeNotifier),
                                        new FrameworkPropertyMetadata(null, OnValueChanged));

        /// <summary>
        /// Raised when the watched property changes.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="propertySource">Object holding the property.</param>
        /// <param name="property">Property to watch.</param>
        public PropertyChangeNotifier(DependencyObject propertySource, DependencyProperty property)
        {
            var binding = new Binding { Path = new PropertyPath(property), Mode = BindingMode.OneWay, Source = propertySource };
            BindingOperations.SetBinding(this, ValueProperty, binding);
        }

        private static void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var notifier = (PropertyChangeNotifier)sender;
            notifier.ValueChanged?.Invoke(notifier, EventArgs.Empty);
        }
    }
}
