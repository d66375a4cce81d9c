/*
 * Supplies the plug-in's fixed English texts as static read-only properties: node names and
 * descriptions, terminal names, drawing-tool and event names, palette and mapping option names,
 * right-rail labels and option values, and the names of the colour-change transactions. Each
 * getter returns the same string literal every time, with no resource file or culture lookup, so a
 * text changes only by editing it here. The two static classes share no state and need no
 * initialisation order.
 */
namespace NationalInstruments.VisionCommon.Display.Models
{
    /// <summary>
    /// The plug-in's user-visible strings.
    /// </summary>
    public static class LocalizedStrings
    {
        /// <summary>
        /// ClearROILabel and ClearROIPluginNodeName are separate literals with different wording,
        /// so renaming the action in one place leaves the other unchanged.
        /// </summary>
        public static string ClearROILabel => "Delete All ROIs";
        public static string ClearROIPluginNodeDescription => "Deletes all regions of interest from the image display.";
        public static string ClearROIPluginNodeName => "Clear ROI";
        /// <summary>
        /// Holds a composite-format placeholder {0}, so callers must pass it through string.Format
        /// or a similar call with at least one argument. Formatting it with none throws
        /// FormatException, and showing it unformatted leaves the braces in the text. For example,
        /// with the argument "Array" the result begins "Image displays are not supported inside
        /// Array controls".
        /// </summary>
        public static string DisplayControlNotSupported => "Image displays are not supported inside {0} controls; the display was replaced with an image reference control.";
        public static string ErrorInName => "error in";
        public static string ErrorOutName => "error out";
        /// <summary>
        /// The tool names run in alphabetical order of their property names, not in any numeric
        /// order. Nothing here ties a name to a tool value, so reordering these lines changes no
        /// tool's name.
        /// </summary>
        public static string GetLastEventPluginNodeAnnulusToolName => "Annulus";
        public static string GetLastEventPluginNodeClosedFreeHandToolName => "Closed Freehand";
        public static string GetLastEventPluginNodeCoordinatesName => "coordinates";
        public static string GetLastEventPluginNodeDescription => "Returns the last ROI event of the image display: its type, the tool it was drawn with, its coordinates and other parameters.";
        /// <summary>
        /// Draw is the only event name defined here. The which-events, type and tool terminal names
        /// sit among the tool names only because of the alphabetical order.
        /// </summary>
        public static string GetLastEventPluginNodeDrawEventName => "Draw";
        public static string GetLastEventPluginNodeFreehandToolName => "Freehand";
        public static string GetLastEventPluginNodeLineToolName => "Line";
        public static string GetLastEventPluginNodeName => "Get Last Event";
        public static string GetLastEventPluginNodeNoneToolName => "None";
        public static string GetLastEventPluginNodeOtherParametersName => "other parameters";
        public static string GetLastEventPluginNodeOvalToolName => "Oval";
        public static string GetLastEventPluginNodePanToolName => "Pan";
        public static string GetLastEventPluginNodePointToolName => "Point";
        public static string GetLastEventPluginNodePolyLineToolName => "Polyline";
        public static string GetLastEventPluginNodePolygonToolName => "Polygon";
        public static string GetLastEventPluginNodeRectangleToolName => "Rectangle";
        public static string GetLastEventPluginNodeRotatedRectangleToolName => "Rotated Rectangle";
        public static string GetLastEventPluginNodeSelectionToolName => "Selection";
        public static string GetLastEventPluginNodeToolName => "tool";
        public static string GetLastEventPluginNodeTypeName => "type";
        public static string GetLastEventPluginNodeWhichEventsName => "which events";
        public static string GetLastEventPluginNodeZoomToolName => "Zoom";
        public static string ImageDisplayName => "Image Display";
        /// <summary>
        /// The two reference terminal names differ only by in and out, matching the error in and
        /// error out pair above.
        /// </summary>
        public static string ImageDisplayReferenceInName => "image display reference in";
        public static string ImageDisplayReferenceOutName => "image display reference out";
        public static string ImageInformationControlName => "Image Information";
        /// <summary>
        /// Each palette appears twice, plain and 16-bit, except Grayscale, which has a single
        /// entry. The eleven texts are distinct, so no two palette options show the same text.
        /// </summary>
        public static string PaleteStyleParameterBinary => "Binary";
        public static string PaleteStyleParameterBinary16Bit => "Binary 16-bit";
        public static string PaleteStyleParameterGradient => "Gradient";
        public static string PaleteStyleParameterGradient16Bit => "Gradient 16-bit";
        public static string PaleteStyleParameterGray => "Grayscale";
        public static string PaleteStyleParameterRainbow => "Rainbow";
        public static string PaleteStyleParameterRainbow16Bit => "Rainbow 16-bit";
        public static string PaleteStyleParameterTemperature => "Temperature";
        public static string PaleteStyleParameterTemperature16Bit => "Temperature 16-bit";
        public static string PaleteStyleParameterUser => "User defined";
        public static string PaleteStyleParameterUser16Bit => "User defined 16-bit";
        public static string RightRailApplyMappingWhenBitDepthZeroLabel => "Apply mapping when bit depth is 0";
        public static string RightRailBackgroundFillStyleLabel => "Background fill";
        /// <summary>
        /// The fill option named Default in its property shows the text None, so its visible text
        /// and its property name differ.
        /// </summary>
        public static string RightRailBackgroundFillStyleParameter_Default => "None";
        public static string RightRailBackgroundFillStyleParameter_Hatch => "Hatch";
        public static string RightRailBackgroundFillStyleParameter_Solid => "Solid";
        public static string RightRailBackgroundHatchBackgroundColorLabel => "Hatch background color";
        public static string RightRailBackgroundHatchForegroundColorLabel => "Hatch foreground color";
        public static string RightRailBackgroundHatchStyleLabel => "Hatch style";
        /// <summary>
        /// Six hatch-style names follow. Each property's suffix after Parameter_ matches its text
        /// with the spaces removed; for example, BackwardDiagonal gives "Backward diagonal".
        /// </summary>
        public static string RightRailBackgroundHatchStyleParameter_BackwardDiagonal => "Backward diagonal";
        public static string RightRailBackgroundHatchStyleParameter_Cross => "Cross";
        public static string RightRailBackgroundHatchStyleParameter_DiagonalCross => "Diagonal cross";
        public static string RightRailBackgroundHatchStyleParameter_ForwardDiagonal => "Forward diagonal";
        public static string RightRailBackgroundHatchStyleParameter_Horizontal => "Horizontal";
        public static string RightRailBackgroundHatchStyleParameter_Vertical => "Vertical";
        public static string RightRailBackgroundSolidFillColorLabel => "Background color";
        public static string RightRailDisplayGroupLabel => "Display";
        public static string RightRailDownshiftLSBLabel => "Least significant bit";
        public static string RightRailDownshiftMSBLabel => "Most significant bit";
        public static string RightRailHorizontalScrollbarVisibilityLabel => "Show horizontal scroll bar";
        public static string RightRailLockImageInformationPartLabel => "Lock image information";
        public static string RightRailLockToolbarPartLabel => "Lock toolbar";
        public static string RightRailPaletteAnd16BitDisplayMappingGroupLabel => "Palette and 16-bit display mapping";
        public static string RightRailPaletteStyleLabel => "Palette";
        public static string RightRailPartsGroupLabel => "Parts";
        /// <summary>
        /// The percentage labels and the value labels form two pairs. Each pair names the output
        /// value 0 and the output value 255 of the mapping.
        /// </summary>
        public static string RightRailPercentageRangeMapTo255Label => "Percentage mapped to 255";
        public static string RightRailPercentageRangeMapToZeroLabel => "Percentage mapped to 0";
        public static string RightRailROIColorLabel => "ROI color";
        public static string RightRailROIGridSizeXLabel => "ROI grid size X";
        public static string RightRailROIGridSizeYLabel => "ROI grid size Y";
        public static string RightRailROIGroupLabel => "Regions of interest";
        public static string RightRailRangeMapTo255Label => "Value mapped to 255";
        public static string RightRailRangeMapToZeroLabel => "Value mapped to 0";
        public static string RightRailShowImageInformationPartLabel => "Image information";
        public static string RightRailShowToolbarPartLabel => "Toolbar";
        /// <summary>
        /// Label for the 16-bit mapping choice. The seven option texts follow in alphabetical order
        /// of property name, which is not the order the texts read in; for example, "90% dynamic"
        /// comes last.
        /// </summary>
        public static string RightRailSixteenBitConversionMethodLabel => "16-bit display mapping";
        public static string RightRailSixteenBitConversionMethodParameterDefault => "Default";
        public static string RightRailSixteenBitConversionMethodParameterDownshift => "Downshift";
        public static string RightRailSixteenBitConversionMethodParameterFullDynamic => "Full dynamic";
        public static string RightRailSixteenBitConversionMethodParameterGivenPercentageRange => "Given percentage range";
        public static string RightRailSixteenBitConversionMethodParameterGivenRange => "Given range";
        public static string RightRailSixteenBitConversionMethodParameterMostSignificantBits => "Most significant bits";
        public static string RightRailSixteenBitConversionMethodParameterNinetyPercentDynamic => "90% dynamic";
        public static string RightRailVerticalScrollbarVisibilityLabel => "Show vertical scroll bar";
        /// <summary>
        /// Holds the same text as the literal the save-image menu command passes as its header, so
        /// the two must be edited together to stay in step.
        /// </summary>
        public static string SaveImageLabel => "Save Image";
        public static string ToolbarControlName => "Image Display Toolbar";
    }
}

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Names of the transactions the configuration-pane commands run.
    /// </summary>
    public static class TransactionNames
    {
        /// <summary>
        /// The four transaction names cover only colour settings: the two hatch colours, the solid
        /// fill colour and the ROI colour. Each is a fixed sentence-case phrase.
        /// </summary>
        public static string DisplayControlCommands_BackgroundHatchBackgroundColor => "Change background hatch background color";
        public static string DisplayControlCommands_BackgroundHatchForegroundColor => "Change background hatch foreground color";
        public static string DisplayControlCommands_BackgroundSolidFillColor => "Change background solid fill color";
        public static string DisplayControlCommands_ROIColor => "Change ROI color";
    }
}
