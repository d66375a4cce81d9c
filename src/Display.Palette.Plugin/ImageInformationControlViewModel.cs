using System.Windows;
using System.Windows.Data;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The view-model for an <see cref="ImageInformationControlModel" />.
    /// </summary>
    public class ImageInformationControlViewModel : VisualViewModel, IRunnableUIViewModel
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageInformationControlViewModel"/> class.
        /// </summary>
        /// <param name="model">The model element.</param>
        public ImageInformationControlViewModel(Element model)
            : base(model)
        {
        }
        #endregion Constructor

        #region Overrides of BaseViewModel

        /// <summary>
        /// Gets whether the instance of a ViewModel is deletable.
        /// </summary>
        public override bool CanDelete
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the instance of a ViewModel is copyable.
        /// </summary>
        public override bool CanCopy
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the view model can be reparented.
        /// </summary>
        public override bool Reparentable
        {
            get { return false; }
        }
        #endregion Overrides of BaseViewModel

        #region Overrides of FrameworkElementModelViewModel

        /// <summary>
        /// Creates an instance of the Control associate with the UIViewModel.
        /// </summary>
        /// <returns>An instance of Control associated with the UIViewModel</returns>
        public override object CreateView()
        {
            return new ImageInformationControl();
        }

        /// <summary>
        /// Resolves the leader model's display view model lazily and caches it. Until the model has
        /// a leader and EditControl is available, it returns null and tries again on the next read.
        /// The setter replaces the cached value.
        /// </summary>
        protected DisplayControlViewModel DisplayViewModel
        {
            get
            {
                if (_displayViewModel != null)
                    return _displayViewModel;
                // Model must implement IFollowerModel, otherwise this cast throws.
                var leader = ((IFollowerModel)Model).Leader;
                if (leader != null && EditControl != null)
                {
                    _displayViewModel = (DisplayControlViewModel)EditControl.FindOrCreateViewModelForModel(null, leader);
                }
                return _displayViewModel;
            }
            set
            {
                _displayViewModel = value;
            }
        }

        private DisplayControlViewModel _displayViewModel;

        /// <summary>
        /// Sets the value of the specified property on the Control that this ViewModel represents. 
        /// </summary>
        /// <param name="identifier">A property symbol that identifies the property whose value should be set</param>
        /// <param name="value">The value to set the property to</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            ImageInformationControl control = (ImageInformationControl)ProxiedElement;
            switch (identifier.Name)
            {
                // Nothing is bound until the display view model can be resolved. The display's
                // view is created first so that its ProxiedElement exists to bind to.
                case "DisplayControlModel":
                    if (DisplayViewModel == null)
                        break;
                    UIViewModelHelpers.EnsureViewCreated(DisplayViewModel);
                    DisplayControl display = DisplayViewModel.ProxiedElement as DisplayControl;
                    if (display != null && control != null)
                    {
                        // A Binding with no path yields the source object itself, so the display's
                        // ImageInformationReference holds this control.
                        var bindToDisplay = new Binding();
                        bindToDisplay.Source = control;
                        display.SetBinding(DisplayControl.ImageInformationReferenceProperty, bindToDisplay);
                    }

                    if (display != null && control != null)
                    {
                        // InfoPieces flow one way, from the display into this control.
                        var bindToDisplayProperty = new Binding("InfoPieces");
                        bindToDisplayProperty.Source = display;
                        control.SetBinding(ImageInformationControl.InfoPiecesProperty, bindToDisplayProperty);
                    }
                    break;
                // Each Show flag must arrive as a bool; any other value type makes the unboxing
                // cast throw.
                case "ShowImageSize":
                    control.ShowImageSize = (bool)value;
                    break;
                case "ShowImageType":
                    control.ShowImageType = (bool)value;
                    break;
                case "ShowPixelValue":
                    control.ShowPixelValue = (bool)value;
                    break;
                case "ShowROIInfo":
                    control.ShowROIInfo = (bool)value;
                    break;
                case "ShowZoomValue":
                    control.ShowZoomValue = (bool)value;
                    break;
                // Unhandled properties go to the base so the common visual properties still apply.
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }

        /// <summary>
        /// Creates and returns a scope of command items which should be presented by configuration pane actions for the 
        /// UIModel corresponding to this ViewModel.
        /// </summary>
        /// <param name="context">The context with which to create the scope of command items</param>
        public override void CreateCommandContent(ICommandPresentationContext context)
        {
            base.CreateCommandContent(context);

            using (context.AddConfigurationPaneContent())
            {
                ImageInformationControlCommands.AddImageInformationControlContent(context);

                using (context.AddGroup(ConfigurationPaneCommands.LayoutGroupCommand))
                {
                    SizeEditorHelpers.AddSizeEditor(context);
                }
            }
        }

        #endregion Overrides of FrameworkElementModelViewModel

        #region Overrides of VisualViewModel

        /// <summary>
        /// Gets a value indicating whether the visual can be moved by the user.
        /// </summary>
        public override bool Moveable
        {
            // A locked model cannot be moved; unlocking it makes it movable again.
            get { return !((ImageInformationControlModel)this.Model).Locked; }
        }

        #endregion

        #region Implementation of IRunnableUIViewModel

        /// <summary>
        /// Copies the control's state at the end of a run back into the model, so changes made
        /// while running remain after the run. Nothing is copied when the model is not an
        /// ImageInformationControlModel.
        /// </summary>
        public void OnRunFinished(PlatformVisual runtimeVisual)
        {
            ImageInformationControlModel imageInformationControlModel = this.Model as ImageInformationControlModel;
            ImageInformationControl imageInformationControl = runtimeVisual as ImageInformationControl;

            if (imageInformationControlModel != null)
            {
                imageInformationControlModel.ShowImageSize = imageInformationControl.ShowImageSize;
                imageInformationControlModel.ShowImageType = imageInformationControl.ShowImageType;
                imageInformationControlModel.ShowPixelValue = imageInformationControl.ShowPixelValue;
                imageInformationControlModel.ShowROIInfo = imageInformationControl.ShowROIInfo;
                imageInformationControlModel.ShowZoomValue= imageInformationControl.ShowZoomValue;

                // Both Collapsed and Hidden count as not visible; only Visible maps to true.
                if (imageInformationControl.Visibility == Visibility.Collapsed ||
                    imageInformationControl.Visibility == Visibility.Hidden)
                {
                    imageInformationControlModel.Visible = false;
                }
                else
                {
                    imageInformationControlModel.Visible = true;
                }
            }
        }
       #endregion
    }
}
