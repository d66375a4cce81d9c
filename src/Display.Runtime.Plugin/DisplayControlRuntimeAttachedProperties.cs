/*
 * Registers six string-typed attached properties on one owner class and gives each a static Set
 * accessor, which is what XAML uses to assign an attached property by name. The values are only
 * stored: no change callback is registered, so setting one triggers nothing, and code reads a
 * value back with GetValue on the matching field. An element with no value set reads null.
 */
using System.Windows;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The data types of the display's run-time properties, as the run time's type strings the generated XAML sets
    /// on the display: the ROI descriptor, ROI colour, ROI grid, user palette, 16-bit display mapping and image reference.
    /// </summary>
    public static class DisplayControlRuntimeAttachedProperties
    {
        /// <summary>
        /// Static fields initialise in textual order. Each name must be unique, since registering a
        /// second property with the same name on the same owner throws ArgumentException.
        /// </summary>
        public static readonly DependencyProperty ROIDataTypeDescriptorProperty = Register("ROIDataTypeDescriptor");
        public static readonly DependencyProperty ROIColorTypeDescriptorProperty = Register("ROIColorTypeDescriptor");
        public static readonly DependencyProperty ROIGridTypeDescriptorProperty = Register("ROIGridTypeDescriptor");
        public static readonly DependencyProperty UserDefinedPaletteTypeDescriptorProperty = Register("UserDefinedPaletteTypeDescriptor");
        public static readonly DependencyProperty DisplayMapping16BitTypeDescriptorProperty = Register("DisplayMapping16BitTypeDescriptor");
        public static readonly DependencyProperty UDRTypeDescriptorProperty = Register("UDRTypeDescriptor");

        public static void SetROIDataTypeDescriptor(DependencyObject element, string value) => element.SetValue(ROIDataTypeDescriptorProperty, value);
        public static void SetROIColorTypeDescriptor(DependencyObject element, string value) => element.SetValue(ROIColorTypeDescriptorProperty, value);
        public static void SetROIGridTypeDescriptor(DependencyObject element, string value) => element.SetValue(ROIGridTypeDescriptorProperty, value);
        public static void SetUserDefinedPaletteTypeDescriptor(DependencyObject element, string value) => element.SetValue(UserDefinedPaletteTypeDescriptorProperty, value);
        public static void SetDisplayMapping16BitTypeDescriptor(DependencyObject element, string value) => element.SetValue(DisplayMapping16BitTypeDescriptorProperty, value);
        public static void SetUDRTypeDescriptor(DependencyObject element, string value) => element.SetValue(UDRTypeDescriptorProperty, value);

        private static DependencyProperty Register(string name)
        {
            // Because the property type is typeof(string), SetValue with a non-string value throws
            // ArgumentException.
            return DependencyProperty.RegisterAttached(name, typeof(string), typeof(DisplayControlRuntimeAttachedProperties), new PropertyMetadata(null));
        }
    }
}
