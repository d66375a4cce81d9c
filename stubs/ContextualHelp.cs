// Stand-in for LabVIEW NXG's NationalInstruments.ContextualHelp; not the real SDK.
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.ContextualHelp
{
    /// <summary>
    /// The help commands the configuration pane offers for the selection.
    /// </summary>
    public static class HelpCommonHelpers
    {
        public static readonly ICommandEx ContextHelpNoToggleCommand = new ShellRelayCommand { UniqueId = "NI.ContextualHelp:ContextHelpNoToggleCommand", LabelTitle = "Context Help" };

        public static readonly ICommandEx ReferenceHelpCommand = new ShellRelayCommand { UniqueId = "NI.ContextualHelp:ReferenceHelpCommand", LabelTitle = "Reference Help" };
    }
}
