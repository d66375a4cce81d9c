/*
 * Wraps NI Vision's native image-store and image functions through P/Invoke and turns an image
 * into a WPF bitmap. ReadImage asks NI Vision for an image's type, bit depth and pixel array,
 * copies the native buffer into managed arrays and then frees it. Grey-valued types end up in
 * ImageData.Values and colour types in ImageData.Colors. CreatePalette builds a colour table for a
 * palette type, and CreateBitmap either maps each grey value through that table using the caller's
 * offset and scale or uses the packed colours directly, giving a Bgr32 bitmap. The ImageType
 * constants choose the decoding branch and index the type names.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The result of NI Vision's image-store (IDC) functions; any other value is an NI Vision error code.
    /// </summary>
    public enum IDC_FUNCTION_RESULT
    {
        IdcSuccess = 0
    }

    /// <summary>
    /// NI Vision's image store, where each display keeps its image under its GUID, and the reading of an image into a bitmap.
    /// </summary>
    public static class BitmapHelper
    {
        /// <summary>
        /// DLL names shared by the DllImport attributes below: the IDC image-store calls go to the
        /// first, the imaq calls to the second.
        /// </summary>
        private const string VisionServices = "nivissvc.dll";
        private const string Vision = "nivision.dll";

        // NI Vision's ImageType values.
        internal const int ImageU8 = 0;
        internal const int ImageI16 = 1;
        internal const int ImageSGL = 2;
        internal const int ImageComplex = 3;
        internal const int ImageRGB = 4;
        internal const int ImageHSL = 5;
        internal const int ImageRGBU64 = 6;
        internal const int ImageU16 = 7;

        /// <summary>
        /// Indexed by the ImageType constants, so the order must match their values; ReadImage
        /// rejects types outside ImageU8..ImageU16, which keeps TypeName's index in range.
        /// </summary>
        private static readonly string[] TypeNames = { "8-bit", "16-bit signed", "32-bit float", "Complex", "RGB 32-bit", "HSL 32-bit", "RGB 64-bit", "16-bit unsigned" };
        /// <summary>
        /// Binary palettes cycle through these seven colours for every level above zero.
        /// </summary>
        private static readonly Color[] BinaryColors = { Colors.Red, Colors.Lime, Colors.Blue, Colors.Yellow, Colors.Magenta, Colors.Cyan, Colors.White };
        /// <summary>
        /// Interpolate spreads each list's stops evenly over the level range 0..1, so adding a stop
        /// narrows every band.
        /// </summary>
        private static readonly Color[] GradientStops = { Color.FromRgb(160, 0, 0), Color.FromRgb(255, 64, 0), Color.FromRgb(255, 192, 64), Color.FromRgb(128, 192, 255), Colors.White };
        private static readonly Color[] RainbowStops = { Colors.Blue, Colors.Cyan, Colors.Lime, Colors.Yellow, Colors.Red };
        private static readonly Color[] TemperatureStops = { Colors.Black, Color.FromRgb(102, 51, 0), Color.FromRgb(204, 153, 102), Colors.White };

        /// <summary>
        /// Gets the image NI Vision keeps under the given name.
        /// </summary>
        [DllImport(VisionServices, CharSet = CharSet.Ansi)]
        public static extern IDC_FUNCTION_RESULT IDC_GetPrivateImageByName(string name, out IntPtr image);

        /// <summary>
        /// Disposes of the images the display's compiled diagram made under the given name.
        /// </summary>
        [DllImport(VisionServices, CharSet = CharSet.Ansi)]
        public static extern IDC_FUNCTION_RESULT IDC_DisposeDFIRImages(string name);

        /// <summary>
        /// Disposes of the image kept under the given name.
        /// </summary>
        [DllImport(VisionServices, CharSet = CharSet.Ansi)]
        public static extern IDC_FUNCTION_RESULT IDC_DisposeImageByName(string name);

        /// <summary>
        /// Copies one image into another.
        /// </summary>
        [DllImport(VisionServices)]
        public static extern IDC_FUNCTION_RESULT IDC_CopyImage2(IntPtr source, IntPtr destination);

        /// <summary>
        /// With sequential layout this struct is passed by value to imaqImageToArray, so the native
        /// side reads the fields in this order; reordering them changes the rectangle it sees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Rect
        {
            public int Top;
            public int Left;
            public int Height;
            public int Width;
        }

        [DllImport(Vision)]
        private static extern int imaqGetImageType(IntPtr image, out int type);

        [DllImport(Vision)]
        private static extern int imaqGetBitDepth(IntPtr image, out uint bitDepth);

        [DllImport(Vision)]
        private static extern IntPtr imaqImageToArray(IntPtr image, Rect rect, out int columns, out int rows);

        [DllImport(Vision)]
        private static extern int imaqDispose(IntPtr item);

        /// <summary>
        /// An image's pixels: grey levels (complex as magnitude, HSL as lightness) or 0xRRGGBB colours.
        /// </summary>
        internal sealed class ImageData
        {
            public int Type;
            public int Width;
            public int Height;
            public uint BitDepth;
            public double[] Values;
            public int[] Colors;

            public string TypeName
            {
                // For example, Type 7 with BitDepth 12 gives "16-bit unsigned (12 bits)", and
                // BitDepth 0 adds no suffix.
                get { return TypeNames[Type] + (BitDepth > 0 ? " (" + BitDepth + " bits)" : string.Empty); }
            }

            public string PixelText(int x, int y)
            {
                // Pixels are stored row by row, so with Width 4 the pixel (2, 1) is at index 6.
                int index = y * Width + x;
                if (Colors == null)
                {
                    return string.Format(CultureInfo.InvariantCulture, "({0}, {1}) {2:G6}", x, y, Values[index]);
                }
                int color = Colors[index];
                // Splits the packed 0xRRGGBB value into its red, green and blue bytes; 0x102030
                // prints as (16, 32, 48).
                return string.Format(CultureInfo.InvariantCulture, "({0}, {1}) ({2}, {3}, {4})", x, y, (color >> 16) & 255, (color >> 8) & 255, color & 255);
            }
        }

        /// <summary>
        /// Reads an image's pixels through NI Vision; null when there is no image.
        /// </summary>
        internal static ImageData ReadImage(IntPtr image)
        {
            int type, columns, rows;
            uint bitDepth;
            // A zero result from imaqGetImageType is taken as failure, and out-of-range types are
            // rejected here, so the switch below only sees values 0..7.
            if (image == IntPtr.Zero || imaqGetImageType(image, out type) == 0 || type < ImageU8 || type > ImageU16)
            {
                return null;
            }
            imaqGetBitDepth(image, out bitDepth);
            // Top and Left default to 0, and the size is as large as an int allows; the sizes that
            // are used come back in columns and rows.
            IntPtr buffer = imaqImageToArray(image, new Rect { Height = int.MaxValue, Width = int.MaxValue }, out columns, out rows);
            if (buffer == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                int count = columns * rows;
                var data = new ImageData { Type = type, Width = columns, Height = rows, BitDepth = bitDepth };
                // An empty image returns null; the finally block still frees the native buffer.
                if (count == 0)
                {
                    return null;
                }
                switch (type)
                {
                    case ImageU8:
                        var bytes = new byte[count];
                        Marshal.Copy(buffer, bytes, 0, count);
                        data.Values = bytes.Select(value => (double)value).ToArray();
                        break;
                    case ImageI16:
                    case ImageU16:
                        var words = new short[count];
                        Marshal.Copy(buffer, words, 0, count);
                        // The conditional's result type is double, so U16 data is read as
                        // unsigned: the short -1 becomes 65535, while I16 keeps -1.
                        data.Values = words.Select(value => type == ImageU16 ? (ushort)value : (double)value).ToArray();
                        break;
                    case ImageSGL:
                    case ImageComplex:
                        int parts = type == ImageComplex ? 2 : 1;
                        var floats = new float[count * parts];
                        Marshal.Copy(buffer, floats, 0, floats.Length);
                        // Complex pixels are stored as interleaved (real, imaginary) floats, and
                        // each value becomes the magnitude; (3, 4) gives 5.
                        data.Values = Enumerable.Range(0, count).Select(i => parts == 1 ? floats[i] : Math.Sqrt(floats[2 * i] * floats[2 * i] + floats[2 * i + 1] * floats[2 * i + 1])).ToArray();
                        break;
                    case ImageRGB:
                    case ImageHSL:
                        var colors = new int[count];
                        Marshal.Copy(buffer, colors, 0, count);
                        if (type == ImageHSL)
                        {
                            // Only the low byte is kept, so 0x00AABBCC gives 204.
                            data.Values = colors.Select(value => (double)(value & 255)).ToArray();
                        }
                        else
                        {
                            // The top byte is masked off, so 0xFF102030 is stored as 0x102030,
                            // which matches the Bgr32 layout CreateBitmap writes.
                            data.Colors = colors.Select(value => value & 0xFFFFFF).ToArray();
                        }
                        break;
                    // The only type left here is ImageRGBU64: four shorts per pixel, of which the
                    // high byte of each of the first three is kept and the fourth is ignored.
                    default:
                        var channels = new short[count * 4];
                        Marshal.Copy(buffer, channels, 0, channels.Length);
                        // Index 2 goes to the red byte, 1 to green and 0 to blue; the masks drop
                        // sign extension, so (0x1234, 0x5678, 0x9ABC) packs to 0x9A5612.
                        data.Colors = Enumerable.Range(0, count).Select(i => ((channels[4 * i + 2] & 0xFF00) << 8) | (channels[4 * i + 1] & 0xFF00) | ((channels[4 * i] >> 8) & 255)).ToArray();
                        break;
                }
                return data;
            }
            finally
            {
                // Runs on every path after a buffer was obtained, including the empty case and
                // copy exceptions.
                imaqDispose(buffer);
            }
        }

        /// <summary>
        /// The palette's colours for <paramref name="count"/> grey levels (256, or 65536 for a 16-bit palette).
        /// </summary>
        internal static Color[] CreatePalette(PaletteType type, int count, RGB[] user)
        {
            var colors = new Color[count];
            for (int i = 0; i < count; i++)
            {
                // The level runs from 0 to 1 across the table; with 256 entries, i = 255 gives
                // exactly 1.0.
                double level = i / (count - 1.0);
                switch (type)
                {
                    case PaletteType.Binary:
                    case PaletteType.Binary16Bit:
                        // Entry 0 is black, 1 is red, 7 is white and 8 is red again.
                        colors[i] = i == 0 ? Colors.Black : BinaryColors[(i - 1) % BinaryColors.Length];
                        break;
                    case PaletteType.Spectral:
                    case PaletteType.Gradient16Bit:
                        colors[i] = Interpolate(GradientStops, level);
                        break;
                    case PaletteType.Rainbow:
                    case PaletteType.Rainbow16Bit:
                        colors[i] = Interpolate(RainbowStops, level);
                        break;
                    case PaletteType.Temperature:
                    case PaletteType.Temperature16Bit:
                        colors[i] = Interpolate(TemperatureStops, level);
                        break;
                    case PaletteType.User:
                    case PaletteType.User16Bit:
                        // A null user palette, or entries past its end, give black.
                        colors[i] = user != null && i < user.Length ? Color.FromRgb(user[i].Red, user[i].Green, user[i].Blue) : Colors.Black;
                        break;
                    default:
                        // The level is scaled back to 0..255 and rounded, so with 256 entries each
                        // grey equals its index.
                        byte grey = (byte)Math.Round(level * 255);
                        colors[i] = Color.FromRgb(grey, grey, grey);
                        break;
                }
            }
            return colors;
        }

        /// <summary>
        /// Draws the image: each grey level v takes palette entry (v - low) * scale, clamped to the palette; colours are drawn as they are.
        /// </summary>
        internal static BitmapSource CreateBitmap(ImageData data, Color[] palette, double low, double scale)
        {
            int[] pixels = data.Colors;
            if (pixels == null)
            {
                // Each palette entry is packed as 0xRRGGBB, the int form of a Bgr32 pixel.
                int[] entries = palette.Select(color => (color.R << 16) | (color.G << 8) | color.B).ToArray();
                int last = entries.Length - 1;
                pixels = data.Values.Select(value =>
                {
                    // With low 100 and scale 0.5, the value 300 picks entry 100; values below low,
                    // and a NaN index, pick entry 0, and indexes past the end pick the last entry.
                    double index = (value - low) * scale;
                    return entries[index > 0 ? (index < last ? (int)index : last) : 0];
                }).ToArray();
            }
            // Uses 96 dpi with a stride of 4 bytes per pixel, because every pixel here is one int.
            return BitmapSource.Create(data.Width, data.Height, 96, 96, PixelFormats.Bgr32, null, pixels, data.Width * 4);
        }

        private static Color Interpolate(Color[] stops, double level)
        {
            // With five stops, level 0.6 gives position 2.4, so the result is 40% of the way from
            // stop 2 to stop 3; level 1.0 is clamped to index 3 with fraction 1, which gives the
            // last stop.
            double position = level * (stops.Length - 1);
            int index = Math.Min((int)position, stops.Length - 2);
            double fraction = position - index;
            Color from = stops[index], to = stops[index + 1];
            return Color.FromRgb(
                (byte)(from.R + (to.R - from.R) * fraction),
                (byte)(from.G + (to.G - from.G) * fraction),
                (byte)(from.B + (to.B - from.B) * fraction));
        }
    }
}
