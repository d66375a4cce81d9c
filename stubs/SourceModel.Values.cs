// Stand-in for LabVIEW NXG's source-model value types (NationalInstruments.SourceModel): colours, brushes,
// fonts, rectangles and thicknesses as models store them; not the real SDK.
using System;
using System.Windows.Media;

namespace NationalInstruments.SourceModel
{
    public struct SMColor : IEquatable<SMColor>
    {
        public SMColor(byte alpha, byte red, byte green, byte blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Alpha { get; }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }

        /// <summary>
        /// A colour from its 0xAARRGGBB value.
        /// </summary>
        public static SMColor FromUInt32(uint argb)
        {
            return new SMColor((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        public static explicit operator Color(SMColor color) => Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);

        public bool Equals(SMColor other) => Alpha == other.Alpha && Red == other.Red && Green == other.Green && Blue == other.Blue;

        public override bool Equals(object obj) => obj is SMColor other && Equals(other);

        public override int GetHashCode() => (Alpha << 24) | (Red << 16) | (Green << 8) | Blue;
    }

    /// <summary>
    /// A brush as a model stores it: its colour.
    /// </summary>
    public class SMBrush
    {
        public SMBrush(SMColor color)
        {
            Color = color;
        }

        public SMColor Color { get; }

        public static SMBrush FromBrush(Brush brush)
        {
            var color = brush is SolidColorBrush solid ? solid.Color : Colors.Transparent;
            return new SMBrush(new SMColor(color.A, color.R, color.G, color.B));
        }

        public Brush ToBrush()
        {
            return new SolidColorBrush((Color)Color);
        }
    }

    /// <summary>
    /// A solid brush of one colour; converts to and from <see cref="SMBrush"/>.
    /// </summary>
    public class SMSolidColorBrush
    {
        public SMSolidColorBrush(byte alpha, byte red, byte green, byte blue)
        {
            Color = new SMColor(alpha, red, green, blue);
        }

        public SMColor Color { get; }

        public static implicit operator SMBrush(SMSolidColorBrush brush) => brush == null ? null : new SMBrush(brush.Color);

        public static implicit operator SMSolidColorBrush(SMBrush brush) => brush == null ? null : new SMSolidColorBrush(brush.Color.Alpha, brush.Color.Red, brush.Color.Green, brush.Color.Blue);
    }

    public class SMFont
    {
    }

    public struct SMRect
    {
        public SMRect(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public float Left { get; }

        public float Top { get; }

        public float Width { get; }

        public float Height { get; }
    }

    public struct SMThickness
    {
        public SMThickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }

        public double Top { get; }

        public double Right { get; }

        public double Bottom { get; }
    }
}
