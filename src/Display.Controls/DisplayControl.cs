using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The image display: draws the image NI Vision keeps under <see cref="DisplayControlGUID"/> through a palette and,
    /// for 16-bit and floating-point images, a display mapping; zooms, pans and scrolls it; and lets the user draw the
    /// region of interest (<see cref="ROIGroup"/>) with the tool selected on its toolbar.
    /// </summary>
    public class DisplayControl : UserControl
    {
        // The pieces of InfoPieces.
        internal const int ImageSizePiece = 0;
        /// <summary>
        /// Indices into InfoPieces, whose array has one slot for each of the five.
        /// </summary>
        internal const int ImageTypePiece = 1;
        internal const int PixelValuePiece = 2;
        internal const int ROIPiece = 3;
        internal const int ZoomPiece = 4;

        /// <summary>
        /// The zoom range of the zoom-in and zoom-out tools; the zoom rectangle keeps only the
        /// upper limit.
        /// </summary>
        private const double MinimumZoom = 1.0 / 64;
        private const double MaximumZoom = 64;
        /// <summary>
        /// The tool number a moved contour's draw event carries; the drawing tools in ROITools use
        /// 2 and up.
        /// </summary>
        private const uint SelectionEventTool = 1;

        /// <summary>
        /// The ROI tools: the contour each draws and the tool number the Get Last Event node gives it.
        /// </summary>
        private static readonly Dictionary<ToolbarTool, uint[]> ROITools = new Dictionary<ToolbarTool, uint[]>
        {
            { ToolbarTool.PointROI, new[] { ROIElement.PointType, 2u } },
            { ToolbarTool.LineROI, new[] { ROIElement.LineType, 3u } },
            { ToolbarTool.RectangleROI, new[] { ROIElement.RectangleType, 4u } },
            { ToolbarTool.EllipseROI, new[] { ROIElement.OvalType, 5u } },
            { ToolbarTool.ClosedPolylineROI, new[] { ROIElement.PolygonType, 6u } },
            { ToolbarTool.ClosedFreehandROI, new[] { ROIElement.FreeType, 7u } },
            { ToolbarTool.AnnulusROI, new[] { ROIElement.AnnulusType, 8u } },
            { ToolbarTool.RotatedRectangleROI, new[] { ROIElement.RotatedRectangleType, 9u } },
            { ToolbarTool.PolylineROI, new[] { ROIElement.BrokenLineType, 12u } },
            { ToolbarTool.FreehandROI, new[] { ROIElement.FreeLineType, 13u } }
        };

        #region Dependency properties

        /// <summary>The palette.</summary>
        public static readonly DependencyProperty PaletteProperty = Register(nameof(Palette), PaletteType.Gray, d => d.Redraw());
        /// <summary>The 8-bit user palette.</summary>
        public static readonly DependencyProperty UserDefinedPalette8BitProperty = Register<RGB[]>(nameof(UserDefinedPalette8Bit), null, d => d.Redraw());
        /// <summary>The 16-bit user palette.</summary>
        public static readonly DependencyProperty UserDefinedPalette16BitProperty = Register<RGB[]>(nameof(UserDefinedPalette16Bit), null, d => d.Redraw());
        /// <summary>How 16-bit and floating-point images are mapped to the palette.</summary>
        public static readonly DependencyProperty DisplayMappingConversionMethodProperty = Register(nameof(DisplayMappingConversionMethod), DisplayMappingConversionMethodChoice.Dynamic, d => d.Redraw());
        /// <summary>Whether the mapping applies only to images whose bit depth is zero (others show their significant bits).</summary>
        public static readonly DependencyProperty DisplayMappingApplyWhenBitDepthZeroProperty = Register(nameof(DisplayMappingApplyWhenBitDepthZero), true, d => d.Redraw());
        /// <summary>The lowest bit shown by the downshift mapping.</summary>
        public static readonly DependencyProperty DisplayMappingDownshiftLSBProperty = Register(nameof(DisplayMappingDownshiftLSB), 0, d => d.Redraw());
        /// <summary>The highest bit shown by the downshift mapping.</summary>
        public static readonly DependencyProperty DisplayMappingDownshiftMSBProperty = Register(nameof(DisplayMappingDownshiftMSB), 7, d => d.Redraw());
        /// <summary>The value the given-range mapping shows as 0.</summary>
        public static readonly DependencyProperty DisplayMappingGivenRangeMapToZeroProperty = Register(nameof(DisplayMappingGivenRangeMapToZero), (int)short.MinValue, d => d.Redraw());
        /// <summary>The value the given-range mapping shows as 255.</summary>
        public static readonly DependencyProperty DisplayMappingGivenRangeMapTo255Property = Register(nameof(DisplayMappingGivenRangeMapTo255), (int)short.MaxValue, d => d.Redraw());
        /// <summary>The percentage of the image's range the given-percentage mapping shows as 0.</summary>
        public static readonly DependencyProperty DisplayMappingGivenPercentageMapToZeroProperty = Register(nameof(DisplayMappingGivenPercentageMapToZero), 0, d => d.Redraw());
        /// <summary>The percentage of the image's range the given-percentage mapping shows as 255.</summary>
        public static readonly DependencyProperty DisplayMappingGivenPercentageMapTo255Property = Register(nameof(DisplayMappingGivenPercentageMapTo255), 100, d => d.Redraw());
        /// <summary>How the area around the image is filled.</summary>
        public static readonly DependencyProperty BackgroundFillStyleProperty = Register(nameof(BackgroundFillStyle), BackgroundFillStyle.Solid, d => d.UpdateBackground());
        /// <summary>The hatch of a hatched background.</summary>
        public static readonly DependencyProperty BackgroundHatchStyleProperty = Register(nameof(BackgroundHatchStyle), BackgroundHatchStyle.Horizontal, d => d.UpdateBackground());
        /// <summary>The colour of a solid background.</summary>
        public static readonly DependencyProperty BackgroundSolidFillColorProperty = Register(nameof(BackgroundSolidFillColor), Color.FromArgb(0xFF, 0xCC, 0xBB, 0xAA), d => d.UpdateBackground());
        /// <summary>The line colour of a hatched background.</summary>
        public static readonly DependencyProperty BackgroundHatchForegroundColorProperty = Register(nameof(BackgroundHatchForegroundColor), Color.FromArgb(0xFF, 0xCC, 0xBB, 0xAA), d => d.UpdateBackground());
        /// <summary>The ground colour of a hatched background.</summary>
        public static readonly DependencyProperty BackgroundHatchBackgroundColorProperty = Register(nameof(BackgroundHatchBackgroundColor), Colors.White, d => d.UpdateBackground());
        /// <summary>The brush of the area around the image.</summary>
        public static readonly DependencyProperty ImageAreaBackgroundProperty = Register<Brush>(nameof(ImageAreaBackground), null, d => d._scroll.Background = d.ImageAreaBackground);
        /// <summary>The brush the ROI is drawn with.</summary>
        public static readonly DependencyProperty ROINormalBrushProperty = Register<Brush>(nameof(ROINormalBrush), Brushes.Lime, d => d.StyleROIs());
        /// <summary>The horizontal grid ROI vertices snap to.</summary>
        public static readonly DependencyProperty ROIGridSizeXProperty = Register(nameof(ROIGridSizeX), 1u, null);
        /// <summary>The vertical grid ROI vertices snap to.</summary>
        public static readonly DependencyProperty ROIGridSizeYProperty = Register(nameof(ROIGridSizeY), 1u, null);
        /// <summary>The most contours the ROI keeps; a new one removes the oldest.</summary>
        public static readonly DependencyProperty MaxContourCountProperty = Register(nameof(MaxContourCount), uint.MaxValue, d => d.LimitContours(0));
        /// <summary>The zoom factor.</summary>
        public static readonly DependencyProperty ZoomLevelProperty = Register(nameof(ZoomLevel), 1.0, d => d.OnZoomLevelChanged());
        /// <summary>Whether the zoom follows the display's size so the whole image shows.</summary>
        public static readonly DependencyProperty ZoomToFitModeActiveProperty = Register(nameof(ZoomToFitModeActive), false, d => d.FitToWindow());
        /// <summary>The horizontal scroll offset.</summary>
        public static readonly DependencyProperty HorizontalScrollBarOffsetProperty = Register(nameof(HorizontalScrollBarOffset), 0.0, d => d._scroll.ScrollToHorizontalOffset(d.HorizontalScrollBarOffset));
        /// <summary>The vertical scroll offset.</summary>
        public static readonly DependencyProperty VerticalScrollBarOffsetProperty = Register(nameof(VerticalScrollBarOffset), 0.0, d => d._scroll.ScrollToVerticalOffset(d.VerticalScrollBarOffset));
        /// <summary>Whether the horizontal scroll bar shows.</summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = Register(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Visible, d => d._scroll.HorizontalScrollBarVisibility = d.HorizontalScrollBarVisibility);
        /// <summary>Whether the vertical scroll bar shows.</summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = Register(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Visible, d => d._scroll.VerticalScrollBarVisibility = d.VerticalScrollBarVisibility);
        /// <summary>The name of the display's image in NI Vision's image store.</summary>
        public static readonly DependencyProperty DisplayControlGUIDProperty = Register(nameof(DisplayControlGUID), string.Empty, d => d.RefreshDisplayControl(true));
        /// <summary>The image reference the display's terminal holds.</summary>
        public static readonly DependencyProperty ImageNameProperty = Register<object>(nameof(ImageName), null, null);
        /// <summary>The number of images the display has received; each change redraws the image.</summary>
        public static readonly DependencyProperty UpdateImageUsingCounterProperty = Register(nameof(UpdateImageUsingCounter), 0u, d => d.RefreshDisplayControl(false));
        /// <summary>The tool the user draws with.</summary>
        public static readonly DependencyProperty SelectedToolProperty = Register(nameof(SelectedTool), ToolbarTool.Selection, d => d.OnSelectedToolChanged());
        /// <summary>The display's toolbar.</summary>
        public static readonly DependencyProperty ToolbarReferenceProperty = Register<ToolbarControl>(nameof(ToolbarReference), null, d => d.JoinToolbar());
        /// <summary>The display's image-information bar.</summary>
        public static readonly DependencyProperty ImageInformationReferenceProperty = Register<ImageInformationControl>(nameof(ImageInformationReference), null, d => d.JoinImageInformation());
        /// <summary>Image size, image type, pixel value under the mouse, ROI and zoom, as text.</summary>
        public static readonly DependencyProperty InfoPiecesProperty = Register(nameof(InfoPieces), new string[5], null);

        /// <summary>
        /// Set (by binding) to the value the compiled diagram writes with each new image; each change counts an image.
        /// </summary>
        public static readonly DependencyProperty UpdateImageProperty = DependencyProperty.RegisterAttached(
            "UpdateImage", typeof(object), typeof(DisplayControl),
            new PropertyMetadata(null, OnUpdateImageChanged));

        /// <summary>
        /// Set by the probe with each new probed value (on the probe view it passes to the display inside); each change redraws the image.
        /// </summary>
        public static readonly DependencyProperty UpdateProbeImageUsingCounterProperty = DependencyProperty.RegisterAttached(
            "UpdateProbeImageUsingCounter", typeof(object), typeof(DisplayControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, (d, e) => (d as DisplayControl)?.RefreshDisplayControl(false)));

        #endregion

        private readonly ScaleTransform _scale = new ScaleTransform(1, 1);
        /// <summary>
        /// The image keeps its pixel size; zoom comes only from _scale.
        /// </summary>
        private readonly Image _image = new Image { Stretch = Stretch.None };
        private readonly Canvas _roiLayer = new Canvas();
        private readonly Grid _surface;
        private readonly ScrollViewer _scroll;
        private BitmapHelper.ImageData _imageData;
        private IntPtr _imagePtr;
        private ROIElement _drawing;
        private ROIElement _moving;
        private bool _moved;
        private Legacy.ROIDescriptor _descriptorBeforeMove;
        private Point _dragPoint;
        private Point _panPoint;

        /// <summary>
        /// Creates the display: the image and its ROI in a scrolling, zooming view.
        /// </summary>
        public DisplayControl()
        {
            // Zoomed pixels show as sharp blocks rather than blurred.
            RenderOptions.SetBitmapScalingMode(_image, BitmapScalingMode.NearestNeighbor);
            // A transparent background makes the whole surface take presses, not only where the
            // image or a contour is drawn. Top-left alignment keeps image pixel (0, 0) at the
            // surface origin. As a layout transform, the zoom grows the extent the viewer scrolls
            // over.
            _surface = new Grid
            {
                Background = Brushes.Transparent,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                LayoutTransform = _scale
            };
            _surface.Children.Add(_image);
            _surface.Children.Add(_roiLayer);
            _surface.MouseLeftButtonDown += OnMouseDown;
            _surface.MouseMove += OnMouseMove;
            _surface.MouseLeftButtonUp += OnMouseUp;
            // The pixel value shows only while the pointer is over the image surface.
            _surface.MouseLeave += (sender, e) => SetInfo(PixelValuePiece, null);
            _scroll = new ScrollViewer
            {
                Content = _surface,
                Focusable = false,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Visible,
                VerticalScrollBarVisibility = ScrollBarVisibility.Visible
            };
            _scroll.ScrollChanged += OnScrollChanged;
            // Keeps the image fitted as the view resizes while fit mode is on.
            _scroll.SizeChanged += (sender, e) => FitToWindow();
            Content = _scroll;
            // Default values raise no change callback, so the background and zoom are applied here
            // once.
            ROIGroup.CollectionChanged += OnROIGroupChanged;
            UpdateBackground();
            OnZoomLevelChanged();
        }

        /// <summary>
        /// Raised when the user has changed the ROI (drawn, moved or cleared a contour), with the ROI before the change
        /// and the draw event (tool, coordinates, other parameters).
        /// </summary>
        public event Action<Legacy.ROIDescriptor, Legacy.LastEventArgs> ROIChangedByUser;

        #region Properties

        /// <summary>Gets or sets the palette.</summary>
        public PaletteType Palette
        {
            get { return (PaletteType)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>Gets or sets the 8-bit user palette.</summary>
        public RGB[] UserDefinedPalette8Bit
        {
            get { return (RGB[])GetValue(UserDefinedPalette8BitProperty); }
            set { SetValue(UserDefinedPalette8BitProperty, value); }
        }

        /// <summary>Gets or sets the 16-bit user palette.</summary>
        public RGB[] UserDefinedPalette16Bit
        {
            get { return (RGB[])GetValue(UserDefinedPalette16BitProperty); }
            set { SetValue(UserDefinedPalette16BitProperty, value); }
        }

        /// <summary>Gets or sets the 8-bit user palette as the text <see cref="Serialize"/> writes.</summary>
        public string UserDefinedPalette8bitUpdater
        {
            get { return Serialize.SerializeUserDefinedPalette(UserDefinedPalette8Bit); }
            set { UserDefinedPalette8Bit = Serialize.DeserializeUserDefinedPalette(value); }
        }

        /// <summary>Gets or sets the 16-bit user palette as the text <see cref="Serialize"/> writes.</summary>
        public string UserDefinedPalette16bitUpdater
        {
            get { return Serialize.SerializeUserDefinedPalette(UserDefinedPalette16Bit); }
            set { UserDefinedPalette16Bit = Serialize.DeserializeUserDefinedPalette(value); }
        }

        /// <summary>Gets or sets the display mapping method.</summary>
        public DisplayMappingConversionMethodChoice DisplayMappingConversionMethod
        {
            get { return (DisplayMappingConversionMethodChoice)GetValue(DisplayMappingConversionMethodProperty); }
            set { SetValue(DisplayMappingConversionMethodProperty, value); }
        }

        /// <summary>Gets or sets whether the mapping applies only to images whose bit depth is zero.</summary>
        public bool DisplayMappingApplyWhenBitDepthZero
        {
            get { return (bool)GetValue(DisplayMappingApplyWhenBitDepthZeroProperty); }
            set { SetValue(DisplayMappingApplyWhenBitDepthZeroProperty, value); }
        }

        /// <summary>Gets or sets the lowest bit the downshift mapping shows.</summary>
        public int DisplayMappingDownshiftLSB
        {
            get { return (int)GetValue(DisplayMappingDownshiftLSBProperty); }
            set { SetValue(DisplayMappingDownshiftLSBProperty, value); }
        }

        /// <summary>Gets or sets the highest bit the downshift mapping shows.</summary>
        public int DisplayMappingDownshiftMSB
        {
            get { return (int)GetValue(DisplayMappingDownshiftMSBProperty); }
            set { SetValue(DisplayMappingDownshiftMSBProperty, value); }
        }

        /// <summary>Gets or sets the value the given-range mapping shows as 0.</summary>
        public int DisplayMappingGivenRangeMapToZero
        {
            get { return (int)GetValue(DisplayMappingGivenRangeMapToZeroProperty); }
            set { SetValue(DisplayMappingGivenRangeMapToZeroProperty, value); }
        }

        /// <summary>Gets or sets the value the given-range mapping shows as 255.</summary>
        public int DisplayMappingGivenRangeMapTo255
        {
            get { return (int)GetValue(DisplayMappingGivenRangeMapTo255Property); }
            set { SetValue(DisplayMappingGivenRangeMapTo255Property, value); }
        }

        /// <summary>Gets or sets the percentage the given-percentage mapping shows as 0.</summary>
        public int DisplayMappingGivenPercentageMapToZero
        {
            get { return (int)GetValue(DisplayMappingGivenPercentageMapToZeroProperty); }
            set { SetValue(DisplayMappingGivenPercentageMapToZeroProperty, value); }
        }

        /// <summary>Gets or sets the percentage the given-percentage mapping shows as 255.</summary>
        public int DisplayMappingGivenPercentageMapTo255
        {
            get { return (int)GetValue(DisplayMappingGivenPercentageMapTo255Property); }
            set { SetValue(DisplayMappingGivenPercentageMapTo255Property, value); }
        }

        /// <summary>Gets or sets how the area around the image is filled.</summary>
        public BackgroundFillStyle BackgroundFillStyle
        {
            get { return (BackgroundFillStyle)GetValue(BackgroundFillStyleProperty); }
            set { SetValue(BackgroundFillStyleProperty, value); }
        }

        /// <summary>Gets or sets the hatch of a hatched background.</summary>
        public BackgroundHatchStyle BackgroundHatchStyle
        {
            get { return (BackgroundHatchStyle)GetValue(BackgroundHatchStyleProperty); }
            set { SetValue(BackgroundHatchStyleProperty, value); }
        }

        /// <summary>Gets or sets the colour of a solid background.</summary>
        public Color BackgroundSolidFillColor
        {
            get { return (Color)GetValue(BackgroundSolidFillColorProperty); }
            set { SetValue(BackgroundSolidFillColorProperty, value); }
        }

        /// <summary>Gets or sets the line colour of a hatched background.</summary>
        public Color BackgroundHatchForegroundColor
        {
            get { return (Color)GetValue(BackgroundHatchForegroundColorProperty); }
            set { SetValue(BackgroundHatchForegroundColorProperty, value); }
        }

        /// <summary>Gets or sets the ground colour of a hatched background.</summary>
        public Color BackgroundHatchBackgroundColor
        {
            get { return (Color)GetValue(BackgroundHatchBackgroundColorProperty); }
            set { SetValue(BackgroundHatchBackgroundColorProperty, value); }
        }

        /// <summary>Gets or sets the brush of the area around the image (the background properties set it).</summary>
        public Brush ImageAreaBackground
        {
            get { return (Brush)GetValue(ImageAreaBackgroundProperty); }
            set { SetValue(ImageAreaBackgroundProperty, value); }
        }

        /// <summary>Gets or sets the brush the ROI is drawn with.</summary>
        public Brush ROINormalBrush
        {
            get { return (Brush)GetValue(ROINormalBrushProperty); }
            set { SetValue(ROINormalBrushProperty, value); }
        }

        /// <summary>Gets or sets the horizontal grid ROI vertices snap to.</summary>
        public uint ROIGridSizeX
        {
            get { return (uint)GetValue(ROIGridSizeXProperty); }
            set { SetValue(ROIGridSizeXProperty, value); }
        }

        /// <summary>Gets or sets the vertical grid ROI vertices snap to.</summary>
        public uint ROIGridSizeY
        {
            get { return (uint)GetValue(ROIGridSizeYProperty); }
            set { SetValue(ROIGridSizeYProperty, value); }
        }

        /// <summary>Gets or sets the most contours the ROI keeps.</summary>
        public uint MaxContourCount
        {
            get { return (uint)GetValue(MaxContourCountProperty); }
            set { SetValue(MaxContourCountProperty, value); }
        }

        /// <summary>Gets or sets the zoom factor.</summary>
        public double ZoomLevel
        {
            get { return (double)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }

        /// <summary>Gets or sets whether the zoom keeps the whole image in view.</summary>
        public bool ZoomToFitModeActive
        {
            get { return (bool)GetValue(ZoomToFitModeActiveProperty); }
            set { SetValue(ZoomToFitModeActiveProperty, value); }
        }

        /// <summary>Gets or sets the horizontal scroll offset.</summary>
        public double HorizontalScrollBarOffset
        {
            get { return (double)GetValue(HorizontalScrollBarOffsetProperty); }
            set { SetValue(HorizontalScrollBarOffsetProperty, value); }
        }

        /// <summary>Gets or sets the vertical scroll offset.</summary>
        public double VerticalScrollBarOffset
        {
            get { return (double)GetValue(VerticalScrollBarOffsetProperty); }
            set { SetValue(VerticalScrollBarOffsetProperty, value); }
        }

        /// <summary>Gets or sets whether the horizontal scroll bar shows.</summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>Gets or sets whether the vertical scroll bar shows.</summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>Gets or sets the name of the display's image in NI Vision's image store.</summary>
        public string DisplayControlGUID
        {
            get { return (string)GetValue(DisplayControlGUIDProperty); }
            set { SetValue(DisplayControlGUIDProperty, value); }
        }

        /// <summary>
        /// Gets or sets the display's image: by default the one NI Vision keeps under <see cref="DisplayControlGUID"/>.
        /// </summary>
        public IntPtr IDCGUIDImagePtr
        {
            get
            {
                IntPtr image;
                // The lookup runs on demand and its result is kept. A failed lookup leaves Zero
                // and is tried again on the next read.
                if (_imagePtr == IntPtr.Zero && !string.IsNullOrEmpty(DisplayControlGUID)
                    && BitmapHelper.IDC_GetPrivateImageByName(DisplayControlGUID, out image) == IDC_FUNCTION_RESULT.IdcSuccess)
                {
                    _imagePtr = image;
                }
                return _imagePtr;
            }
            set
            {
                // Zero makes the next read look the image up by name again.
                _imagePtr = value;
            }
        }

        /// <summary>Gets or sets the image reference the display's terminal holds.</summary>
        public object ImageName
        {
            get { return GetValue(ImageNameProperty); }
            set { SetValue(ImageNameProperty, value); }
        }

        /// <summary>Gets or sets the number of images the display has received.</summary>
        public uint UpdateImageUsingCounter
        {
            get { return (uint)GetValue(UpdateImageUsingCounterProperty); }
            set { SetValue(UpdateImageUsingCounterProperty, value); }
        }

        /// <summary>Gets or sets the tool the user draws with.</summary>
        public ToolbarTool SelectedTool
        {
            get { return (ToolbarTool)GetValue(SelectedToolProperty); }
            set { SetValue(SelectedToolProperty, value); }
        }

        /// <summary>Gets or sets the display's toolbar; the display takes its selected tool.</summary>
        public ToolbarControl ToolbarReference
        {
            get { return (ToolbarControl)GetValue(ToolbarReferenceProperty); }
            set { SetValue(ToolbarReferenceProperty, value); }
        }

        /// <summary>Gets or sets the display's image-information bar; it shows the display's information pieces.</summary>
        public ImageInformationControl ImageInformationReference
        {
            get { return (ImageInformationControl)GetValue(ImageInformationReferenceProperty); }
            set { SetValue(ImageInformationReferenceProperty, value); }
        }

        /// <summary>Gets the image size, image type, pixel value under the mouse, ROI and zoom, as text.</summary>
        public string[] InfoPieces
        {
            get { return (string[])GetValue(InfoPiecesProperty); }
            private set { SetValue(InfoPiecesProperty, value); }
        }

        /// <summary>Gets the contours of the region of interest.</summary>
        public ObservableCollection<ROIElement> ROIGroup { get; } = new ObservableCollection<ROIElement>();

        /// <summary>Gets or sets the ROI as the XML text <see cref="Legacy.SerializeROIDescriptor"/> writes.</summary>
        public string ROIDataUpdater
        {
            get
            {
                return Legacy.SerializeROIDescriptor(GetLegacyROIDescriptor());
            }
            set
            {
                var descriptor = Legacy.DeserializeROIDescriptor(value);
                // Only a different ROI rebuilds ROIGroup, so writing back the text the getter gave
                // leaves the contours and their handlers as they are.
                if (!descriptor.DeepCompareEqual(GetLegacyROIDescriptor()))
                {
                    ROIGroup.Clear();
                    foreach (var contour in descriptor.contours)
                    {
                        ROIGroup.Add(ROIElement.FromContour(contour));
                    }
                    // Applies MaxContourCount to the loaded ROI, dropping the oldest. No
                    // ROIChangedByUser is raised here.
                    LimitContours(0);
                }
            }
        }

        /// <summary>Gets the last ROI draw event of the display's contours (null before the first).</summary>
        public Legacy.LastEventArgs LastEvent { get; private set; }

        #endregion

        /// <summary>
        /// Sets <see cref="UpdateImageProperty"/> (the generated XAML binds it).
        /// </summary>
        public static void SetUpdateImage(DependencyObject element, object value)
        {
            element.SetValue(UpdateImageProperty, value);
        }

        /// <summary>
        /// The number of images the display has received, for the model to keep when a run finishes.
        /// </summary>
        public static uint GetUpdateImageControl(DisplayControl control)
        {
            return control.UpdateImageUsingCounter;
        }

        /// <summary>
        /// The ROI as the classic control's descriptor: the contours and the rectangle (left, top, right, bottom) that bounds them.
        /// </summary>
        public Legacy.ROIDescriptor GetLegacyROIDescriptor()
        {
            var descriptor = new Legacy.ROIDescriptor { contours = ROIGroup.Select(element => element.ToContour()).ToList() };
            // Contours with empty bounds add nothing, and with none left the descriptor gets no
            // global rectangle.
            Rect bounds = ROIGroup.Select(element => element.Bounds).Where(rect => !rect.IsEmpty).Aggregate(Rect.Empty, Rect.Union);
            if (!bounds.IsEmpty)
            {
                // Floor and ceiling give an integer rectangle that covers the contours: (1.5, 2.2)
                // - (10.1, 7) becomes (1, 2, 11, 7).
                descriptor.globalRectangle = new[] { (int)Math.Floor(bounds.Left), (int)Math.Floor(bounds.Top), (int)Math.Ceiling(bounds.Right), (int)Math.Ceiling(bounds.Bottom) };
            }
            return descriptor;
        }

        /// <summary>
        /// Reads the image again from NI Vision and redraws it.
        /// </summary>
        /// <param name="resolveImageByName">Whether to look the image up again by <see cref="DisplayControlGUID"/> rather than keep <see cref="IDCGUIDImagePtr"/>.</param>
        public void RefreshDisplayControl(bool resolveImageByName)
        {
            if (resolveImageByName)
            {
                // Forces the getter to look the image up by name again.
                _imagePtr = IntPtr.Zero;
            }
            _imageData = BitmapHelper.ReadImage(IDCGUIDImagePtr);
            // _imageData is read before Redraw and FitToWindow, which both use it. The stored
            // offsets come last because fitting can change the extent.
            Redraw();
            SetInfo(ImageSizePiece, _imageData == null ? null : _imageData.Width + " x " + _imageData.Height);
            SetInfo(ImageTypePiece, _imageData?.TypeName);
            FitToWindow();
            UpdateScrollOffset(HorizontalScrollBarOffset, VerticalScrollBarOffset);
        }

        /// <summary>
        /// Scrolls the view to the given offsets.
        /// </summary>
        public void UpdateScrollOffset(double horizontalOffset, double verticalOffset)
        {
            // The explicit scroll calls matter when a property already holds the value. Its
            // callback then does not run, yet the viewer may have clamped its offset while the
            // extent changed.
            HorizontalScrollBarOffset = horizontalOffset;
            VerticalScrollBarOffset = verticalOffset;
            _scroll.ScrollToHorizontalOffset(horizontalOffset);
            _scroll.ScrollToVerticalOffset(verticalOffset);
        }

        /// <summary>
        /// Asks for a file and saves the display's image there.
        /// </summary>
        public void SaveImage()
        {
            if (IDCGUIDImagePtr != IntPtr.Zero)
            {
                Legacy.WIL.SaveImage(IDCGUIDImagePtr);
            }
        }

        private static void OnUpdateImageChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var display = element as DisplayControl;
            if (display != null)
            {
                display.UpdateImageUsingCounter++;
            }
        }

        private static DependencyProperty Register<T>(string name, T defaultValue, Action<DisplayControl> changed)
        {
            // The property type is T and WPF rejects a default of another type, which is why the
            // callers write 1u, 0u, 1.0 and (int)short.MinValue. A null callback registers none.
            return DependencyProperty.Register(name, typeof(T), typeof(DisplayControl),
                new PropertyMetadata(defaultValue, changed == null ? null : new PropertyChangedCallback((d, e) => changed((DisplayControl)d))));
        }

        #region Drawing the image

        private void Redraw()
        {
            var data = _imageData;
            if (data == null)
            {
                _image.Source = null;
                return;
            }
            bool sixteenBit = data.Type == BitmapHelper.ImageI16 || data.Type == BitmapHelper.ImageU16;
            // Relies on the enum order, where every palette from Binary16Bit on is a 16-bit one. A
            // 16-bit image with such a palette indexes all 65536 entries directly, so no mapping
            // applies.
            bool sixteenBitPalette = sixteenBit && Palette >= PaletteType.Binary16Bit;
            // A user palette is passed only for the two user palette types.
            RGB[] user = Palette == PaletteType.User ? UserDefinedPalette8Bit : Palette == PaletteType.User16Bit ? UserDefinedPalette16Bit : null;
            Color[] palette = BitmapHelper.CreatePalette(Palette, sixteenBitPalette ? 65536 : 256, user);
            double low = 0, scale = 1;
            // Colour images (Colors set), U8 and HSL images keep low 0 and scale 1.
            if (!sixteenBitPalette && data.Colors == null && data.Type != BitmapHelper.ImageU8 && data.Type != BitmapHelper.ImageHSL)
            {
                GetDisplayMapping(data, sixteenBit, out low, out scale);
            }
            _image.Source = BitmapHelper.CreateBitmap(data, palette, low, scale);
        }

        /// <summary>
        /// The display mapping of a 16-bit or floating-point image: palette entry = (value - low) * scale.
        /// </summary>
        private void GetDisplayMapping(BitmapHelper.ImageData data, bool sixteenBit, out double low, out double scale)
        {
            var method = DisplayMappingConversionMethod;
            int shift = -1, bits = 8;
            // With the flag set, a 16-bit image that states its bit depth shows its significant
            // bits whatever the method.
            if (sixteenBit && data.BitDepth > 0 && DisplayMappingApplyWhenBitDepthZero)
            {
                shift = (int)data.BitDepth - 8;
            }
            else if (sixteenBit && method == DisplayMappingConversionMethodChoice.Downshift)
            {
                shift = DisplayMappingDownshiftLSB;
                bits = DisplayMappingDownshiftMSB - shift + 1;
            }
            else if (sixteenBit && method == DisplayMappingConversionMethodChoice.MostSignificantBits)
            {
                // A bit depth of 0 counts as all 16 bits: shift 8 and scale 1/256, so 65535 maps
                // to just under 256.
                shift = (data.BitDepth > 0 ? (int)data.BitDepth : 16) - 8;
            }
            low = 0;
            // -1 marks that no bit-based mapping was chosen, so the range-based methods below
            // apply.
            if (shift != -1)
            {
                // Bit-based mapping: the shown bits are spread over 0..255, and the bits below
                // them are divided away. A 12-bit image gives shift 4 and bits 8, so scale = 255 /
                // 255 / 16 = 1/16 and 4095 maps to about 255.9. Downshift with LSB 4 and MSB 11
                // gives the same. Bits are held to 1..16 and the shift to 0..16 so the shifts stay
                // in range.
                scale = 255.0 / ((1 << Math.Max(1, Math.Min(bits, 16))) - 1) / (1 << Math.Max(0, Math.Min(shift, 16)));
                return;
            }
            // Values must hold at least one value, because Min and Max throw on an empty sequence.
            double minimum = data.Values.Min(), maximum = data.Values.Max(), high;
            switch (method)
            {
                case DisplayMappingConversionMethodChoice.GivenRange:
                    low = DisplayMappingGivenRangeMapToZero;
                    high = DisplayMappingGivenRangeMapTo255;
                    break;
                case DisplayMappingConversionMethodChoice.GivenPercentageRange:
                    // Percentages of the image's own range: minimum 100, maximum 300 and 25% give
                    // 150.
                    low = minimum + (maximum - minimum) * DisplayMappingGivenPercentageMapToZero / 100;
                    high = minimum + (maximum - minimum) * DisplayMappingGivenPercentageMapTo255 / 100;
                    break;
                case DisplayMappingConversionMethodChoice.NinetyPercentDynamic:
                    var sorted = (double[])data.Values.Clone();
                    Array.Sort(sorted);
                    // Drops the lowest and highest 5%: with 101 values, entries 5 and 95 of the
                    // sorted copy become 0 and 255. Sorting a copy leaves the image's own values
                    // in their order.
                    low = sorted[(int)(0.05 * (sorted.Length - 1))];
                    high = sorted[(int)(0.95 * (sorted.Length - 1))];
                    break;
                default:
                    low = minimum;
                    high = maximum;
                    break;
            }
            // A flat image, or a range whose high is not above its low, gets scale 0. Every pixel
            // then shows palette entry 0 instead of dividing by zero.
            scale = high > low ? 255 / (high - low) : 0;
        }

        private void UpdateBackground()
        {
            switch (BackgroundFillStyle)
            {
                case BackgroundFillStyle.None:
                    ImageAreaBackground = null;
                    break;
                case BackgroundFillStyle.HatchFill:
                    ImageAreaBackground = HatchBrushes.Create(BackgroundHatchStyle, BackgroundHatchForegroundColor, BackgroundHatchBackgroundColor);
                    break;
                default:
                    ImageAreaBackground = new SolidColorBrush(BackgroundSolidFillColor);
                    break;
            }
        }

        #endregion

        #region Zoom and scrolling

        private void OnZoomLevelChanged()
        {
            // A ZoomLevel of 0 or below shows at 1. The property keeps its value and the zoom text
            // shows the scale used.
            _scale.ScaleX = _scale.ScaleY = ZoomLevel > 0 ? ZoomLevel : 1;
            StyleROIs();
            SetInfo(ZoomPiece, (_scale.ScaleX * 100).ToString("0.#", CultureInfo.InvariantCulture) + "%");
        }

        private void FitToWindow()
        {
            // Before the first layout the viewport size is 0, so the viewer's own size stands in.
            double width = _scroll.ViewportWidth > 0 ? _scroll.ViewportWidth : _scroll.ActualWidth;
            double height = _scroll.ViewportHeight > 0 ? _scroll.ViewportHeight : _scroll.ActualHeight;
            if (ZoomToFitModeActive && _imageData != null && width > 0 && height > 0)
            {
                // The smaller ratio makes both sides fit: a 400 x 300 view and an 800 x 400 image
                // give min(0.5, 0.75) = 0.5. Setting ZoomLevel here leaves fit mode on.
                ZoomLevel = Math.Min(width / _imageData.Width, height / _imageData.Height);
            }
        }

        private void ZoomAt(Point imagePoint, double factor)
        {
            Point onScreen = new Point(imagePoint.X * _scale.ScaleX - _scroll.HorizontalOffset, imagePoint.Y * _scale.ScaleY - _scroll.VerticalOffset);
            // Turns fit mode off, or the next size change would fit the image again over the
            // chosen zoom.
            ZoomToFitModeActive = false;
            // Held to 1/64..64, starting from the scale in use, which is 1 when ZoomLevel is not
            // positive.
            ZoomLevel = Math.Max(MinimumZoom, Math.Min(MaximumZoom, _scale.ScaleX * factor));
            // The extent must grow to the new zoom first, or the viewer clamps the new offsets to
            // the old extent.
            _scroll.UpdateLayout();
            // Keeps the image point under the pointer in place. Point (100, 50) at zoom 1 with no
            // scroll sits at (100, 50) on screen; at zoom 2 the offsets become (200 - 100, 100 -
            // 50) = (100, 50).
            UpdateScrollOffset(imagePoint.X * ZoomLevel - onScreen.X, imagePoint.Y * ZoomLevel - onScreen.Y);
        }

        private void ZoomTo(Rect area)
        {
            if (area.Width >= 1 && area.Height >= 1 && _scroll.ViewportWidth > 0 && _scroll.ViewportHeight > 0)
            {
                ZoomToFitModeActive = false;
                ZoomLevel = Math.Min(MaximumZoom, Math.Min(_scroll.ViewportWidth / area.Width, _scroll.ViewportHeight / area.Height));
                _scroll.UpdateLayout();
                UpdateScrollOffset(area.X * ZoomLevel, area.Y * ZoomLevel);
            }
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the user's scrolling: offsets clamped while the image or the view changes size keep the asked-for value.
            if (e.ExtentWidthChange == 0 && e.ExtentHeightChange == 0 && e.ViewportWidthChange == 0 && e.ViewportHeightChange == 0)
            {
                HorizontalScrollBarOffset = _scroll.HorizontalOffset;
                VerticalScrollBarOffset = _scroll.VerticalOffset;
            }
        }

        #endregion

        #region Parts and tools

        private void JoinToolbar()
        {
            if (ToolbarReference != null)
            {
                // The display's tool follows the toolbar's through a binding, which replaces any
                // tool set directly before.
                SetBinding(SelectedToolProperty, new Binding(nameof(ToolbarControl.SelectedTool)) { Source = ToolbarReference });
            }
        }

        private void JoinImageInformation()
        {
            ImageInformationReference?.SetBinding(ImageInformationControl.InfoPiecesProperty, new Binding(nameof(InfoPieces)) { Source = this });
        }

        private void SetInfo(int piece, string text)
        {
            // The same text leaves the array and its bindings alone.
            if (InfoPieces[piece] != text)
            {
                // The default array belongs to the property metadata and so to every display, and
                // writing into it would change all of them. A new array also reaches bindings,
                // which notice only a new reference.
                var pieces = (string[])InfoPieces.Clone();
                pieces[piece] = text;
                InfoPieces = pieces;
            }
        }

        private void OnSelectedToolChanged()
        {
            // Any tool change drops a contour in progress. The zoom, clear and save tools act once
            // when selected. Selecting the same one again does nothing until another tool is
            // chosen, as the callback runs only on a change.
            CancelDrawing();
            switch (SelectedTool)
            {
                case ToolbarTool.ZoomToOneHundred:
                    ZoomToFitModeActive = false;
                    ZoomLevel = 1;
                    break;
                case ToolbarTool.ZoomToFit:
                    ZoomToFitModeActive = true;
                    FitToWindow();
                    break;
                case ToolbarTool.ClearROI:
                    // Clearing an empty ROI raises no event.
                    if (ROIGroup.Count > 0)
                    {
                        var before = GetLegacyROIDescriptor();
                        ROIGroup.Clear();
                        ROIChangedByUser?.Invoke(before, new Legacy.LastEventArgs());
                    }
                    break;
                case ToolbarTool.SaveImage:
                    SaveImage();
                    break;
            }
        }

        #endregion

        #region Region of interest

        private void OnROIGroupChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (ROIElement element in e.NewItems ?? new ROIElement[0])
            {
                element.LastROIDrawEvent += OnROIDrawn;
            }
            // A reset (Clear) names no old items: the layer still holds them.
            foreach (ROIElement element in e.Action == NotifyCollectionChangedAction.Reset ? _roiLayer.Children : e.OldItems ?? new ROIElement[0])
            {
                // A reset walks the layer, which may also hold the contour in progress; removing a
                // handler that was never added does nothing.
                element.LastROIDrawEvent -= OnROIDrawn;
            }
            // Rebuilt in ROIGroup order so later contours draw on top, with the contour in
            // progress last of all.
            _roiLayer.Children.Clear();
            foreach (var element in ROIGroup)
            {
                _roiLayer.Children.Add(element);
            }
            if (_drawing != null)
            {
                _roiLayer.Children.Add(_drawing);
            }
            StyleROIs();
            // The ROI text describes the newest contour.
            SetInfo(ROIPiece, ROIGroup.Count > 0 ? Describe(ROIGroup[ROIGroup.Count - 1]) : null);
        }

        private void OnROIDrawn(object sender, Legacy.LastEventArgs e)
        {
            LastEvent = e;
        }

        private void StyleROIs()
        {
            // The layer must hold only shapes, because the cast throws otherwise.
            foreach (Shape element in _roiLayer.Children)
            {
                element.Stroke = ROINormalBrush;
                // Contours sit under the zoom transform, and 1 / scale keeps their line one screen
                // pixel wide, e.g. 0.25 at zoom 4.
                element.StrokeThickness = 1 / _scale.ScaleX;
            }
        }

        private void LimitContours(int room)
        {
            // Leaves room for the given number of new contours, removing the oldest first. With a
            // maximum of 3, three contours and room 1, one goes. Count > 0 ends the loop when room
            // alone exceeds the maximum.
            while (ROIGroup.Count > 0 && ROIGroup.Count + room > MaxContourCount)
            {
                ROIGroup.RemoveAt(0);
            }
        }

        private static string Describe(ROIElement element)
        {
            Rect bounds = element.Bounds;
            return bounds.IsEmpty ? null : string.Format(CultureInfo.InvariantCulture, "ROI ({0:0}, {1:0}) - ({2:0}, {3:0})", bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
        }

        private Point Snap(Point point)
        {
            // A grid of 0 counts as 1. Math.Round rounds halves to even: with grid 5, 12.4 snaps
            // to 10, 12.6 to 15 and 12.5 to 10.
            double gridX = Math.Max(1u, ROIGridSizeX), gridY = Math.Max(1u, ROIGridSizeY);
            return new Point(Math.Round(point.X / gridX) * gridX, Math.Round(point.Y / gridY) * gridY);
        }

        /// <summary>
        /// Polylines and polygons are drawn click by click (a double click ends them); other contours by one drag.
        /// </summary>
        private static bool IsDrawnByClicks(ROIElement element)
        {
            return element.ROIType == ROIElement.BrokenLineType || element.ROIType == ROIElement.PolygonType;
        }

        private void StartDrawing(uint roiType, Point point)
        {
            // Each contour starts as copies of the press point, which UpdateDrawing then moves.
            // Point and freehand contours start with one vertex. Lines, rectangles, ovals,
            // polylines and polygons start with two, the last following the pointer.
            int vertices = roiType == ROIElement.RotatedRectangleType ? 4 : roiType == ROIElement.AnnulusType ? 3
                : roiType == ROIElement.PointType || roiType == ROIElement.FreeType || roiType == ROIElement.FreeLineType ? 1 : 2;
            _drawing = new ROIElement(roiType, Enumerable.Repeat(point, vertices));
            _roiLayer.Children.Add(_drawing);
            StyleROIs();
        }

        private void UpdateDrawing(Point point)
        {
            var points = _drawing.Points;
            Point start = points[0];
            switch (_drawing.ROIType)
            {
                case ROIElement.PointType:
                    points[0] = point;
                    break;
                case ROIElement.FreeType:
                case ROIElement.FreeLineType:
                    // Skips repeats so a pointer at rest adds no vertices.
                    if (points[points.Count - 1] != point)
                    {
                        points.Add(point);
                    }
                    break;
                case ROIElement.RotatedRectangleType:
                    // The corners go around from the press point: start, (pointer X, start Y),
                    // pointer, (start X, pointer Y).
                    points[1] = new Point(point.X, start.Y);
                    points[2] = point;
                    points[3] = new Point(start.X, point.Y);
                    break;
                case ROIElement.AnnulusType:
                    // The middle vertex stays halfway between press and pointer: (0, 0) to (10, 4)
                    // gives (5, 2).
                    points[1] = start + (point - start) / 2;
                    points[2] = point;
                    break;
                default:
                    // For lines, rectangles, ovals, polylines and polygons the last vertex follows
                    // the pointer.
                    points[points.Count - 1] = point;
                    break;
            }
            _drawing.InvalidateGeometry();
            SetInfo(ROIPiece, Describe(_drawing));
        }

        private void CancelDrawing()
        {
            _roiLayer.Children.Remove(_drawing);
            _drawing = null;
        }

        /// <summary>
        /// Ends the contour being drawn: a zoom rectangle zooms; a contour joins the ROI (the oldest leaves past
        /// <see cref="MaxContourCount"/>) and raises its draw event.
        /// </summary>
        private void FinishDrawing()
        {
            ROIElement element = _drawing;
            // The contour leaves the layer and _drawing is cleared before it joins ROIGroup.
            // Otherwise OnROIGroupChanged would add it to the layer a second time as the contour
            // in progress.
            CancelDrawing();
            var points = element.Points;
            if (IsDrawnByClicks(element))
            {
                // Drops the vertex that followed the pointer; the first click of the double click
                // already placed one at the same spot.
                points.RemoveAt(points.Count - 1);
            }
            if (SelectedTool == ToolbarTool.ZoomRectangularSelection)
            {
                // The zoom rectangle never joins the ROI.
                ZoomTo(element.Bounds);
                return;
            }
            if (element.ROIType == ROIElement.RectangleType || element.ROIType == ROIElement.OvalType)
            {
                // Rect orders the corners, so a drag from (50, 40) to (10, 20) stores (10, 20) and
                // (50, 40).
                var corners = new Rect(points[0], points[1]);
                points[0] = corners.TopLeft;
                points[1] = corners.BottomRight;
            }
            // A MaxContourCount of 0 keeps no contour. A contour with fewer than two vertices is
            // dropped, such as a polyline ended before its second vertex, except a point.
            if (MaxContourCount == 0 || (points.Count < 2 && element.ROIType != ROIElement.PointType))
            {
                return;
            }
            // Taken before LimitContours removes the oldest, so the event carries the ROI as it
            // was before both changes.
            var before = GetLegacyROIDescriptor();
            LimitContours(1);
            ROIGroup.Add(element);
            // The contour is added first so OnROIDrawn is attached and LastEvent holds this event
            // when ROIChangedByUser reads it. The lookup needs SelectedTool in ROITools. A tool
            // change cancels any drawing and the zoom rectangle returned above, so a finished
            // contour was always started by a tool listed there.
            element.RaiseLastROIDrawEvent(ROITools[SelectedTool][1]);
            ROIChangedByUser?.Invoke(before, LastEvent);
        }

        #endregion

        #region Mouse

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Point point = Snap(e.GetPosition(_surface));
            // Capture keeps moves and the release coming when the pointer leaves the surface
            // mid-drag.
            _surface.CaptureMouse();
            _dragPoint = point;
            // Panning measures in viewer coordinates. Surface coordinates shift as the view
            // scrolls, which would feed the pan back on itself.
            _panPoint = e.GetPosition(_scroll);
            uint[] roiTool;
            // While a polyline or polygon is being built, every press adds a vertex or, on a
            // double click, ends it; the tool switch below is not reached.
            if (_drawing != null && IsDrawnByClicks(_drawing))
            {
                if (e.ClickCount > 1)
                {
                    FinishDrawing();
                }
                else
                {
                    _drawing.Points.Add(point);
                }
                return;
            }
            switch (SelectedTool)
            {
                case ToolbarTool.ZoomIn:
                    ZoomAt(point, 2);
                    break;
                case ToolbarTool.ZoomOut:
                    ZoomAt(point, 0.5);
                    break;
                case ToolbarTool.ZoomRectangularSelection:
                    StartDrawing(ROIElement.RectangleType, point);
                    break;
                case ToolbarTool.Selection:
                    // The last matching contour is the one drawn on top. The 3-unit margin is in
                    // image pixels, since surface coordinates are taken before the zoom, so thin
                    // lines can be hit. The ROI is recorded at the press so the event after a move
                    // can report the ROI before it.
                    _moving = ROIGroup.LastOrDefault(element => !element.Bounds.IsEmpty && Rect.Inflate(element.Bounds, 3, 3).Contains(point));
                    _moved = false;
                    _descriptorBeforeMove = GetLegacyROIDescriptor();
                    break;
                default:
                    if (ROITools.TryGetValue(SelectedTool, out roiTool))
                    {
                        StartDrawing(roiTool[0], point);
                    }
                    break;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(_surface);
            // Floor, not a cast, so -0.5 just left of the image gives -1 and shows no pixel value.
            int x = (int)Math.Floor(position.X), y = (int)Math.Floor(position.Y);
            bool onImage = _imageData != null && x >= 0 && y >= 0 && x < _imageData.Width && y < _imageData.Height;
            SetInfo(PixelValuePiece, onImage ? _imageData.PixelText(x, y) : null);
            // The pixel readout uses the raw position; drawing and moving use the snapped one.
            Point point = Snap(position);
            if (_drawing != null)
            {
                UpdateDrawing(point);
            }
            else if (_moving != null && point != _dragPoint)
            {
                _moving.Offset(point - _dragPoint);
                _dragPoint = point;
                _moved = true;
                SetInfo(ROIPiece, Describe(_moving));
            }
            else if (SelectedTool == ToolbarTool.Pan && _surface.IsMouseCaptured)
            {
                Point pan = e.GetPosition(_scroll);
                // Dragging right scrolls left: the offset falls by the distance the pointer moved
                // since the last move.
                UpdateScrollOffset(_scroll.HorizontalOffset - (pan.X - _panPoint.X), _scroll.VerticalOffset - (pan.Y - _panPoint.Y));
                _panPoint = pan;
            }
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            _surface.ReleaseMouseCapture();
            // Polylines and polygons stay open after release; only a double click ends them.
            if (_drawing != null && !IsDrawnByClicks(_drawing))
            {
                FinishDrawing();
            }
            // A press that moved nothing raises no event.
            if (_moving != null && _moved)
            {
                _moving.RaiseLastROIDrawEvent(SelectionEventTool);
                ROIChangedByUser?.Invoke(_descriptorBeforeMove, LastEvent);
            }
            _moving = null;
        }

        #endregion
    }
}
