/*
 * Converts a user-defined palette to and from text, with each entry written in invariant culture
 * so the text reads the same under any locale.
 */
using System;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Text form of the user-defined palettes: "red,green,blue" entries separated by ';'.
    /// </summary>
    public static class Serialize
    {
        /// <summary>
        /// A null palette gives an empty string, as does an empty array; {1,2,3},{4,5,6} gives
        /// "1,2,3;4,5,6".
        /// </summary>
        public static string SerializeUserDefinedPalette(RGB[] palette)
        {
            if (palette == null)
            {
                return string.Empty;
            }
            return string.Join(";", palette.Select(entry => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", entry.Red, entry.Green, entry.Blue)));
        }

        public static RGB[] DeserializeUserDefinedPalette(string data)
        {
            // Null or empty text gives an empty array, so an empty palette round-trips.
            if (string.IsNullOrEmpty(data))
            {
                return new RGB[0];
            }
            return data.Split(';').Select(entry =>
            {
                var parts = entry.Split(',');
                // A trailing ';' produces an empty entry and fails here; byte.Parse also throws on
                // non-numbers or values above 255.
                if (parts.Length != 3)
                {
                    throw new FormatException("A palette entry needs red, green and blue: " + entry);
                }
                return new RGB
                {
                    Red = byte.Parse(parts[0], CultureInfo.InvariantCulture),
                    Green = byte.Parse(parts[1], CultureInfo.InvariantCulture),
                    Blue = byte.Parse(parts[2], CultureInfo.InvariantCulture)
                };
            }).ToArray();
        }
    }
}
