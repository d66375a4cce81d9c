/*
 * Registers enum serializers for display-related enum types. Each class only binds one enum to
 * EnumSerializer through ExportTypeConverter, keyed by the type name.
 */
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.RuntimeSerialization;
using NationalInstruments.Controls;

namespace NationalInstruments.VisionCommon
{
    [ExportTypeConverter(typeof(BackgroundFillStyle), nameof(BackgroundFillStyle))]
    public class BackgroundFillStyleTypeConverter : EnumSerializer<BackgroundFillStyle> { }

    [ExportTypeConverter(typeof(BackgroundHatchStyle), nameof(BackgroundHatchStyle))]
    public class BackgroundHatchStyleTypeConverter : EnumSerializer<BackgroundHatchStyle> { }

    [ExportTypeConverter(typeof(PaletteType), nameof(PaletteType))]
    public class PaletteTypeTypeConverter : EnumSerializer<PaletteType> { }

    /// <summary>
    /// nameof makes the key follow the enum's identifier, so renaming the enum also changes the
    /// registered key; the ToolbarTool entry below uses a literal string instead.
    /// </summary>
    [ExportTypeConverter(typeof(DisplayMappingConversionMethodChoice), nameof(DisplayMappingConversionMethodChoice))]
    public class DisplayMappingConversionMethodChoiceTypeConverter : EnumSerializer<DisplayMappingConversionMethodChoice> { }

    //-------------------------------ToolbarToolTypeConverter--------------------------------------
    [ExportTypeConverter(typeof(ToolbarTool), "ToolbarTool")]
    public class ToolbarToolTypeConverter : EnumSerializer<ToolbarTool> { }
}
