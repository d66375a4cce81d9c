using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The classic IMAQ display's data the display keeps: its ROI descriptor, its last ROI draw event,
    /// and NI Vision's image saving.
    /// </summary>
    public static class Legacy
    {
        /// <summary>
        /// A region of interest: the rectangle that bounds it (left, top, right, bottom) and its contours.
        /// </summary>
        public class ROIDescriptor
        {
            public int[] globalRectangle = new int[4];
            public List<Contour> contours = new List<Contour>();

            public bool DeepCompareEqual(ROIDescriptor other)
            {
                // A null other is never equal. Counts are compared first because Zip stops at the
                // end of the shorter list, which would hide extra contours.
                return other != null
                    && globalRectangle.SequenceEqual(other.globalRectangle)
                    && contours.Count == other.contours.Count
                    && contours.Zip(other.contours, (mine, theirs) => mine.contourType == theirs.contourType
                        && mine.roiType == theirs.roiType
                        && mine.points.SequenceEqual(theirs.points)).All(equal => equal);
            }
        }

        /// <summary>
        /// One contour of an ROI: external or internal, its shape, and its coordinates as x, y pairs.
        /// </summary>
        public class Contour
        {
            public uint contourType;
            public uint roiType;
            public List<int> points = new List<int>();
        }

        /// <summary>
        /// One ROI draw event: the event, the tool it was drawn with, its coordinates and other parameters.
        /// </summary>
        public class LastEventArgs : EventArgs
        {
            public uint Event;
            public uint Tool;
            public int[] Coordinates = new int[0];
            public float[] OtherParameters = new float[0];
        }

        /// <summary>
        /// NI Vision's image file functions.
        /// </summary>
        public static class WIL
        {
            [DllImport("nivision.dll", CharSet = CharSet.Ansi)]
            private static extern int imaqWriteFile(IntPtr image, string fileName, IntPtr colorTable);

            /// <summary>
            /// Asks for a file name and writes the image there.
            /// </summary>
            public static void SaveImage(IntPtr image)
            {
                var dialog = new Microsoft.Win32.SaveFileDialog
                {
                    Filter = "PNG (*.png)|*.png|Windows Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|TIFF (*.tif)|*.tif",
                    DefaultExt = ".png"
                };
                // A zero return from imaqWriteFile is treated as failure. If the dialog is
                // cancelled, nothing is written and no message is shown.
                if (dialog.ShowDialog() == true && imaqWriteFile(image, dialog.FileName, IntPtr.Zero) == 0)
                {
                    System.Windows.MessageBox.Show("The image could not be saved to " + dialog.FileName + ".");
                }
            }
        }

        public static string SerializeROIDescriptor(ROIDescriptor descriptor)
        {
            // A null descriptor is written as an empty one, with GlobalRectangle "0,0,0,0" and no
            // Contour elements.
            descriptor = descriptor ?? new ROIDescriptor();
            var root = new XElement("ROIDescriptor",
                new XAttribute("GlobalRectangle", Join(descriptor.globalRectangle)),
                descriptor.contours.Select(contour => new XElement("Contour",
                    new XAttribute("ContourType", contour.contourType),
                    new XAttribute("ROIType", contour.roiType),
                    new XAttribute("Points", Join(contour.points)))));
            // The output is written on one line. For example, a rectangle of 1, 2, 30, 40 with no
            // contours gives GlobalRectangle="1,2,30,40" and no child elements.
            return root.ToString(SaveOptions.DisableFormatting);
        }

        public static ROIDescriptor DeserializeROIDescriptor(string data)
        {
            var descriptor = new ROIDescriptor();
            // Null or empty text gives an empty descriptor instead of a parse error.
            if (string.IsNullOrEmpty(data))
            {
                return descriptor;
            }
            var root = XElement.Parse(data);
            // If the GlobalRectangle attribute is missing, this leaves an empty array, not the
            // four zeros a new descriptor starts with.
            descriptor.globalRectangle = Split((string)root.Attribute("GlobalRectangle")).ToArray();
            // The explicit uint casts throw when ContourType or ROIType is missing. Split throws
            // on any value that isn't an invariant-culture integer.
            descriptor.contours = root.Elements("Contour").Select(element => new Contour
            {
                contourType = (uint)element.Attribute("ContourType"),
                roiType = (uint)element.Attribute("ROIType"),
                points = Split((string)element.Attribute("Points"))
            }).ToList();
            return descriptor;
        }

        private static string Join(IEnumerable<int> values)
        {
            // Invariant culture makes the text read back the same on any locale, so -5 is always
            // written as "-5".
            return string.Join(",", values.Select(value => value.ToString(CultureInfo.InvariantCulture)));
        }

        private static List<int> Split(string text)
        {
            return string.IsNullOrEmpty(text)
                ? new List<int>()
                : text.Split(',').Select(value => int.Parse(value, CultureInfo.InvariantCulture)).ToList();
        }
    }
}
