// Stand-in for LabVIEW NXG's NationalInstruments.PanelCommon.Design: layouts and commands of panel controls in the
// configuration pane; not the real SDK.
using System.Linq;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Shell;

namespace NationalInstruments.PanelCommon.Design
{
    /// <summary>
    /// Lays out the parts of a control (show and lock each part) in the configuration pane.
    /// </summary>
    public class ControlPartsManagerLayoutFactory : ICommandVisualLayoutFactory
    {
        public static ControlPartsManagerLayoutFactory ForConfigurationPane { get; } = new ControlPartsManagerLayoutFactory();
    }

    /// <summary>
    /// Lays out a group's commands as one grid row of <typeparamref name="TContent"/>.
    /// </summary>
    public class GridLayoutFactory<TContent> : ICommandVisualLayoutFactory
    {
    }

    /// <summary>
    /// The content of one part's row in the parts manager.
    /// </summary>
    public class PartItemContent
    {
    }

    /// <summary>
    /// Lays out a group's commands side by side, wrapping.
    /// </summary>
    public class WrapPanelLayoutFactory : ICommandVisualLayoutFactory
    {
        public static WrapPanelLayoutFactory ForConfigurationPane { get; } = new WrapPanelLayoutFactory();
    }

    public static class LabelCommands
    {
        private static readonly ICommandEx LabelCommand = new ShellRelayCommand { UniqueId = "NI.PanelCommon:LabelCommand", LabelTitle = "Label" };

        /// <summary>
        /// Adds the editor of the control's label.
        /// </summary>
        public static void AddLabelEditing(ICommandPresentationContext context)
        {
            context.Add(LabelCommand);
        }
    }

    public static class PanelSelectionCommandContentHelper
    {
        private static readonly ICommandEx UserCreatedDocumentationCommand = new ShellRelayCommand { UniqueId = "NI.PanelCommon:UserCreatedDocumentationCommand", LabelTitle = "Documentation" };

        /// <summary>
        /// Adds the editor of the selection's own documentation unless the content has it already.
        /// </summary>
        public static void AddUserCreatedDocumentationIfNeeded(ICommandPresentationContext context)
        {
            if (!context.CurrentCommands.Contains(UserCreatedDocumentationCommand))
            {
                context.Add(UserCreatedDocumentationCommand);
            }
        }
    }
}
