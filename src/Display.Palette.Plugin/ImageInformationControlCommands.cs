using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Commands used to configure the image information control.
    /// </summary>
    public static class ImageInformationControlCommands
    {
        /// <summary>
        /// The group of commands used to set visible tokens 
        /// </summary>
        public static readonly ICommandEx VisibleTokensGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.VisionCommon:VisibleTokensGroupCommand",
            LabelTitle = ImageInformationCommandsStrings.RightRail_VisibleTokensGroupLabel
        };

        /// <summary>
        /// The command used to Set Whether to show image size on VI
        /// </summary>
        public static readonly ICommandEx ShowImageSizeCommand = new ShellRelayCommand(SetShowImageSize, CanSetShowImageSize)
        {
            UniqueId = "NI.VisionCommon.ImageInformationControlCommands:ShowImageSizeCommand",
            LabelTitle = ImageInformationCommandsStrings.RightRail_Setting_ShowImageSizeLabel,
            // This command will be a check box when used from the command bar
            UIType = "checkBox"
        };

        /// <summary>
        /// The command used to Set whether to show Image type on VI
        /// </summary>
        public static readonly ICommandEx ShowImageTypeCommand = new ShellRelayCommand(SetShowImageType, CanSetShowImageType)
        {
            UniqueId = "NI.VisionCommon.ImageInformationControlCommands:ShowImageTypeCommand",
            LabelTitle = ImageInformationCommandsStrings.RightRail_Setting_ShowImageTypeLabel,
            // This command will be a check box when used from the command bar
            UIType = "checkBox"
        };

        /// <summary>
        /// The command used to Set whether to show pixel value
        /// </summary>
        public static readonly ICommandEx ShowPixelValueCommand = new ShellRelayCommand(SetShowPixelValue, CanSetShowPixelValue)
        {
            UniqueId = "NI.VisionCommon.ImageInformationControlCommands:ShowPixelValueCommand",
            LabelTitle = ImageInformationCommandsStrings.RightRail_Setting_ShowPixelValueLabel,
            // This command will be a check box when used from the command bar
            UIType = "checkBox"
        };

        /// <summary>
        /// The command used to Set whether to show roi information
        /// </summary>
        public static readonly ICommandEx ShowROIInfoCommand = new ShellRelayCommand(SetShowROIInfo, CanSetShowROIInfo)
        {
            UniqueId = "NI.VisionCommon.ImageInformationControlCommands:ShowROIInfoCommand",
            LabelTitle = ImageInformationCommandsStrings.RightRail_Setting_ShowROIInfoLabel,
            // This command will be a check box when used from the command bar
            UIType = "checkBox"
        };

        /// <summary>
        /// The command used to Set whether to show zoom value
        /// </summary>
        public static readonly ICommandEx ShowZoomValueCommand = new ShellRelayCommand(SetShowZoomValue, CanSetShowZoomValue)
        {
            UniqueId = "NI.VisionCommon.ImageInformationControlCommands:ShowZoomValueCommand",
            LabelTitle = ImageInformationCommandsStrings.RightRail_Setting_ShowZoomValueLabel,
            // This command will be a check box when used from the command bar
            UIType = "checkBox"
        };

        private static bool CanSetShowImageSize(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // Only the first selected item is examined. If it is not an image information control
            // the command reports false and is unavailable; any other selected items are ignored.
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            // When a control is found, the check state is copied from the model so the checkbox
            // mirrors the current ShowImageSize value.
            if (control == null)
                return false;

            ((ICheckableCommandParameter)parameter).IsChecked = control.ShowImageSize;
            return true;
        }

        private static void SetShowImageSize(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // If the parameter carries no checked state, the value falls back to true, so such an
            // invocation turns the token on rather than off.
            bool isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control != null)
            {
                // The single control is wrapped in a list because TransactOnElements works over a
                // collection. The string names the transaction that records the change.
                new List<ImageInformationControlModel> { control }.TransactOnElements("Change show image size", m => m.ShowImageSize = isChecked);
            }
        }

        private static bool CanSetShowImageType(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // This follows the same selection rule as CanSetShowImageSize; the check state mirrors
            // ShowImageType.
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control == null)
                return false;

            ((ICheckableCommandParameter)parameter).IsChecked = control.ShowImageType;
            return true;
        }

        private static void SetShowImageType(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // This uses the same fallback to true as SetShowImageSize and also acts only on the
            // first selected item.
            bool isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control != null)
            {
                new List<ImageInformationControlModel> { control }.TransactOnElements("Change show image type", m => m.ShowImageType = isChecked);
            }
        }

        private static bool CanSetShowPixelValue(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // This follows the same selection rule as CanSetShowImageSize; the check state mirrors
            // ShowPixelValue.
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control == null)
                return false;

            ((ICheckableCommandParameter)parameter).IsChecked = control.ShowPixelValue;
            return true;
        }

        private static void SetShowPixelValue(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // This uses the same fallback to true as SetShowImageSize and also acts only on the
            // first selected item.
            bool isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control != null)
            {
                new List<ImageInformationControlModel> { control }.TransactOnElements("Change show pixel value", m => m.ShowPixelValue = isChecked);
            }
        }

        private static bool CanSetShowROIInfo(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // This follows the same selection rule as CanSetShowImageSize; the check state mirrors
            // ShowROIInfo.
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control == null)
                return false;

            ((ICheckableCommandParameter)parameter).IsChecked = control.ShowROIInfo;
            return true;
        }

        private static void SetShowROIInfo(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // This uses the same fallback to true as SetShowImageSize and also acts only on the
            // first selected item.
            bool isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control != null)
            {
                new List<ImageInformationControlModel> { control }.TransactOnElements("Change show ROI info", m => m.ShowROIInfo = isChecked);
            }
        }

        private static bool CanSetShowZoomValue(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // This follows the same selection rule as CanSetShowImageSize; the check state mirrors
            // ShowZoomValue.
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control == null)
                return false;

            ((ICheckableCommandParameter)parameter).IsChecked = control.ShowZoomValue;
            return true;
        }

        private static void SetShowZoomValue(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // This uses the same fallback to true as SetShowImageSize and also acts only on the
            // first selected item.
            bool isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var control = site.ActiveSelection.First().Model as ImageInformationControlModel;
            if (control != null)
            {
                new List<ImageInformationControlModel> { control }.TransactOnElements("Change show zoom value", m => m.ShowZoomValue = isChecked);
            }
        }

        /// <summary>
        /// Adds image information commands to the command presentation.
        /// </summary>
        /// <param name="context">Command presentation context.</param>
        public static void AddImageInformationControlContent(ICommandPresentationContext context)
        {
            // Commands added inside this using block belong to the Visible Tokens group, whose
            // scope ends when the block disposes it.
            using (context.AddGroup(VisibleTokensGroupCommand))
            {
                // The checkboxes appear in the order added: image size, image type, pixel value,
                // region of interest, zoom factor.
                context.Add(ShowImageSizeCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowImageTypeCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowPixelValueCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowROIInfoCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowZoomValueCommand, CheckBoxFactory.ForConfigurationPane);
            }
        }

        /// <summary>
        /// String resources for the image information commands.
        /// </summary>
        public static class ImageInformationCommandsStrings
        {
            /// <summary>
            /// Group Label for Visible Tokens
            /// </summary>
            public static readonly string RightRail_VisibleTokensGroupLabel = "Visible Tokens"; 
            
            /// <summary>
            /// Show Image Size Label.
            /// </summary>
            public static readonly string RightRail_Setting_ShowImageSizeLabel = "Show Image Size";

            /// <summary>
            /// Show Image Type Label.
            /// </summary>
            public static readonly string RightRail_Setting_ShowImageTypeLabel = "Show Image Type";

            /// <summary>
            /// Show Pixel Value Label.
            /// </summary>
            public static readonly string RightRail_Setting_ShowPixelValueLabel = "Show Pixel Value";

            /// <summary>
            /// Show ROI Info Label.
            /// </summary>
            public static readonly string RightRail_Setting_ShowROIInfoLabel = "Show Region of Interest";

            /// <summary>
            /// Show Zoom Value Label.
            /// </summary>
            public static readonly string RightRail_Setting_ShowZoomValueLabel = "Show Zoom Factor";
        }
    }
}
