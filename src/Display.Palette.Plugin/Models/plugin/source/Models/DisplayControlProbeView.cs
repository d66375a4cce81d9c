/*
 * Builds and drives an image probe window: a WPF grid holding a DisplayControl, an
 * ImageInformationControl under it and a ToolbarControl to its left. DisplayControlProbeView is
 * exported through MEF as an IDataViewWithValueProcessor. It creates the three controls with the
 * static helper factories, links them with bindings, attaches a palette context menu, and wraps
 * them in the grid it exposes as View. The display control's width and height are bound to the
 * grid's actual size through two converters, which subtract the toolbar width and the info-panel
 * height. After BindToViewModel, each ProcessedValue change copies the image pointer, GUID and
 * counter from a PointerCounter into the display control.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using NationalInstruments.Core;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.VI.Design;

namespace NationalInstruments.VisionCommon.Models.plugin.source.Models
{
    /// <summary>
    /// The factories and the binding methods are static. SetUpContextMenu needs an instance because
    /// it registers the instance method HandleCreateContextMenu.
    /// </summary>
    internal class DisplayControlProbeViewHelper
    {
        /// <summary>
        /// Lays the controls out in a 2x2 grid: column 0 sizes to the toolbar and column 1 takes
        /// the rest of the width; row 0 takes the rest of the height and row 1 sizes to the info
        /// panel. The toolbar gets no row or column, so it falls into the WPF default cell (0,0).
        /// The grid's initial and maximum sizes are sums of the children's fixed values, so they
        /// are read here, before BindDisplaySizeToProbeParentSize replaces the display control's
        /// local Width and Height with bindings.
        /// </summary>
        internal static Grid SetUpProbeView(DisplayControl displayControl,
            ImageInformationControl imageInformationControl, ToolbarControl toolbarControl)
        {
            var probeView = new Grid
            {
                Height = displayControl.Height + imageInformationControl.Height,
                Width = displayControl.Width + toolbarControl.Width,
                MaxHeight = displayControl.MaxHeight + imageInformationControl.MaxHeight,
                MaxWidth = displayControl.MaxWidth + toolbarControl.MaxWidth
            };
            var imageInfoControlColumn = new ColumnDefinition {Width = GridLength.Auto};
            var displayControlColumn = new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)};
            var displayControlRow = new RowDefinition {Height = new GridLength(1, GridUnitType.Star)};
            var imageInfoControlRow = new RowDefinition {Height = GridLength.Auto};
            probeView.ColumnDefinitions.Add(imageInfoControlColumn);
            probeView.ColumnDefinitions.Add(displayControlColumn);
            probeView.RowDefinitions.Add(displayControlRow);
            probeView.RowDefinitions.Add(imageInfoControlRow);
            // Bind display control to probe views width and height minus fixed widths for the other controls
            BindDisplaySizeToProbeParentSize(displayControl, probeView);
            // The display stays in row 0 of column 1, and the info panel goes to row 1 of the same
            // column, directly under the image.
            Grid.SetColumn(displayControl, 1);
            Grid.SetRow(imageInformationControl, 1);
            Grid.SetColumn(imageInformationControl, 1);
            probeView.Children.Add(displayControl);
            probeView.Children.Add(imageInformationControl);
            probeView.Children.Add(toolbarControl);

            return probeView;
        }

        /// <summary>
        /// Shows only the zoom, pan and save-image buttons; selection and every ROI tool, clear
        /// included, are hidden. Width and MaxWidth are both the fixed toolbar width, the same
        /// value the width converter takes off the grid width.
        /// </summary>
        internal static ToolbarControl SetUpToolbarControl()
        {
            return new ToolbarControl
            {
                Visibility = Visibility.Visible,
                ZoomInVisibility = Visibility.Visible,
                ZoomOutVisibility = Visibility.Visible,
                ZoomToFitVisibility = Visibility.Visible,
                ZoomToOneHundredVisibility = Visibility.Visible,
                ZoomRectangularSelectionVisibility = Visibility.Visible,
                SelectionVisibility = Visibility.Hidden,
                PanVisibility = Visibility.Visible,
                PointROIVisibility = Visibility.Hidden,
                LineROIVisibility = Visibility.Hidden,
                RectangleROIVisibility = Visibility.Hidden,
                RotatedRectangleROIVisibility = Visibility.Hidden,
                PolylineROIVisibility = Visibility.Hidden,
                PolygonROIVisibility = Visibility.Hidden,
                FreehandROIVisibility = Visibility.Hidden,
                ClosedFreehandROIVisibility = Visibility.Hidden,
                EllipseROIVisibility = Visibility.Hidden,
                AnnulusROIVisibility = Visibility.Hidden,
                ClearROIVisibility = Visibility.Hidden,
                SaveImageVisibility = Visibility.Visible,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Width = ImageDisplayProbeDimensions.ToolbarWidth,
                MaxWidth = ImageDisplayProbeDimensions.ToolbarWidth
            };
        }

        /// <summary>
        /// Height and MaxHeight are both the info-panel height that DisplayProbeHeightConverter
        /// subtracts, so the auto-sized row 1 and the display area together fill the grid height.
        /// </summary>
        internal static ImageInformationControl SetUpImageInformationControl()
        {
            return new ImageInformationControl
            {
                Visibility = Visibility.Visible,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                BorderThickness = new Thickness(),
                Resources =
                    new ResourceDictionary(),
                Height = ImageDisplayProbeDimensions.InfoHeight,
                MaxHeight = ImageDisplayProbeDimensions.InfoHeight
            };
        }

        /// <summary>
        /// The initial Width and Height only size the grid in SetUpProbeView, since the bindings
        /// set there then drive both properties. Scroll bars are always shown, and the image area
        /// is painted with the default hatch brush.
        /// </summary>
        internal static DisplayControl SetUpDisplayControl()
        {
            return new DisplayControl
            {
                Height = ImageDisplayProbeDimensions.ImageDisplayHeight,
                Width = ImageDisplayProbeDimensions.ImageDisplayWidth,
                MaxHeight = ImageDisplayProbeDimensions.ImageDisplayMaxHeight,
                MaxWidth = ImageDisplayProbeDimensions.ImageDisplayMaxWidth,
                VerticalScrollBarVisibility = ScrollBarVisibility.Visible,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Visible,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                ImageAreaBackground = HatchBrushes.GetDefaultHatch()
            };
        }

        /// <summary>
        /// Binds the display control's Width and Height one-way to the grid's ActualWidth and
        /// ActualHeight, so the display follows each new layout of the grid. The converters take
        /// the space for the toolbar and the info panel off those sizes.
        /// </summary>
        private static void BindDisplaySizeToProbeParentSize(DisplayControl displayControl, Grid probeView)
        {
            var displayControlWidthBinding =
                new Binding("ActualWidth")
                {
                    Mode = BindingMode.OneWay,
                    Source = probeView,
                    Converter = new DisplayProbeWidthConverter()
                };
            displayControl.SetBinding(FrameworkElement.WidthProperty, displayControlWidthBinding);
            var displayControlHeightBinding =
                new Binding("ActualHeight")
                {
                    Mode = BindingMode.OneWay,
                    Source = probeView,
                    Converter = new DisplayProbeHeightConverter()
                };
            displayControl.SetBinding(FrameworkElement.HeightProperty, displayControlHeightBinding);
        }

        /// <summary>
        /// Turns on the display control's context-menu attachment and registers
        /// HandleCreateContextMenu to supply the menu entries.
        /// </summary>
        internal void SetUpContextMenu(DisplayControl displayControl)
        {
            DisplayControlContextMenu.SetAttachContextMenu(displayControl, true);
            ContextMenuSupport.AddCreateContextMenuHandler(displayControl, HandleCreateContextMenu);
        }

        /// <summary>
        /// Ignores events whose arguments are not CreateContextMenuRoutedEventArgs or whose sender
        /// is not a DisplayControl. Otherwise it clears any entries already present and rebuilds
        /// the menu in a fixed order: eleven palette choices (six standard, then five 16-bit), save
        /// image, zoom to fit, and a trailing separator.
        /// </summary>
        private void HandleCreateContextMenu(object sender, RoutedEventArgs e)
        {
            var eventArgs = e as CreateContextMenuRoutedEventArgs;
            if (eventArgs == null) return;
            var displayControl = sender as DisplayControl;
            if (displayControl == null) return;
            eventArgs.Clear();
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Grayscale", PaletteType.Grayscale));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Binary", PaletteType.Binary));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Gradient", PaletteType.Gradient));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Rainbow", PaletteType.Rainbow));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Temperature", PaletteType.Temperature));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "User Defined", PaletteType.UserDefined));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Binary 16 Bit",
                PaletteType.Binary16Bit));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Gradient 16 Bit",
                PaletteType.Gradient16Bit));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Rainbow 16 Bit",
                PaletteType.Rainbow16Bit));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "Temperature 16 Bit",
                PaletteType.Temperature16Bit));
            eventArgs.Add(new GenericPaletteContextMenuCommand(displayControl, "User Defined 16 Bit",
                PaletteType.UserDefined16Bit));
            eventArgs.Add(new SaveImageContextMenuCommand(displayControl));
            eventArgs.Add(new ZoomToFitContextMenuCommand(displayControl));
            eventArgs.Add(CommandHelpers.SeparatorItem);
        }

        /// <summary>
        /// A Binding with a Source and no path resolves to the source object itself, so the
        /// display's ImageInformationReference and ToolbarReference follow those control instances.
        /// The info panel's InfoPieces is read from the display control, and the display's
        /// SelectedTool follows the tool chosen on the toolbar.
        /// </summary>
        internal static void SetFollowerBindings(DisplayControl displayControl,
            ImageInformationControl imageInformationControl, ToolbarControl toolbarControl)
        {
            var displayControlImageInformationReferenceBinding = new Binding
            {
                Source = imageInformationControl
            };
            displayControl.SetBinding(DisplayControl.ImageInformationReferenceProperty,
                displayControlImageInformationReferenceBinding);
            var imageInformationControlPixelColorInformationBinding = new Binding("InfoPieces")
            {
                Source = displayControl
            };
            imageInformationControl.SetBinding(ImageInformationControl.InfoPiecesProperty,
                imageInformationControlPixelColorInformationBinding);
            var displayControlToolbarReferenceBinding = new Binding
            {
                Source = toolbarControl
            };
            displayControl.SetBinding(DisplayControl.ToolbarReferenceProperty, displayControlToolbarReferenceBinding);
            var displayControlSelectedToolBinding = new Binding("SelectedTool")
            {
                Source = toolbarControl
            };
            displayControl.SetBinding(DisplayControl.SelectedToolProperty, displayControlSelectedToolBinding);
        }
    }

    /// <summary>
    /// Gives the display width as the grid's ActualWidth minus the toolbar width; null passes
    /// through as null. A width below the toolbar width is not reduced, and the toolbar width is
    /// returned instead. For example, were ToolbarWidth 40, an ActualWidth of 300 gives 260, 50
    /// gives 10, and 25 gives 40.
    /// </summary>
    internal class DisplayProbeWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // As we are binding to the size of the probeview(parent), we need to be slighty smaller for the display control
            // to make room for the imageInformationControl and toolbarControl
            if (value == null) return null;
            return (double) value >= ImageDisplayProbeDimensions.ToolbarWidth ? (double) value - ImageDisplayProbeDimensions.ToolbarWidth : ImageDisplayProbeDimensions.ToolbarWidth;
        }

        /// <summary>
        /// Both converters are used only by one-way bindings, so converting back is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Same rule as the width converter, applied to ActualHeight with the info-panel height: were
    /// InfoHeight 30, an ActualHeight of 400 gives 370 and 20 gives 30.
    /// </summary>
    internal class DisplayProbeHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // As we are binding to the size of the probeview(parent), we need to be slighty smaller for the display control
            // to make room for the imageInformationControl and toolbarControl
            if (value == null) return null;
            return (double) value >= ImageDisplayProbeDimensions.InfoHeight ? (double) value - ImageDisplayProbeDimensions.InfoHeight : ImageDisplayProbeDimensions.InfoHeight;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Every size property reads and writes the outer grid, and View returns that same grid.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IDataViewWithValueProcessor))]
    internal class DisplayControlProbeView: IDataViewWithValueProcessor
    {
        /// <summary>
        /// Root grid built in the constructor. ProbePropertyChanged looks up the display control
        /// among its children, since no field keeps it.
        /// </summary>
        private readonly Grid _displayControlView;
        /// <summary>
        /// Serializes ProbePropertyChanged so two ProcessedValue notifications cannot interleave
        /// their writes to the display control.
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// The three controls are created first, then referenced and bound to each other and given
        /// the context menu and data-context hook. Only then are they placed in the grid, whose
        /// size comes from their fixed sizes.
        /// </summary>
        public DisplayControlProbeView()
        {
            var probeViewHelper = new DisplayControlProbeViewHelper();
            var displayControl = DisplayControlProbeViewHelper.SetUpDisplayControl();
            var imageInformationControl = DisplayControlProbeViewHelper.SetUpImageInformationControl();
            var toolbarControl = DisplayControlProbeViewHelper.SetUpToolbarControl();
            // Sets the references directly; SetFollowerBindings then binds these same properties
            // to the same controls.
            displayControl.ImageInformationReference = imageInformationControl;
            displayControl.ToolbarReference = toolbarControl;
            DisplayControlProbeViewHelper.SetFollowerBindings(displayControl, imageInformationControl, toolbarControl);
            probeViewHelper.SetUpContextMenu(displayControl);
            displayControl.DataContextChanged += DisplayControlOnDataContextChanged;
            _displayControlView = DisplayControlProbeViewHelper.SetUpProbeView(displayControl, imageInformationControl, toolbarControl);
        }

        /// <summary>
        /// Acts only when the new data context is a VIProbeViewModel that already holds a processed
        /// value, copying its probe-image GUID and pointer into the display control. It casts
        /// ProcessedValue straight to PointerCounter and leaves the update counter alone.
        /// </summary>
        private void DisplayControlOnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var displayControl = sender as DisplayControl;
            var probeViewModel = dependencyPropertyChangedEventArgs.NewValue as VIProbeViewModel;
            // When the probe is opened the first time the DisplayControlGUID has not change image as 
            // it is set to Guid.Empty, so we must therefore set it here
            if (displayControl != null && probeViewModel?.ProcessedValue != null)
            {
                displayControl.DisplayControlGUID = ((ImaqDataValueProcessor.PointerCounter)probeViewModel.ProcessedValue).ProbeImageGuid;
                displayControl.IDCGUIDImagePtr = ((ImaqDataValueProcessor.PointerCounter)probeViewModel.ProcessedValue).Ptr;
            }
        }

        public PlatformVisual View => _displayControlView;
        public double Width { get { return _displayControlView.Width; } set { _displayControlView.Width = value; }}
        public double Height { get { return _displayControlView.Height; } set { _displayControlView.Height = value; }}
        public double MinWidth { get { return _displayControlView.MinWidth; } set { _displayControlView.MinWidth = value; }}
        public double MinHeight { get { return _displayControlView.MinHeight; } set { _displayControlView.MinHeight = value; }}

        /// <summary>
        /// Casts the view model to INotifyPropertyChanged, so it must implement that interface; a
        /// second call adds a second subscription. The one-way binding is set on the outer grid and
        /// ties UpdateProbeImageUsingCounterProperty to ProcessedValue.
        /// </summary>
        public void BindToViewModel(IViewModel viewModel)
        { 
            // Listening for Property changed on new image so the probe window can be updated.
            ((INotifyPropertyChanged)viewModel).PropertyChanged += ProbePropertyChanged;

            View.SetBinding(DisplayControl.UpdateProbeImageUsingCounterProperty, new Binding { Mode = BindingMode.OneWay, Path = new PropertyPath("ProcessedValue", new object[0]), Source = viewModel });
        }

        /// <summary>
        /// Reacts only to ProcessedValue changes from a VIProbeViewModel whose value is a
        /// PointerCounter. Other property names, a null value, other value types and a grid with no
        /// DisplayControl child are all ignored.
        /// </summary>
        private void ProbePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            lock(_lock)
            {
                if (e.PropertyName == "ProcessedValue")
                {
                    var vm = sender as VIProbeViewModel;
                    var displayControl = VisualTreeWalker.OfType<DisplayControl>(_displayControlView.Children).FirstOrDefault();
                    if (vm?.ProcessedValue != null && displayControl != null)
                    {
                        var valueCounter = vm.ProcessedValue as ImaqDataValueProcessor.PointerCounter;
                        if (valueCounter != null)
                        {
                            // The counter is written last, after the pointer and GUID it goes with
                            // are in place.
                            displayControl.IDCGUIDImagePtr = valueCounter.Ptr;
                            displayControl.DisplayControlGUID = valueCounter.ProbeImageGuid;
                            displayControl.SetValue(DisplayControl.UpdateProbeImageUsingCounterProperty,
                                valueCounter.Counter);
                        }
                    }
                }
            }
        }
    }
}
