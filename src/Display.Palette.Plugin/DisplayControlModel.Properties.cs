/*
 * Registers the control's property symbols with their default values. The static constructor
 * builds the cluster data types used for property nodes and runtime descriptors. Typed properties
 * wrap each symbol: getters return the stored immediate value or the symbol's default, and setters
 * store or replace that value. Only RefnumType's setter does more: it compares old and new values
 * and raises TypeChanged. The name constants also serve as case labels for property typing, XAML
 * attribute mapping and the resolver, so changing one changes what those lookups match.
 */
using System.Linq;
using NationalInstruments.Compiler;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using System.Windows.Media;
using NationalInstruments.DataValues;
using NationalInstruments.ExecutionFramework;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// SourceModel which describes an ImageDisplay
    /// </summary>
    /// <version>D9.0</version>
    public partial class DisplayControlModel
    {
        #region Property related constants
        /// <version>D9.0</version>
        public const int DefaultWidth = 470;
        /// <version>D9.0</version>
        public const int DefaultHeight = 496;

        // it's important to keep the name here the same as the one used for CLOneListener in order
        // to ensure batch compatibility between 1.0 DOS and 2009 and backward compatibility between 2009 and 1.0.
        /// <version>D9.0</version>
        public const string ImageNamePropertyName = "ImageName";
        /// <version>D9.0</version>
        public const string ImageUpdateCounterPropertyName = "UpdateImageUsingCounter";
        /// <version>D9.0</version>
        public const string DisplayControlGUIDPropertyName = "IDCGUID";

        /// <version>D8.3</version>
        public const string BackgroundFillStyleName = "BackgroundFillStyle";
        /// <version>D8.3</version>
        public const string BackgroundHatchStyleName = "BackgroundHatchStyle";
        /// <version>D8.3</version>
        public const string BackgroundSolidFillColorName = "BackgroundSolidFillColor";
        /// <version>D9.0</version>
        public const string BackgroundHatchForegroundColorName = "BackgroundHatchForegroundColor";
        /// <version>D9.0</version>
        public const string BackgroundHatchBackgroundColorName = "BackgroundHatchBackgroundColor";

        // Glyphs Related
        /// <version>D8.3</version>
        public const string ROIColorName = "ROIColor";
        /// <version>D8.3</version>
        public const string ROIGridSizeXName = "ROIGridSizeX";
        /// <version>D8.3</version>
        public const string ROIGridSizeYName = "ROIGridSizeY";

        // Color Related
        /// <version>D8.3</version>
        public const string PaletteName = "Palette";
        /// <version>D8.3</version>
        public const string MaxContourCountName = "MaxContourCount";

        // Scroll Bar Visiblity
        /// <version>D8.3</version>
        public const string HorizontalScrollbarVisiblityName = "HorizontalScrollbarVisibility";
        /// <version>D8.3</version>
        public const string VerticalScrollbarVisibilityName = "VerticalScrollbarVisibility";

        /// <version>D8.3</version>
        public const string DisplayMappingConversionMethodName = "DisplayMappingConversionMethod";
        /// <version>D8.3</version>
        public const string DisplayMappingApplyWhenBitDepthZeroName = "DisplayMappingApplyWhenBitDepthZero";
        /// <version>D8.3</version>
        public const string DisplayMappingDownshiftMSBName = "DisplayMappingDownshiftMSB";
        /// <version>D8.3</version>
        public const string DisplayMappingDownshiftLSBName = "DisplayMappingDownshiftLSB";
        /// <version>D8.3</version>
        public const string DisplayMappingGivenRangeMapToZeroName = "DisplayMappingGivenRangeMapToZero";
        /// <version>D8.3</version>
        public const string DisplayMappingGivenRangeMapTo255Name = "DisplayMappingGivenRangeMapTo255";
        /// <version>D8.3</version>
        public const string DisplayMappingGivenPercentageMapToZeroName = "DisplayMappingGivenPercentageMapToZero";
        /// <version>D8.3</version>
        public const string DisplayMappingGivenPercentageMapTo255Name = "DisplayMappingGivenPercentageMapTo255";

        /// <version>D8.3</version>
        public const string ROIDescriptorName = "ROIDescriptorData";
        /// <version>D8.3</version>
        public const string UserDefinedPalette8BitName = "UserDefinedPalette8BitData";
        /// <version>D8.3</version>
        public const string UserDefinedPalette16BitName = "UserDefinedPalette16BitData";
        /// <version>D8.3</version>
        public const string RefnumTypeName = "UDRValueResolver";
        /// <version>D9.0</version>
        public const string ZoomToFitModeActiveName = "ZoomToFitModeActive";
        /// <version>D9.0</version>
        public const string ZoomLevelName = "ZoomLevel";
        /// <version>D9.0</version>
        public const string HorizontalScrollBarOffsetName = "HorizontalScrollBarOffset";
        /// <version>D9.0</version>
        public const string VerticalScrollBarOffsetName = "VerticalScrollBarOffset";

        /// <version>D8.3</version>
        public static readonly PropertySymbol ImageNameSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(ImageNamePropertyName, string.Empty);
        /// <version>D9.0</version>
        public static readonly PropertySymbol IDCUpdateCounterSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(ImageUpdateCounterPropertyName, 0U);
        /// <version>D9.0</version>
        public static readonly PropertySymbol DisplayControlGUIDSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayControlGUIDPropertyName, string.Empty);

        /// <version>D8.3</version>
        public static readonly PropertySymbol BackgroundFillStyleSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(BackgroundFillStyleName, NationalInstruments.VisionCommon.BackgroundFillStyle.Solid);
        /// <version>D8.3</version>
        public static readonly PropertySymbol BackgroundHatchStyleSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(BackgroundHatchStyleName, BackgroundHatchStyle.Horizontal);
        /// <version>D8.3</version>
        public static readonly PropertySymbol BackgroundSolidFillColorSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(BackgroundSolidFillColorName, SMColor.FromUInt32(0xFFCCBBAA));
        /// <version>D9.0</version>
        public static readonly PropertySymbol BackgroundHatchForegroundColorSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(BackgroundHatchForegroundColorName, SMColor.FromUInt32(0xFFCCBBAA));
        /// <version>D9.0</version>
        public static readonly PropertySymbol BackgroundHatchBackgroundColorSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(BackgroundHatchBackgroundColorName, SMColor.FromUInt32(uint.MaxValue));

        /// <version>D8.3</version>
        public static readonly PropertySymbol ROIColorSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(ROIColorName, SMBrush.FromBrush(Brushes.Lime));
        /// <version>D8.3</version>
        public static readonly PropertySymbol ROIGridSizeXSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(ROIGridSizeXName, 1U);
        /// <version>D8.3</version>
        public static readonly PropertySymbol ROIGridSizeYSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(ROIGridSizeYName, 1U);
        /// <version>D8.3</version>
        public static readonly PropertySymbol PaletteSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(PaletteName, PaletteType.Grayscale);
        /// <version>D8.3</version>
        public static readonly PropertySymbol MaxContourCountSymbol = UIModel.ExposeNonPersistedPropertySymbol<DisplayControlModel>(MaxContourCountName, uint.MaxValue);

        /// <version>D8.3</version>
        public static readonly PropertySymbol HorizontalScrollbarVisibilitySymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(HorizontalScrollbarVisiblityName, true);
        /// <version>D8.3</version>
        public static readonly PropertySymbol VerticalScrollbarVisibilitySymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(VerticalScrollbarVisibilityName, true);

        /// <version>D8.3</version>
        public static readonly PropertySymbol DisplayMappingConversionMethodSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayMappingConversionMethodName, DisplayMappingConversionMethodChoice.Dynamic);
        /// <version>D8.3</version>
        public static readonly PropertySymbol DisplayMappingApplyWhenBitDepthZeroSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayMappingApplyWhenBitDepthZeroName, true);
        /// <version>D8.3</version>
        public static readonly PropertySymbol DisplayMappingDownshiftMSBSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayMappingDownshiftMSBName, 7);
        /// <version>D8.3</version>
        public static readonly PropertySymbol DisplayMappingDownshiftLSBSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayMappingDownshiftLSBName, 0);
        /// <version>D8.3</version>
        public static readonly PropertySymbol DisplayMappingGivenRangeMapToZeroSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayMappingGivenRangeMapToZeroName, (int)short.MinValue);
        /// <version>D8.3</version>
        public static readonly PropertySymbol DisplayMappingGivenRangeMapTo255Symbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayMappingGivenRangeMapTo255Name, (int)short.MaxValue);
        /// <version>D8.3</version>
        public static readonly PropertySymbol DisplayMappingGivenPercentageMapToZeroSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayMappingGivenPercentageMapToZeroName, 0);
        /// <version>D8.3</version>
        public static readonly PropertySymbol DisplayMappingGivenPercentageMapTo255Symbol = UIModel.ExposePropertySymbol<DisplayControlModel>(DisplayMappingGivenPercentageMapTo255Name, 100);

        /// <version>D8.3</version>
        public static readonly PropertySymbol ROIDescriptorSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(ROIDescriptorName, new Legacy.ROIDescriptor(), new ROIDescriptorSerializer());
        /// <version>D8.3</version>
        public static readonly PropertySymbol UserDefinedPalette8BitSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(UserDefinedPalette8BitName, new RGB[1], new UserDefinedPaletteSerializer());
        /// <version>D8.3</version>
        public static readonly PropertySymbol UserDefinedPalette16BitSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(UserDefinedPalette16BitName, new RGB[1], new UserDefinedPaletteSerializer());
        /// <version>D8.3</version>
        public static readonly PropertySymbol RefnumTypeSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(RefnumTypeName, NITypes.Void).WithService(new DisplayControlModelTypeProvider(), typeof(DisplayControlModel));
        /// <version>D9.0</version>
        public static readonly PropertySymbol ZoomToFitModeActiveSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(ZoomToFitModeActiveName, false);
        /// <version>D9.0</version>
        public static readonly PropertySymbol ZoomLevelSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(ZoomLevelName, 1.0);
        /// <version>D9.0</version>
        public static readonly PropertySymbol HorizontalScrollBarOffsetSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(HorizontalScrollBarOffsetName, 0.0);
        /// <version>D9.0</version>
        public static readonly PropertySymbol VerticalScrollBarOffsetSymbol = UIModel.ExposePropertySymbol<DisplayControlModel>(VerticalScrollBarOffsetName, 0.0);

        #endregion

        #region NIDataTypes
        /// <version>D8.3</version>
        public static NIType roiDataType,
           userDefinedPaletteType,
           eventsDataType,
           roiColorType,
           roiGridSizeType,
           idcPositionType,
           idcSizeType,
           displayMapping16BitType;

        #endregion

        /// <summary>
        /// Builds the NIType fields once, before the class is first used. The C# static field
        /// initializers above, which register every PropertySymbol, have already run by the time
        /// this body starts. PropertyNodeDataTypeResolver returns these fields by string id. XAML
        /// generation serializes five of them as runtime type descriptors. A field used before
        /// assignment would be the NIType default rather than a built cluster.
        /// </summary>
        static DisplayControlModel()
        {
            // Every cluster below comes from this one factory.
            NITypeFactory factory = NITypes.Factory;

            // Describes one contour: an ID, a Type code and a flat Int32 coordinate array. It only
            // appears as the element type of the ROI cluster's Contours field.
            NIClusterBuilder contourBuilder = factory.DefineCluster();
            // ID is a UInt32-based enumeration with the two names External and Internal, in that
            // order.
            contourBuilder.DefineField(NITypes.UInt32.MakeEnumeration(new[] { "External", "Internal" }), "ID");
            contourBuilder.DefineField(NITypes.UInt32, "Type");
            contourBuilder.DefineField(NITypes.Int32Array1D, "Coordinates");
            // This type is local and is not stored in any field; only the ROI cluster keeps it, as
            // an array element.
            NIType contourType = contourBuilder.CreateType();

            // The ROI cluster pairs a flat Int32 array named Global Rectangle with the array of
            // contour clusters.
            NIClusterBuilder roiBuilder = factory.DefineCluster();
            roiBuilder.DefineField(NITypes.Int32Array1D, "Global Rectangle");
            // MakeArray(1) gives a one-dimensional array of the contour cluster built above.
            roiBuilder.DefineField(contourType.MakeArray(1), "Contours");
            // Wraps the cluster as a typedef named ROI Descriptor.gtype and adds the
            // NI.Vision.Core.Controls namespace. The result is what the ROIDataResolver id returns
            // and what the ROIDataTypeDescriptor attribute serializes. Renaming either part
            // changes that type for both consumers.
            roiDataType = roiBuilder.CreateType()
                .MakeTypedef("ROI Descriptor.gtype", false)
                .AddNamespaceName(new QualifiedName(new[] { "NI", "Vision", "Core", "Controls" }));

            // A palette entry holds three UInt8 channels, Red, Green and Blue, with no alpha.
            NIClusterBuilder paletteEntryBuilder = factory.DefineCluster();
            paletteEntryBuilder.DefineField(NITypes.UInt8, "Red");
            paletteEntryBuilder.DefineField(NITypes.UInt8, "Green");
            paletteEntryBuilder.DefineField(NITypes.UInt8, "Blue");
            // The palette type is an array of these entries. The resolver returns it for
            // UserPaletteResolver, and XAML generation emits it as
            // UserDefinedPaletteTypeDescriptor.
            userDefinedPaletteType = paletteEntryBuilder.CreateType().MakeArray();

            // The ROI color cluster has the same three channels as a palette entry plus a fourth
            // Alpha byte. Because of the extra field, the two types are not interchangeable.
            NIClusterBuilder roiColorBuilder = factory.DefineCluster();
            roiColorBuilder.DefineField(NITypes.UInt8, "Red");
            roiColorBuilder.DefineField(NITypes.UInt8, "Green");
            roiColorBuilder.DefineField(NITypes.UInt8, "Blue");
            roiColorBuilder.DefineField(NITypes.UInt8, "Alpha");
            // Returned for ROIColorResolver and serialized as ROIColorTypeDescriptor.
            roiColorType = roiColorBuilder.CreateType();

            // Describes an event payload: selected event and tool as UInt32, plus two Int32 arrays
            // for coordinates and other values. Neither the resolver nor XAML generation refers to
            // this field.
            NIClusterBuilder eventsBuilder = factory.DefineCluster();
            eventsBuilder.DefineField(NITypes.UInt32, "Selected Event");
            eventsBuilder.DefineField(NITypes.UInt32, "Selected Tool");
            eventsBuilder.DefineField(NITypes.Int32Array1D, "Coordinates");
            eventsBuilder.DefineField(NITypes.Int32Array1D, "Others");
            eventsDataType = eventsBuilder.CreateType();

            // X and Y as UInt32, the same shape as the ROIGridSizeX and ROIGridSizeY properties,
            // whose defaults are 1 each.
            NIClusterBuilder gridSizeBuilder = factory.DefineCluster();
            gridSizeBuilder.DefineField(NITypes.UInt32, "X");
            gridSizeBuilder.DefineField(NITypes.UInt32, "Y");
            roiGridSizeType = gridSizeBuilder.CreateType();

            // Left and Top as UInt32; the resolver returns it for DisplayControlPositionResolver.
            NIClusterBuilder positionBuilder = factory.DefineCluster();
            positionBuilder.DefineField(NITypes.UInt32, "Left");
            positionBuilder.DefineField(NITypes.UInt32, "Top");
            idcPositionType = positionBuilder.CreateType();

            // Width and Height as UInt32; the resolver returns it for DisplayControlSizeResolver.
            NIClusterBuilder sizeBuilder = factory.DefineCluster();
            sizeBuilder.DefineField(NITypes.UInt32, "Width");
            sizeBuilder.DefineField(NITypes.UInt32, "Height");
            idcSizeType = sizeBuilder.CreateType();

            // Four Int32 fields in a fixed order: conversion method, minimum, maximum and number
            // of shifts. These fields are separate from the DisplayMapping property symbols and
            // are not filled from them here.
            NIClusterBuilder displayMappingBuilder = factory.DefineCluster();
            displayMappingBuilder.DefineField(NITypes.Int32, "Conversion Method");
            displayMappingBuilder.DefineField(NITypes.Int32, "Minimum Value");
            displayMappingBuilder.DefineField(NITypes.Int32, "Maximum Value");
            displayMappingBuilder.DefineField(NITypes.Int32, "Number of Shifts");
            displayMapping16BitType = displayMappingBuilder.CreateType();

            // Registers SerializablePropertySymbolMetadata(false) for the inherited
            // IncludeInCapture symbol, scoped to this type only. ICaptureSettings.IncludeInCapture
            // in the other part reads and writes that same inherited value.
            VisualModel.IncludeInCaptureSymbol.OverrideMetadata(new SerializablePropertySymbolMetadata(false), typeof(DisplayControlModel));
        }

        /// <summary>
        /// Window background display style when no image is displayed in this control.
        /// </summary>
        /// <version>D9.0</version>
        public BackgroundFillStyle BackgroundFillStyle
        {
            // Falls back to the symbol's default, BackgroundFillStyle.Solid, until a value is set.
            get { return ImmediateValueOrDefault<BackgroundFillStyle>(BackgroundFillStyleSymbol); }
            set { SetOrReplaceImmediateValue(BackgroundFillStyleSymbol, value); }
        }

        /// <summary>
        /// BackgroundHatchStyle (valid when BackgroundFillStyle is Hatch) 
        /// </summary>
        /// <version>D9.0</version>
        public BackgroundHatchStyle BackgroundHatchStyle
        {
            // The registered default is Horizontal. The value is kept whatever the fill style is.
            get { return ImmediateValueOrDefault<BackgroundHatchStyle>(BackgroundHatchStyleSymbol); }
            set { SetOrReplaceImmediateValue(BackgroundHatchStyleSymbol, value); }
        }

        /// <summary>
        /// BackgroundSolidFillColor (valid when BackgroundFillStyle is Solid)
        /// </summary>
        /// <version>D9.0</version>
        public SMColor BackgroundSolidFillColor
        {
            // The solid and hatch foreground colors share the same registered default value. The
            // hatch background color defaults to SMColor.FromUInt32(uint.MaxValue).
            get { return ImmediateValueOrDefault<SMColor>(BackgroundSolidFillColorSymbol); }
            set { SetOrReplaceImmediateValue(BackgroundSolidFillColorSymbol, value); }
        }

        /// <summary>
        /// Hatch foreground color (valid when BackgroundFillStyle is Hatch)
        /// </summary>
        /// <version>D9.0</version>
        public SMColor BackgroundHatchForegroundColor
        {
            get { return ImmediateValueOrDefault<SMColor>(BackgroundHatchForegroundColorSymbol); }
            set { SetOrReplaceImmediateValue(BackgroundHatchForegroundColorSymbol, value); }
        }

        /// <summary>
        /// Hatch background color (valid when BackgroundFillStyle is Hatch)
        /// </summary>
        /// <version>D9.0</version>
        public SMColor BackgroundHatchBackgroundColor
        {
            get { return ImmediateValueOrDefault<SMColor>(BackgroundHatchBackgroundColorSymbol); }
            set { SetOrReplaceImmediateValue(BackgroundHatchBackgroundColorSymbol, value); }
        }

        /// <summary>
        /// ROI brush
        /// </summary>
        /// <version>D9.0</version>
        public SMBrush ROIColor
        {
            // Defaults to a brush made from Brushes.Lime. In XAML it is written under the
            // attribute name ROINormalBrush instead of ROIColor.
            get { return ImmediateValueOrDefault<SMBrush>(ROIColorSymbol); }
            set { SetOrReplaceImmediateValue(ROIColorSymbol, value); }
        }

        /// <summary>
        /// Used to show or hide horizontal scrollbar
        /// </summary>
        /// <version>D9.0</version>
        public bool HorizontalScrollbarVisibility
        {
            // Defaults to true. XAML generation turns this bool into ScrollBarVisibility.Visible
            // for true or Hidden for false, so the Auto and Disabled states are never produced.
            get { return ImmediateValueOrDefault<bool>(HorizontalScrollbarVisibilitySymbol); }
            set
            {
                SetOrReplaceImmediateValue(HorizontalScrollbarVisibilitySymbol, value);
            }
        }

        /// <summary>
        /// Used to show or hide vertical scrollbar
        /// </summary>
        /// <version>D9.0</version>
        public bool VerticalScrollbarVisibility
        {
            // Same default and XAML mapping as the horizontal scrollbar, written to the
            // VerticalScrollBarVisibility attribute.
            get { return ImmediateValueOrDefault<bool>(VerticalScrollbarVisibilitySymbol); }
            set
            {
                SetOrReplaceImmediateValue(VerticalScrollbarVisibilitySymbol, value);
            }
        }
        
        /// <summary>
        /// How to convert from a grayscale image to a color image when drawing the image
        /// </summary>
        /// <version>D9.0</version>
        public PaletteType Palette
        {
            // Defaults to PaletteType.Grayscale.
            get { return ImmediateValueOrDefault<PaletteType>(PaletteSymbol); }
            set { SetOrReplaceImmediateValue(PaletteSymbol, value); }
        }

        /// <summary>
        /// Snapping size for vertices of cursors in X(deprecated)
        /// </summary>
        /// <version>D9.0</version>
        public uint ROIGridSizeX
        {
            // Defaults to 1. The setter accepts any uint, including 0; no range is checked here.
            get { return ImmediateValueOrDefault<uint>(ROIGridSizeXSymbol); }
            set { SetOrReplaceImmediateValue(ROIGridSizeXSymbol, value); }
        }

        /// <summary>
        /// Snapping size for vertices of cursors in Y(deprecated)
        /// </summary>
        /// <version>D9.0</version>
        public uint ROIGridSizeY
        {
            get { return ImmediateValueOrDefault<uint>(ROIGridSizeYSymbol); }
            set { SetOrReplaceImmediateValue(ROIGridSizeYSymbol, value); }
        }

        /// <version>D9.0</version>
        public DisplayMappingConversionMethodChoice DisplayMappingConversionMethod
        {
            // Defaults to DisplayMappingConversionMethodChoice.Dynamic.
            get { return ImmediateValueOrDefault<DisplayMappingConversionMethodChoice>(DisplayMappingConversionMethodSymbol); }
            set { SetOrReplaceImmediateValue(DisplayMappingConversionMethodSymbol, value); }
        }

        /// <version>D9.0</version>
        public bool DisplayMappingApplyWhenBitDepthZero
        {
            get { return ImmediateValueOrDefault<bool>(DisplayMappingApplyWhenBitDepthZeroSymbol); }
            set { SetOrReplaceImmediateValue(DisplayMappingApplyWhenBitDepthZeroSymbol, value); }
        }

        /// <version>D9.0</version>
        public int DisplayMappingGivenRangeMapToZero
        {
            // Defaults to (int)short.MinValue, which is -32768. Together with the next property,
            // the default range covers the full signed 16-bit span, -32768 to 32767. Neither
            // setter checks that the minimum stays below the maximum.
            get { return ImmediateValueOrDefault<int>(DisplayMappingGivenRangeMapToZeroSymbol); }
            set { SetOrReplaceImmediateValue(DisplayMappingGivenRangeMapToZeroSymbol, value); }
        }

        /// <version>D9.0</version>
        public int DisplayMappingGivenRangeMapTo255
        {
            // Defaults to (int)short.MaxValue, which is 32767.
            get { return ImmediateValueOrDefault<int>(DisplayMappingGivenRangeMapTo255Symbol); }
            set { SetOrReplaceImmediateValue(DisplayMappingGivenRangeMapTo255Symbol, value); }
        }

        /// <version>D9.0</version>
        public int DisplayMappingGivenPercentageMapToZero
        {
            // Defaults to 0. With the next property's default of 100, the percentage pair starts
            // as 0 to 100. Neither setter clamps to that range.
            get { return ImmediateValueOrDefault<int>(DisplayMappingGivenPercentageMapToZeroSymbol); }
            set { SetOrReplaceImmediateValue(DisplayMappingGivenPercentageMapToZeroSymbol, value); }
        }

        /// <version>D9.0</version>
        public int DisplayMappingGivenPercentageMapTo255
        {
            // Defaults to 100.
            get { return ImmediateValueOrDefault<int>(DisplayMappingGivenPercentageMapTo255Symbol); }
            set { SetOrReplaceImmediateValue(DisplayMappingGivenPercentageMapTo255Symbol, value); }
        }

        /// <version>D9.0</version>
        public int DisplayMappingDownshiftMSB
        {
            // Defaults to 7, while the LSB property defaults to 0, giving a default bit span of 7
            // down to 0. Values are stored as given.
            get { return ImmediateValueOrDefault<int>(DisplayMappingDownshiftMSBSymbol); }
            set { SetOrReplaceImmediateValue(DisplayMappingDownshiftMSBSymbol, value); }
        }

        /// <version>D9.0</version>
        public int DisplayMappingDownshiftLSB
        {
            // Defaults to 0.
            get { return ImmediateValueOrDefault<int>(DisplayMappingDownshiftLSBSymbol); }
            set { SetOrReplaceImmediateValue(DisplayMappingDownshiftLSBSymbol, value); }
        }

        /// <version>D9.0</version>
        public uint UpdateImageUsingCounter
        {
            // The symbol is registered as 0U, so an unset model reads 0. XAML emits this under its
            // own property name, UpdateImageUsingCounter.
            get { return ImmediateValueOrDefault<uint>(IDCUpdateCounterSymbol); }
            set { SetOrReplaceImmediateValue(IDCUpdateCounterSymbol, value); }
        }

        /// <version>D9.0</version>
        public string IDCGUID
        {
            // The registered default is the empty string. The instance constructor always
            // overwrites it with a fresh GUID. PropertiesForGenerate drops it on save and
            // clipboard copy, so a loaded or pasted model keeps the GUID it was constructed with.
            get { return ImmediateValueOrDefault<string>(DisplayControlGUIDSymbol); }
            set { SetOrReplaceImmediateValue(DisplayControlGUIDSymbol, value); }
        }

        /// <version>D9.0</version>
        public Legacy.ROIDescriptor ROIDescriptorData
        {
            // Defaults to a new Legacy.ROIDescriptor and is persisted through
            // ROIDescriptorSerializer. In XAML it is written as a serialized string on
            // ROIDataUpdater.
            get { return ImmediateValueOrDefault<Legacy.ROIDescriptor>(ROIDescriptorSymbol); }
            set { SetOrReplaceImmediateValue(ROIDescriptorSymbol, value); }
        }

        /// <version>D9.0</version>
        public RGB[] UserDefinedPalette8BitData
        {
            // Defaults to a one-element RGB array and is persisted through
            // UserDefinedPaletteSerializer. XAML writes it to UserDefinedPalette8bitUpdater.
            get { return ImmediateValueOrDefault<RGB[]>(UserDefinedPalette8BitSymbol); }
            set { SetOrReplaceImmediateValue(UserDefinedPalette8BitSymbol, value); }
        }

        /// <version>D9.0</version>
        public RGB[] UserDefinedPalette16BitData
        {
            // Same default and serializer as the 8-bit palette. XAML writes it to
            // UserDefinedPalette16bitUpdater.
            get { return ImmediateValueOrDefault<RGB[]>(UserDefinedPalette16BitSymbol); }
            set { SetOrReplaceImmediateValue(UserDefinedPalette16BitSymbol, value); }
        }

        /// <version>D9.0</version>
        public TagRefnum ImageName
        {
            // The symbol is registered with string.Empty. GetPropertyType and DefaultValue in the
            // other part report TagRefnum and default(TagRefnum) for this name instead, so this
            // getter's TagRefnum type agrees with them.
            get { return ImmediateValueOrDefault<TagRefnum>(ImageNameSymbol); }
            set { SetOrReplaceImmediateValue(ImageNameSymbol, value); }
        }

        /// <version>D9.0</version>
        public bool ZoomToFitModeActive
        {
            // Defaults to false.
            get { return ImmediateValueOrDefault<bool>(ZoomToFitModeActiveSymbol); }
            set { SetOrReplaceImmediateValue(ZoomToFitModeActiveSymbol, value); }
        }

        /// <version>D9.0</version>
        public double ZoomLevel
        {
            // Defaults to 1.0. No bound is applied, so 0 or negative values are stored as given.
            get { return ImmediateValueOrDefault<double>(ZoomLevelSymbol); }
            set { SetOrReplaceImmediateValue(ZoomLevelSymbol, value); }
        }

        /// <version>D9.0</version>
        public double HorizontalScrollBarOffset
        {
            // Both scrollbar offsets default to 0.0.
            get { return ImmediateValueOrDefault<double>(HorizontalScrollBarOffsetSymbol); }
            set { SetOrReplaceImmediateValue(HorizontalScrollBarOffsetSymbol, value); }
        }

        /// <version>D9.0</version>
        public double VerticalScrollBarOffset
        {
            get { return ImmediateValueOrDefault<double>(VerticalScrollBarOffsetSymbol); }
            set { SetOrReplaceImmediateValue(VerticalScrollBarOffsetSymbol, value); }
        }
        
        /// <summary>
        /// User Refnum Constant Type
        /// </summary>
        /// <version>D9.0</version>
        /// <remarks>
        /// Do not rename this property due to persistance issues.
        /// </remarks>
        public NIType RefnumType
        {
            // Defaults to NITypes.Void, the same value DefaultValue returns for RefnumTypeName.
            // RepresentationType, SetOwnedDataType and GetOwnedDataType all go through this
            // property.
            get { return ImmediateValueOrDefault<NIType>(RefnumTypeSymbol); }
            set
            {
                // Reads the current type before writing, so the event can report both the old and
                // the new type.
                var oldType = RefnumType;
                // An equal value is ignored, so setting the same type again neither rewrites the
                // value nor raises TypeChanged.
                if (oldType != value)
                {
                    // Stores the value before raising the event, so handlers that read RefnumType
                    // already see the new type.
                    SetOrReplaceImmediateValue(RefnumTypeSymbol, value);
                    // Raises TypeChanged with the old and new type. The event is a no-op when
                    // nobody is subscribed.
                    OnTypeChanged(oldType, value);
                }
            }
        }
    }
}
