using System.Threading;
using System.Windows;
using NationalInstruments.ExecutionFramework;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Raises the display's ROI Value Changed event when the user changes its ROI at run time. The generated XAML sets the
    /// event's identity on the display; the event's data are Ref Id (which display), New Value, Old Value, Tool, Coordinates
    /// and Other Parameters.
    /// </summary>
    public static class ROIValueChangedEventBehavior
    {
        /// <summary>
        /// The event's identifier; setting it on a display starts raising the event.
        /// </summary>
        public static readonly DependencyProperty EventIdProperty = DependencyProperty.RegisterAttached(
            "EventId", typeof(string), typeof(ROIValueChangedEventBehavior), new PropertyMetadata(null, OnEventIdChanged));

        /// <summary>
        /// The event's index among the display's events.
        /// </summary>
        public static readonly DependencyProperty EventIndexIdProperty = DependencyProperty.RegisterAttached(
            "EventIndexId", typeof(uint), typeof(ROIValueChangedEventBehavior), new PropertyMetadata(0u));

        private static int _lastRefId;

        public static void SetEventId(DependencyObject element, string value)
        {
            element.SetValue(EventIdProperty, value);
        }

        public static void SetEventIndexId(DependencyObject element, uint value)
        {
            element.SetValue(EventIndexIdProperty, value);
        }

        private static void OnEventIdChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var display = element as DisplayControl;
            if (display == null || e.OldValue != null)
            {
                return;
            }
            uint refId = (uint)Interlocked.Increment(ref _lastRefId);
            display.ROIChangedByUser += (oldValue, drawEvent) => DiagramEventQueue.Raise(
                (string)display.GetValue(EventIdProperty),
                (uint)display.GetValue(EventIndexIdProperty),
                new object[] { refId, display.GetLegacyROIDescriptor(), oldValue, (int)drawEvent.Tool, drawEvent.Coordinates, drawEvent.OtherParameters });
        }
    }
}
