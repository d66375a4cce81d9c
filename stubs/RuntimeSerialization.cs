// Stand-in for LabVIEW NXG's NationalInstruments.RuntimeSerialization; not the real SDK.
using System;
using System.ComponentModel;
using System.Globalization;

namespace NationalInstruments.RuntimeSerialization
{
    /// <summary>
    /// Converts an enum to its member name and back.
    /// </summary>
    public class EnumSerializer<T> : TypeConverter where T : struct
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                if (Enum.TryParse(text, false, out T result) && Enum.IsDefined(typeof(T), result))
                {
                    return result;
                }
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a {1}.", text, typeof(T).Name));
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is T)
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
