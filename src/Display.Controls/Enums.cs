namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// How the area around the image is filled.
    /// </summary>
    public enum BackgroundFillStyle
    {
        None = 0,
        SolidFill = 1,
        HatchFill = 2,
        Solid = SolidFill
    }

    /// <summary>
    /// The hatch of a hatched background, valued as the classic control stores it.
    /// </summary>
    public enum BackgroundHatchStyle
    {
        Horizontal = 0,
        Vertical = 1,
        ForwardDiagonal = 2,
        BackwardDiagonal = 3,
        Cross = 4,
        DiagonalCross = 5
    }

    /// <summary>
    /// The palette the image is drawn with; the 8-bit ones in the classic control's order.
    /// </summary>
    public enum PaletteType
    {
        Gray = 0,
        Binary = 1,
        Spectral = 2,
        Rainbow = 3,
        Temperature = 4,
        User = 5,
        Binary16Bit = 6,
        Gradient16Bit = 7,
        Rainbow16Bit = 8,
        Temperature16Bit = 9,
        User16Bit = 10,
        Grayscale = Gray,
        Gradient = Spectral,
        UserDefined = User,
        UserDefined16Bit = User16Bit
    }

    /// <summary>
    /// How a 16-bit image is mapped to the 8 bits that are shown.
    /// </summary>
    public enum DisplayMappingConversionMethodChoice
    {
        Default = 0,
        MostSignificantBits = 1,
        FullDynamic = 2,
        Downshift = 3,
        GivenRange = 4,
        NinetyPercentDynamic = 5,
        GivenPercentageRange = 6,
        Dynamic = FullDynamic,
        DownshiftDisplayMapping = Downshift,
        GivenRangeDisplayMapping = GivenRange,
        GivenPercentageDisplayMapping = GivenPercentageRange
    }

    /// <summary>
    /// The tools of the toolbar.
    /// </summary>
    public enum ToolbarTool
    {
        None,
        ZoomIn,
        ZoomOut,
        ZoomToOneHundred,
        ZoomToFit,
        Selection,
        Pan,
        PointROI,
        LineROI,
        RectangleROI,
        RotatedRectangleROI,
        PolylineROI,
        ClosedPolylineROI,
        FreehandROI,
        ClosedFreehandROI,
        EllipseROI,
        AnnulusROI,
        ClearROI,
        SaveImage,
        ZoomRectangularSelection = 19
    }

    /// <summary>
    /// The 16-bit display mapping as the classic control stores it.
    /// </summary>
    public enum DisplayMode
    {
        LinearAutomaticStretch = 0,
        LinearAbsoluteToMinMax = 1,
        LinearRelativeToMinMax = 2,
        LinearDisplayLSBsofStorageData = 3,
        LogarithmicAutomaticStretch = 4,
        LogarithmicToMinMax = 5,
        LogarithmicDisplayPercenttoRange = 6,
        LogarithmicDisplayLSBsofStorageData = 7
    }

    /// <summary>
    /// The background fill as the classic control stores it.
    /// </summary>
    public enum BrushFillStyle
    {
        Solid = 0,
        HatchedBackground = 1,
        LinearGradient = 2
    }
}
