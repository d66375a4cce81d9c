/*
 * Connects a display control model to the WPF DisplayControl that shows it in the designer, and
 * keeps the two in step in both directions. CreateView builds the control and attaches listeners
 * for palette, zoom, scroll offset and ROI collection changes, and each listener writes the new
 * value back into the model inside a transaction. In the other direction, SetProperty pushes model
 * property changes into the control and refreshes the image once for any property that affects
 * rendering. Two shared flags stop ROI edits from cycling between the view and the model.
 * OnRunFinished copies the runtime control's state into the model after a run, Removed frees the
 * images keyed on the control's GUID, and the provider registers this view model for the model
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Core;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;
using NationalInstruments.VI.Design;
using NationalInstruments.ContextualHelp;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.DynamicProperties;
using System.Windows.Controls;
using Bitmap = System.Drawing.Bitmap;
using System.Drawing.Imaging;
using System.Collections.Specialized;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Defines a DisplayControl view model interface to respond to changes in the display control.
    /// </summary>
    public class DisplayControlViewModel : VisualViewModel, IRunnableUIViewModel, IClusterable
    {
        /// <summary>
        /// Each listener is created in CreateView and watches one dependency property on the view
        /// it builds. Its handler mirrors that property into the model.
        /// </summary>
        private DependencyPropertyListener _paletteChangedListener;
        private DependencyPropertyListener _zoomToFitModeChangedListener;
        private DependencyPropertyListener _zoomLevelChangedListener;
        private DependencyPropertyListener _verticalScrollBarOffsetListener;
        private DependencyPropertyListener _horizontalScrollBarOffsetListener;
        /// <summary>
        /// True only while OnROIGroupChanged runs. SetProperty checks it so ROI data that came from
        /// this control's own ROI group is not serialized back into the control.
        /// </summary>
        private bool inROIGroupChangedEvent = false;
        /// <summary>
        /// True only while SetProperty applies ROIDescriptorData from the model. OnROIGroupChanged
        /// checks it and skips writing the descriptor back, because the model is already the source
        /// of that change.
        /// </summary>
        private bool roiUpdateFromModelInProgress = false;

        /// <summary>
        /// Initializes a new instance of DisplayControlViewModel class.
        /// </summary>
        /// <param name="model">The display control model that this view model is attached to.</param>
        public DisplayControlViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Runs the base removal first, then releases both kinds of images kept under the control's
        /// GUID. The GUID is the same one CreateView copied from the model.
        /// </summary>
        public override void Removed()
        {
            base.Removed();
            // The as-cast yields null when the proxied element is not a DisplayControl, and the
            // image disposal is skipped in that case.
            DisplayControl idc = ProxiedElement as DisplayControl;
            if (idc != null)
            {
                BitmapHelper.IDC_DisposeDFIRImages(idc.DisplayControlGUID);
                BitmapHelper.IDC_DisposeImageByName(idc.DisplayControlGUID);
            }
        }

        /// <summary>
        /// Create a view to be displayed by the designer.
        /// </summary>
        /// <returns>An object that will be used as the UIElement to display as the representation of the control instance. The object may either be a
        /// UIElement instance itself, or bindable to a UIElement in a view file that will be supplied as needed by the owning package.</returns>
        public override object CreateView()
        {
            // Builds a new control on every call. The listener fields are overwritten each time,
            // so they hold only the latest view's listeners.
            DisplayControl displayControl = new DisplayControl();
            // The cast assumes the model is a DisplayControlModel, which is the only model type
            // the provider below registers.
            DisplayControlModel dm = this.Model as DisplayControlModel;
            // The collection handler attaches a draw handler to each ROI element added later. It
            // also pushes the full ROI descriptor to the model.
            displayControl.ROIGroup.CollectionChanged += OnROIGroupChanged;
            // The GUID keys the image storage that Removed later disposes.
            displayControl.DisplayControlGUID = dm.IDCGUID;
            // Setting this attached property to true turns on the control's context menu.
            displayControl.SetValue(DisplayControlContextMenu.AttachContextMenuProperty, true);
            _paletteChangedListener = new DependencyPropertyListener(displayControl, DisplayControl.PaletteProperty);
            _paletteChangedListener.Changed += OnViewPaletteChanged;
            _zoomToFitModeChangedListener = new DependencyPropertyListener(displayControl, DisplayControl.ZoomToFitModeActiveProperty);
            _zoomToFitModeChangedListener.Changed += OnZoomToFitModeActiveChanged;
            _zoomLevelChangedListener = new DependencyPropertyListener(displayControl, DisplayControl.ZoomLevelProperty);
            _zoomLevelChangedListener.Changed += OnZoomLevelChanged;
            _verticalScrollBarOffsetListener = new DependencyPropertyListener(displayControl, DisplayControl.VerticalScrollBarOffsetProperty);
            _verticalScrollBarOffsetListener.Changed += OnVerticalScrollBarOffsetChanged;
            _horizontalScrollBarOffsetListener = new DependencyPropertyListener(displayControl, DisplayControl.HorizontalScrollBarOffsetProperty);
            _horizontalScrollBarOffsetListener.Changed += OnHorizontalScrollBarOffsetChanged;
            return displayControl;
        }

        /// <summary>
        /// Writes the palette picked in the view into the model. When the transaction manager
        /// requires an explicit transaction, the setter runs inside TransactTopLevel. Otherwise a
        /// transaction is opened here and committed.
        /// </summary>
        private void OnViewPaletteChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            DisplayControlModel dcModel = Model as DisplayControlModel;
            if (dcModel.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.RequiresExplicitTransaction)
            {
                dcModel.TransactionManager.TransactTopLevel("Change palette style", TransactionPurpose.User, () => { dcModel.Palette = (PaletteType)e.NewValue; });
            }
            else
            {
                // The using block disposes the transaction. Commit must run first for the palette
                // change to be kept.
                using (var activeTransaction = dcModel.TransactionManager.BeginTransaction("Change palette style", TransactionPurpose.User))
                {
                    dcModel.Palette = (PaletteType)e.NewValue;
                    activeTransaction.Commit();
                }
            }
        }

        /// <summary>
        /// Unlike the palette handler, this one lets TransactWhenPossible choose how the
        /// transaction is created. The same pattern is used for zoom level and both scroll offsets.
        /// </summary>
        private void OnZoomToFitModeActiveChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            DisplayControlModel dcModel = Model as DisplayControlModel;
            dcModel.TransactionManager.TransactWhenPossible("Updating ZoomToFit Mode Top Level", TransactionPurpose.User, () => dcModel.ZoomToFitModeActive = (bool)e.NewValue);
        }

        private void OnZoomLevelChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            DisplayControlModel dcModel = Model as DisplayControlModel;
            dcModel.TransactionManager.TransactWhenPossible("Updating Zoom Level Top Level", TransactionPurpose.User, () => dcModel.ZoomLevel = (double)e.NewValue);
        }

        private void OnHorizontalScrollBarOffsetChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            DisplayControlModel dcModel = Model as DisplayControlModel;
            dcModel.TransactionManager.TransactWhenPossible("Updating Horizontal ScrollBar Offset Top Level", TransactionPurpose.User, () => dcModel.HorizontalScrollBarOffset = (double)e.NewValue);
        }

        private void OnVerticalScrollBarOffsetChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            DisplayControlModel dcModel = Model as DisplayControlModel;
            dcModel.TransactionManager.TransactWhenPossible("Updating Vertical ScrollBar Offset Top Level", TransactionPurpose.User, () => dcModel.VerticalScrollBarOffset = (double)e.NewValue);
        }

        /// <summary>
        /// Keeps the per-element draw handlers matched to the ROI group's current members. It also
        /// writes a descriptor of the whole group into the model, unless the change came from the
        /// model.
        /// </summary>
        private void OnROIGroupChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This flag tells SetProperty not to reapply ROI data to this control while the model
            // update below is running.
            inROIGroupChangedEvent = true;

            DisplayControl displayControl = ProxiedElement as DisplayControl;
            DisplayControlModel dcModel = Model as DisplayControlModel;
            // The descriptor is read once at entry, and that snapshot is what the lambda writes
            // into the model.
            Legacy.ROIDescriptor desc = displayControl.GetLegacyROIDescriptor();
            // Replace appears in both branches. New items gain the handler and the replaced items
            // lose it, so no element is subscribed twice.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (ROIElement item in e.NewItems)
                {
                    item.LastROIDrawEvent += OnROIElementChanged;
                }
            }
            if ((e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace) && e.OldItems != null)
            {
                foreach (ROIElement item in e.OldItems)
                {
                    item.LastROIDrawEvent -= OnROIElementChanged;
                }
            }
            // This is skipped while SetProperty is applying model ROI data, which keeps that
            // update from bouncing back into the model.
            if (dcModel != null && !roiUpdateFromModelInProgress)
                dcModel.TransactionManager.TransactWhenPossible("Updating ROI Changes as Top Level", TransactionPurpose.User, () => dcModel.ROIDescriptorData = desc);
            inROIGroupChangedEvent = false;
        }

        /// <summary>
        /// Raised when an individual ROI element finishes a draw. The whole group's descriptor is
        /// snapshotted and committed in its own transaction, not just the element that changed.
        /// </summary>
        private void OnROIElementChanged(object sender, Legacy.LastEventArgs e)
        {
            DisplayControl displayControl = ProxiedElement as DisplayControl;
            DisplayControlModel dcModel = Model as DisplayControlModel;
            Legacy.ROIDescriptor desc = displayControl.GetLegacyROIDescriptor();
            using (var activeTransaction = dcModel.TransactionManager.BeginTransaction("Updating ROI Changes", TransactionPurpose.User))
            {
                dcModel.ROIDescriptorData = desc;
                activeTransaction.Commit();
            }
        }

        /// <summary>
        /// Handle a view model setting a view property.
        /// </summary>
        /// <param name="identifier">The identifier of the property.</param>
        /// <param name="value">The value to set the property to.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // This is a direct cast, so a proxied element of another type throws here.
            var wpfControl = (DisplayControl)ProxiedElement;
            // Collects whether any handled property affects the rendered image, so the display is
            // refreshed once after the switch rather than in each case.
            bool UpdateDisplayFlag = false;
            switch (identifier.Name)
            {
                case "BackgroundFillStyle":
                    wpfControl.BackgroundFillStyle = (BackgroundFillStyle)value;
                    break;
                case "BackgroundHatchStyle":
                    wpfControl.BackgroundHatchStyle = (BackgroundHatchStyle)value;
                    break;
                case "BackgroundSolidFillColor":
                    // The stored value is an SMColor, and it is converted to a WPF Color through
                    // the explicit cast.
                    wpfControl.BackgroundSolidFillColor = (Color)(SMColor)value;
                    break;
                case "BackgroundHatchForegroundColor":
                    wpfControl.BackgroundHatchForegroundColor = (Color)(SMColor)value;
                    break;
                case "BackgroundHatchBackgroundColor":
                    wpfControl.BackgroundHatchBackgroundColor = (Color)(SMColor)value;
                    break;
                case "ROIColor":
                    // The model stores the ROI colour as a brush. It is turned into a WPF brush
                    // for the normal ROI drawing.
                    wpfControl.ROINormalBrush = ((SMBrush)value).ToBrush();
                    break;
                case "ROIGridSizeX":
                    wpfControl.ROIGridSizeX = (UInt32)value;
                    break;
                case "ROIGridSizeY":
                    wpfControl.ROIGridSizeY = (UInt32)value;
                    break;
                case "ROIDescriptorData":
                    // The flag is raised around the assignment below, so any ROI group change
                    // raised while it runs sees the flag and skips writing back to the model. When
                    // this call arrives while OnROIGroupChanged is still running, the control
                    // already holds this data and it is not reapplied.
                    UpdateDisplayFlag = true;
                    roiUpdateFromModelInProgress = true;
                    if (!inROIGroupChangedEvent)
                    {
                        wpfControl.ROIDataUpdater = Legacy.SerializeROIDescriptor((Legacy.ROIDescriptor)value);
                    }
                    roiUpdateFromModelInProgress = false;
                    break;
                case "Palette":
                    wpfControl.Palette = (PaletteType)value;
                    UpdateDisplayFlag = true;
                    break;
                case "MaxContourCount":
                    wpfControl.MaxContourCount = (UInt32)value;
                    break;
                case "HorizontalScrollbarVisibility":
                    // A true value maps to Visible and false maps to Hidden. Auto is never
                    // produced here.
                    wpfControl.HorizontalScrollBarVisibility = ((bool)value) ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden;
                    break;
                case "VerticalScrollbarVisibility":
                    wpfControl.VerticalScrollBarVisibility = ((bool)value) ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden;
                    break;
                case "DisplayMappingConversionMethod":
                    wpfControl.DisplayMappingConversionMethod = (DisplayMappingConversionMethodChoice)value;
                    UpdateDisplayFlag = true;
                    break;
                case "DisplayMappingApplyWhenBitDepthZero":
                    wpfControl.DisplayMappingApplyWhenBitDepthZero = (bool)value;
                    UpdateDisplayFlag = true;
                    break;
                case "DisplayMappingDownshiftLSB":
                    wpfControl.DisplayMappingDownshiftLSB = (Int32)value;
                    // The refresh happens only when MSB minus LSB is 7, an eight-bit window. For
                    // example, LSB 4 with MSB 11 gives 7 and refreshes. LSB 4 while MSB is still 8
                    // gives 4, so nothing refreshes until the other bound catches up.
                    if ((wpfControl.DisplayMappingDownshiftMSB - wpfControl.DisplayMappingDownshiftLSB) == 7)
                    {
                        UpdateDisplayFlag = true;
                    }
                    break;
                case "DisplayMappingDownshiftMSB":
                    wpfControl.DisplayMappingDownshiftMSB = (Int32)value;
                    if ((wpfControl.DisplayMappingDownshiftMSB - wpfControl.DisplayMappingDownshiftLSB) == 7)
                    {
                        UpdateDisplayFlag = true;
                    }
                    break;
                case "DisplayMappingGivenRangeMapToZero":
                    wpfControl.DisplayMappingGivenRangeMapToZero = (Int32)value;
                    UpdateDisplayFlag = true;
                    break;
                case "DisplayMappingGivenRangeMapTo255":
                    wpfControl.DisplayMappingGivenRangeMapTo255 = (Int32)value;
                    UpdateDisplayFlag = true;
                    break;
                case "DisplayMappingGivenPercentageMapToZero":
                    wpfControl.DisplayMappingGivenPercentageMapToZero = (Int32)value;
                    UpdateDisplayFlag = true;
                    break;
                case "DisplayMappingGivenPercentageMapTo255":
                    wpfControl.DisplayMappingGivenPercentageMapTo255 = (Int32)value;
                    UpdateDisplayFlag = true;
                    break;
                case "IDCGUID":
                    wpfControl.DisplayControlGUID = (string)value;
                    break;
                // Nothing is copied to the control here. A change to this counter only forces the
                // image refresh below.
                case "UpdateImageUsingCounter":
                    UpdateDisplayFlag = true;
                    break;
                case "UserDefinedPalette8BitData":
                    wpfControl.UserDefinedPalette8Bit = (RGB[])value;
                    UpdateDisplayFlag = true;
                    break;
                case "UserDefinedPalette16BitData":
                    wpfControl.UserDefinedPalette16Bit = (RGB[])value;
                    UpdateDisplayFlag = true;
                    break;
                case "ZoomLevel":
                    wpfControl.ZoomLevel = (double)value;
                    break;
                case "ZoomToFitModeActive":
                    wpfControl.ZoomToFitModeActive = (bool)value;
                    break;
                case "HorizontalScrollBarOffset":
                    wpfControl.HorizontalScrollBarOffset = (double)value;
                    break;
                case "VerticalScrollBarOffset":
                    wpfControl.VerticalScrollBarOffset = (double)value;
                    break;
                default:
                    // Properties not handled above are passed to the base view model.
                    base.SetProperty(identifier, value);
                    break;
            }
            if (UpdateDisplayFlag)
                wpfControl.RefreshDisplayControl(false);
        }
        /// <summary>
        /// Creates commands for Design View used to manage the selected view model.
        /// </summary>
        /// <param name="context">The context which provides access to attributes defining available commands.</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            // Builds the configuration pane. The display-specific content comes first, followed by
            // groups for visual style, layout, behavior, documentation and programming assistance.
            // Each using block closes its group.
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                DisplayControlCommands.AddDisplayControlContent(context);
                using (context.AddGroup(ConfigurationPaneCommands.VisualStyleGroupCommand))
                {
                    LabelCommands.AddLabelEditing(context);
                }
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    SizeEditorHelpers.AddSizeEditor(context);
                }
                using (context.AddGroup(ConfigurationPaneCommands.BehaviorGroupCommand))
                {
                    context.Add(ControlStateCommand);
                    // This group nests inside Behavior and holds the connector pane entries after
                    // a separator.
                    using (context.AddGroup(IconAndConnectorPaneDocumentEditViewModel.ConnectionHeaderCommand))
                    {
                        context.Add(CommandHelpers.SeparatorItem);
                        context.Add(DataItemCommands.OnConnectorPaneCommand, CheckBoxFactory.ForConfigurationPane);
                        context.Add(IconAndConnectorPaneDocumentEditViewModel.EditConnectorPaneCommand);
                    }
                }
                
                PanelSelectionCommandContentHelper.AddUserCreatedDocumentationIfNeeded(context);

                // documentation
                using (context.AddGroup(ConfigurationPaneCommands.DocumentationGroupCommand, WrapPanelLayoutFactory.ForConfigurationPane))
                {
                    context.Add(HelpCommonHelpers.ContextHelpNoToggleCommand);
                    context.Add(HelpCommonHelpers.ReferenceHelpCommand);
                }
                // programming assistance
                using (context.AddGroup(ConfigurationPaneCommands.ProgrammingAssistanceGroupCommand))
                {
                    // The Contains check keeps the control reference command from being added
                    // twice when earlier content already added it.
                    if (!context.CurrentCommands.Contains(ControlReferenceCommands.CreateControlReferenceCommand))
                    {
                        context.Add(ControlReferenceCommands.CreateControlReferenceCommand);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the runtime control's final state into the design model after a run, so the
        /// designer shows what the run ended with. The ROI descriptor and the user palettes go
        /// through TransactWhenPossible. The remaining properties are assigned to the model
        /// directly.
        /// </summary>
        public void OnRunFinished(PlatformVisual runtimeVisual)
        {
            DisplayControlModel dcModel = (this.Model as DisplayControlModel);
            DisplayControl runtimeDisplayControl = (DisplayControl)runtimeVisual;
            
            // The counter is read from the runtime control. The UpdateImageUsingCounter case in
            // SetProperty only triggers a refresh, so this value is what redraws the design image.
            dcModel.UpdateImageUsingCounter = DisplayControl.GetUpdateImageControl(runtimeDisplayControl);
            
            dcModel.TransactionManager.TransactWhenPossible("Updating ROI Changes as Top Level", TransactionPurpose.User,
                () => dcModel.ROIDescriptorData = runtimeDisplayControl.GetLegacyROIDescriptor());
            
            dcModel.TransactionManager.TransactWhenPossible("Updating UserDefinedPalette8bit Changes as Top Level", TransactionPurpose.User,
                () => dcModel.UserDefinedPalette16BitData = runtimeDisplayControl.UserDefinedPalette16Bit);
            
            dcModel.TransactionManager.TransactWhenPossible("Updating UserDefinedPalette16bit Changes as Top Level", TransactionPurpose.User,
                () => dcModel.UserDefinedPalette8BitData = runtimeDisplayControl.UserDefinedPalette8Bit);
            dcModel.Palette = runtimeDisplayControl.Palette;

            dcModel.ZoomLevel = runtimeDisplayControl.ZoomLevel;
            dcModel.ZoomToFitModeActive = runtimeDisplayControl.ZoomToFitModeActive;

            dcModel.DisplayMappingApplyWhenBitDepthZero = runtimeDisplayControl.DisplayMappingApplyWhenBitDepthZero;
            // Only the parameters of the active conversion method are copied, and the others keep
            // their design-time values. The method itself is assigned after its parameters.
            switch (runtimeDisplayControl.DisplayMappingConversionMethod)
            {
                case DisplayMappingConversionMethodChoice.DownshiftDisplayMapping:
                    dcModel.DisplayMappingDownshiftLSB = runtimeDisplayControl.DisplayMappingDownshiftLSB;
                    dcModel.DisplayMappingDownshiftMSB = runtimeDisplayControl.DisplayMappingDownshiftMSB;
                    break;
                case DisplayMappingConversionMethodChoice.GivenPercentageDisplayMapping:
                    dcModel.DisplayMappingGivenPercentageMapToZero = runtimeDisplayControl.DisplayMappingGivenPercentageMapToZero;
                    dcModel.DisplayMappingGivenPercentageMapTo255 = runtimeDisplayControl.DisplayMappingGivenPercentageMapTo255;
                    break;
                case DisplayMappingConversionMethodChoice.GivenRangeDisplayMapping:
                    dcModel.DisplayMappingGivenRangeMapToZero = runtimeDisplayControl.DisplayMappingGivenRangeMapToZero;
                    dcModel.DisplayMappingGivenRangeMapTo255 = runtimeDisplayControl.DisplayMappingGivenRangeMapTo255;
                    break;
            }
            dcModel.DisplayMappingConversionMethod = runtimeDisplayControl.DisplayMappingConversionMethod;

            // Both Auto and Visible map to true, and anything else maps to false. Because
            // SetProperty maps true back to Visible, a runtime Auto setting returns to the
            // designer as Visible.
            if (runtimeDisplayControl.HorizontalScrollBarVisibility == ScrollBarVisibility.Auto || runtimeDisplayControl.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible)
            {
                dcModel.HorizontalScrollbarVisibility = true;
            }
            else
            {
                dcModel.HorizontalScrollbarVisibility = false;
            }
            if (runtimeDisplayControl.VerticalScrollBarVisibility == ScrollBarVisibility.Auto || runtimeDisplayControl.VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
            {
                dcModel.VerticalScrollbarVisibility = true;
            }
            else
            {
                dcModel.VerticalScrollbarVisibility = false;
            }
            dcModel.Palette = runtimeDisplayControl.Palette;
            dcModel.ROIColor = SMBrush.FromBrush(runtimeDisplayControl.ROINormalBrush);
            dcModel.ROIGridSizeX = runtimeDisplayControl.ROIGridSizeX;
            dcModel.ROIGridSizeY = runtimeDisplayControl.ROIGridSizeY;

            dcModel.HorizontalScrollBarOffset = runtimeDisplayControl.HorizontalScrollBarOffset;
            dcModel.VerticalScrollBarOffset = runtimeDisplayControl.VerticalScrollBarOffset;

            // ProxiedElement is the design-time control, which is separate from the runtime
            // visual. It receives the final scroll offsets directly, and the runtime image is
            // copied into it by its image pointer.
            DisplayControl idc = (this.ProxiedElement as DisplayControl);
            if (idc != null)
            {
                idc.UpdateScrollOffset(runtimeDisplayControl.HorizontalScrollBarOffset, runtimeDisplayControl.VerticalScrollBarOffset);
                BitmapHelper.IDC_CopyImage2(runtimeDisplayControl.IDCGUIDImagePtr, idc.IDCGUIDImagePtr);
            }
        }
        /// <summary>
        /// Always false, so this control is reported as not clusterable.
        /// </summary>
        public bool IsClusterable
        {
            get { return false; }
        }

        /// <summary>
        /// Yields a single icon image, loaded from the plugin's palette icon resource.
        /// </summary>
        public override IEnumerable<NineGridData> IconData
        {
            get
            {
                yield return NodeConfigurationHelper.GetImageData("/NationalInstruments.VisionCommon.Display.Palette.Plugin;component/Resources/PaletteIcon.xml", this);
            }
        }

    }

    /// <summary>
    /// Provides an instance of the DisplayControlViewModel class.
    /// </summary>
    [NationalInstruments.Shell.ExportProvideViewModels(typeof(NationalInstruments.Shell.DocumentEditControl))]
    public class DisplayControlViewModelProvider : NationalInstruments.Shell.ViewModelProvider
    {
        /// <summary>
        /// Overridden. Adds the <see cref="DisplayControlModel"/> type as a supported viewable type.
        /// </summary>
        protected override void AddSupportedModels()
        {
            // Creates a DisplayControlViewModel for each DisplayControlModel element that the
            // document edit control displays.
            AddSupportedModel<DisplayControlModel>(e => new DisplayControlViewModel(e));
        }
    }
}
