// Stand-in for LabVIEW NXG's NationalInstruments.Controls.Internal; not the real SDK.
using System;
using System.ComponentModel;
using System.Windows;

namespace NationalInstruments.Controls.Internal
{
    /// <summary>
    /// Raises <see cref="Changed"/> when a dependency property of an object changes.
    /// </summary>
    public class DependencyPropertyListener
    {
        public DependencyPropertyListener(DependencyObject source, DependencyProperty property)
        {
            DependencyPropertyDescriptor.FromProperty(property, source.GetType()).AddValueChanged(
                source,
                (sender, e) => Changed?.Invoke(this, new DependencyPropertyListenerChangedEventArgs(source.GetValue(property))));
        }

        public event EventHandler<DependencyPropertyListenerChangedEventArgs> Changed;
    }

    public class DependencyPropertyListenerChangedEventArgs : EventArgs
    {
        public DependencyPropertyListenerChangedEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }
}
