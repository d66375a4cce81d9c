using System;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The run-time class of the image display's control reference: the methods the Clear ROI and Get Last Event nodes call.
    /// </summary>
    /// <remarks>
    /// Its signatures and fields hold no WPF type, so the compiler can load it where WPF is absent; the display is used inside the methods.
    /// </remarks>
    public class DisplayControlBaseProxy
    {
        private readonly object _display;

        /// <summary>
        /// Creates the reference to a display.
        /// </summary>
        /// <param name="display">The <see cref="DisplayControl"/> referred to.</param>
        public DisplayControlBaseProxy(object display)
        {
            _display = display;
        }

        /// <summary>
        /// Removes every contour of the display's ROI.
        /// </summary>
        public void ClearROI()
        {
            var display = (DisplayControl)_display;
            display.Dispatcher.Invoke(new Action(display.ROIGroup.Clear));
        }

        /// <summary>
        /// Returns the last ROI draw event of the display when it is of the kind asked for; otherwise that kind with no tool,
        /// coordinates or parameters.
        /// </summary>
        public void GetLastEvent(uint whichEvents, out uint type, out uint tool, out int[] coordinates, out float[] otherParameters)
        {
            var last = ((DisplayControl)_display).LastEvent;
            bool found = last != null && last.Event == whichEvents;
            type = whichEvents;
            tool = found ? last.Tool : 0;
            coordinates = found ? last.Coordinates : new int[0];
            otherParameters = found ? last.OtherParameters : new float[0];
        }
    }
}
