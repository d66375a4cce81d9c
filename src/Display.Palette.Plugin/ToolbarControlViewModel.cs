/*
 * Connects a toolbar model element to the WPF ToolbarControl that shows it, in both editor and
 * runtime views. CreateView builds the control and listens to its SelectedTool. SetProperty pushes
 * model changes onto the control's button visibilities and selected tool. OnSelectedToolChanged
 * writes the control's selection back into the model inside a transaction. When the
 * display-control link is set, the display view model is resolved through the model's leader, and
 * WPF bindings tie that display to this toolbar. After a run, OnRunFinished copies the runtime
 * control's state back into the model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Internal;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.ExecutionFramework;


namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// <see cref="ToolbarControlViewModel"/> is the view model for the Toolbar Control panel.
    /// It is used for editor and runtime views.
    /// </summary>
    public class ToolbarControlViewModel : VisualViewModel, IRunnableUIViewModel
    {
        /// <summary>
        /// Set by CreateView; each call overwrites it with a listener on the newly created control.
        /// </summary>
        DependencyPropertyListener _selectedToolChangedListener;

        /// <summary>
        /// Cache for DisplayViewModel, filled only when a non-null view model is found, so a
        /// missing leader is looked up again on the next access.
        /// </summary>
        private DisplayControlViewModel _displayViewModel;

        /// <summary>
        /// Gets whether the element can be deleted.
        /// </summary>
        public override bool CanDelete
        {
            get
            {
                // Always false, so the editor never offers to delete the toolbar, whatever the
                // model's state.
                return false;
            }
        }

        /// <summary>
        /// Gets whether the element can be copied.
        /// </summary>
        public override bool CanCopy
        {
            get
            {
                // Always false, so the toolbar is never copied on its own.
                return false;
            }
        }

        /// <summary>
        /// Gets whether the element is allowed to be reparented, whether copy/paste is allowed, and whether the
        /// Properties dialog can be used.
        /// </summary>
        public override bool Reparentable
        {
            get
            {
                // Always false, so the toolbar stays under its current parent and copy/paste and
                // the Properties dialog are unavailable.
                return false;
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="ToolbarControlViewModel"/> for the specified model.
        /// </summary>
        /// <param name="model">The model to proxy.</param>
        public ToolbarControlViewModel(Element model)
            : base(model)
        {
        }

        /// <summary>
        /// Creates the runtime view associated with the view-model.
        /// </summary>
        public override object CreateView()
        {
            ToolbarControl toolbarControl = new ToolbarControl();
            // Watches the control's SelectedTool dependency property, so a tool picked on the
            // toolbar reaches the model through OnSelectedToolChanged.
            _selectedToolChangedListener = new DependencyPropertyListener(toolbarControl, ToolbarControl.SelectedToolProperty);
            _selectedToolChangedListener.Changed += OnSelectedToolChanged;
            return toolbarControl;
        }

        /// <summary>
        /// Resolves the view model of the display control this toolbar follows. The model must
        /// implement IFollowerModel, or the member access on the null cast result throws. The
        /// leader is looked up through EditControl, which finds or creates its view model. The
        /// result stays null while there is no leader or no EditControl.
        /// </summary>
        protected DisplayControlViewModel DisplayViewModel
        {
            get
            {
                if (_displayViewModel != null)
                {
                    return _displayViewModel;
                }
                var leader = (Model as IFollowerModel).Leader;
                if (leader != null && EditControl != null)
                {
                    // The explicit cast throws if the leader's view model is not a
                    // DisplayControlViewModel.
                    _displayViewModel = (DisplayControlViewModel)EditControl.FindOrCreateViewModelForModel(null, leader);
                }
                    return _displayViewModel;
            }
            set
            {
                // Assigning null clears the cache, so the next get resolves the view model again
                // from the leader.
                _displayViewModel = value;
            }
        }

        /// <summary>
        /// Sets the value of the designated property on the item this view model proxies.
        /// </summary>
        /// <param name="identifier">The identifier of the property to change.</param>
        /// <param name="value">The new value of the property.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            // ProxiedElement is the created view; until a ToolbarControl exists, property changes
            // are dropped.
            ToolbarControl toolbarControl = ProxiedElement as ToolbarControl;
            if (toolbarControl == null)
            {
                return;
            }

            // Null values are ignored, which keeps the bool and ToolbarTool unboxing casts below
            // from failing; it also means base.SetProperty never receives null.
            if(value == null)
            {
                return;
            }

            // Cases are matched by the exact property name string; any name not listed falls
            // through to the base implementation.
            switch (identifier.Name)
            {
                // The value is not read here; setting this property only triggers linking the
                // display control to this toolbar.
                case "DisplayControlModel":
                    // With no leader or edit control yet, linking is skipped; it runs again the
                    // next time this property is set.
                    if (DisplayViewModel == null)
                    {
                        break;
                    }
                    // The display's view must exist first, or its ProxiedElement would not yet be
                    // a DisplayControl to bind.
                    UIViewModelHelpers.EnsureViewCreated(DisplayViewModel);
                    DisplayControl displayControl = DisplayViewModel.ProxiedElement as DisplayControl;
                    if (displayControl != null && toolbarControl!=null)
                    {
                        // A binding with no path and the toolbar as Source gives the display's
                        // ToolbarReference the toolbar control object itself.
                        Binding toolbarRef = new Binding();
                        toolbarRef.Source = toolbarControl;
                        displayControl.SetBinding(DisplayControl.ToolbarReferenceProperty, toolbarRef);
                    }

                    if (displayControl != null && toolbarControl != null)
                    {
                        // Binds the display's SelectedTool to the toolbar's SelectedTool, so the
                        // display follows the tool chosen on the toolbar.
                        Binding selectedToolRef = new Binding("SelectedTool");
                        selectedToolRef.Source = toolbarControl;
                        displayControl.SetBinding(DisplayControl.SelectedToolProperty, selectedToolRef);
                    }
                    break;
                case "ShowZoomIn":
                    // Each Show flag maps true to Visible and false to Collapsed, never Hidden, so
                    // hidden buttons take no layout space. A non-bool value throws on unboxing.
                    toolbarControl.ZoomInVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowZoomOut":
                    toolbarControl.ZoomOutVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowZoomToOneHundred":
                    toolbarControl.ZoomToOneHundredVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowZoomToFit":
                    toolbarControl.ZoomToFitVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowZoomRectangularSelection":
                    toolbarControl.ZoomRectangularSelectionVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowSelection":
                    toolbarControl.SelectionVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowPan":
                    toolbarControl.PanVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowPointROI":
                    toolbarControl.PointROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowLineROI":
                    toolbarControl.LineROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowRectangleROI":
                    toolbarControl.RectangleROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowRotatedRectangleROI":
                    toolbarControl.RotatedRectangleROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowPolylineROI":
                    toolbarControl.PolylineROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowPolygonROI":
                    toolbarControl.PolygonROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowFreehandROI":
                    toolbarControl.FreehandROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowClosedFreehandROI":
                    toolbarControl.ClosedFreehandROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowEllipseROI":
                    toolbarControl.EllipseROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowAnnulusROI":
                    toolbarControl.AnnulusROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowClearROI":
                    toolbarControl.ClearROIVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "ShowSaveImage":
                    toolbarControl.SaveImageVisibility = ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "SelectedTool":
                    // Setting the control's SelectedTool can raise the listener created in
                    // CreateView, which writes the value back into the model through
                    // OnSelectedToolChanged.
                    toolbarControl.SelectedTool = (ToolbarTool)value;
                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        private void OnSelectedToolChanged(object sender, DependencyPropertyListenerChangedEventArgs e)
        {
            // The model must be a ToolbarControlModel, or the TransactionManager access throws;
            // e.NewValue must unbox to ToolbarTool.
            var tcModel = Model as ToolbarControlModel;
            // With no transaction open, the change is made as a top-level user transaction.
            // Otherwise a nested transaction is begun and committed inside the current one.
            if (tcModel.TransactionManager.ShouldBeginTransaction() == BeginTransactionState.NotInTransaction)
            {
                tcModel.TransactionManager.TransactTopLevel("Change Selected Tool", TransactionPurpose.User, () =>
                {
                    tcModel.SelectedTool = (ToolbarTool)e.NewValue;
                });
                // Returns so the model is written only once, not again through the
                // nested-transaction path.
                return;
            }
            using (var transaction = tcModel.TransactionManager.BeginTransaction("Change Selected Tool", TransactionPurpose.User))
            {
                tcModel.SelectedTool = (ToolbarTool)e.NewValue;
                // The commit must come before the using block disposes the transaction.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Gets whether the designated element can be moved via the editor.
        /// </summary>
        public override bool Moveable
        {
            get
            {
                ToolbarControlModel model = Model as ToolbarControlModel;
                // The model must be a ToolbarControlModel; the toolbar can be moved only while the
                // model is not Locked.
                return !model.Locked;
            }
        }

        /// <summary>
        /// Adds the base commands first, then a configuration pane holding the toolbar-specific
        /// commands and a layout group with the size editor.
        /// </summary>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);
            using (context.AddConfigurationPaneContent())
            {
                ToolbarControlCommands.AddToolbarControlContent(context);
                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    SizeEditorHelpers.AddSizeEditor(context);
                }
            }
        }

        /// <summary>
        /// Pulls updated state from the run-time view of this view-model after the
        /// containing vi stops running.
        /// </summary>
        /// <remarks>
        /// When this method is called, you should update the properties registered
        /// for autoupdate to match their run-time states. Behavior is undefined if
        /// anything outside this method changes the run-time state (for example, by
        /// writing to shared variable).
        /// </remarks>
        /// <param name="runtimeVisual">
        /// The return value of this view-model's <see cref="IUIViewModel.CreateView"/>
        /// method or the initial value of this view-model's
        /// <see cref="IUIViewModel.View"/> property.
        /// </param>
        public void OnRunFinished(PlatformVisual runtimeVisual)
        {
            ToolbarControlModel toolbarControlModel = Model as ToolbarControlModel;
            // The runtime visual must be the ToolbarControl created by CreateView, or this cast
            // throws. If the model is not a ToolbarControlModel, nothing is copied.
            ToolbarControl toolbarControl = (ToolbarControl)runtimeVisual;
            if(toolbarControlModel != null)
            {
                // This reverses SetProperty's mapping: only Visible counts as shown, while both
                // Collapsed and Hidden become false.
                toolbarControlModel.ShowAnnulusROI = toolbarControl.AnnulusROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowClearROI = toolbarControl.ClearROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowClosedFreehandROI = toolbarControl.ClosedFreehandROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowEllipseROI = toolbarControl.EllipseROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowFreehandROI = toolbarControl.FreehandROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowLineROI = toolbarControl.LineROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowPan = toolbarControl.PanVisibility == Visibility.Visible;
                toolbarControlModel.ShowPointROI = toolbarControl.PointROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowPolygonROI = toolbarControl.PolygonROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowPolylineROI = toolbarControl.PolylineROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowRectangleROI = toolbarControl.RectangleROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowRotatedRectangleROI = toolbarControl.RotatedRectangleROIVisibility == Visibility.Visible;
                toolbarControlModel.ShowSaveImage = toolbarControl.SaveImageVisibility == Visibility.Visible;
                toolbarControlModel.ShowSelection = toolbarControl.SelectionVisibility == Visibility.Visible;
                toolbarControlModel.ShowZoomIn = toolbarControl.ZoomInVisibility == Visibility.Visible;
                toolbarControlModel.ShowZoomOut = toolbarControl.ZoomOutVisibility == Visibility.Visible;
                toolbarControlModel.ShowZoomToFit = toolbarControl.ZoomToFitVisibility == Visibility.Visible;
                toolbarControlModel.ShowZoomToOneHundred = toolbarControl.ZoomToOneHundredVisibility == Visibility.Visible;
                toolbarControlModel.ShowZoomRectangularSelection = toolbarControl.ZoomRectangularSelectionVisibility == Visibility.Visible;
                // The control's own visibility becomes the model's Visible flag; both Collapsed
                // and Hidden give false.
                if ((toolbarControl.Visibility == Visibility.Collapsed) || (toolbarControl.Visibility == Visibility.Hidden))
                {
                    toolbarControlModel.Visible = false;
                }
                else
                {
                    toolbarControlModel.Visible = true;
                }
                toolbarControlModel.SelectedTool = toolbarControl.SelectedTool;
            }
        }
    }
}
