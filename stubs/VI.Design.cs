// Stand-in for LabVIEW NXG's NationalInstruments.VI.Design: the VI diagram editor, its connector-pane, data-item and
// control-reference commands, and probes; not the real SDK.
using System.Collections.Generic;
using System.ComponentModel;
using NationalInstruments.Core;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.VI.Design
{
    /// <summary>
    /// The editor of a VI's diagram.
    /// </summary>
    public class VIDiagramControl : DocumentEditControl
    {
        public VIDiagramControl(IEnumerable<ViewModelProvider> providers)
            : base(providers)
        {
        }
    }

    /// <summary>
    /// The view model of the icon and connector pane editor; the configuration pane uses its commands.
    /// </summary>
    public class IconAndConnectorPaneDocumentEditViewModel
    {
        public static readonly ICommandEx ConnectionHeaderCommand = new ShellRelayCommand { UniqueId = "NI.VI:ConnectionHeaderCommand", LabelTitle = "Connector Pane" };

        public static readonly ICommandEx EditConnectorPaneCommand = new ShellRelayCommand { UniqueId = "NI.VI:EditConnectorPaneCommand", LabelTitle = "Edit Connector Pane" };
    }

    public static class DataItemCommands
    {
        public static readonly ICommandEx OnConnectorPaneCommand = new ShellRelayCommand { UniqueId = "NI.VI:OnConnectorPaneCommand", LabelTitle = "Show on Connector Pane", UIType = "checkBox" };
    }

    public static class ControlReferenceCommands
    {
        public static readonly ICommandEx CreateControlReferenceCommand = new ShellRelayCommand { UniqueId = "NI.VI:CreateControlReferenceCommand", LabelTitle = "Create Control Reference" };
    }

    /// <summary>
    /// The view model of a probe: the last value the probe processed.
    /// </summary>
    public class VIProbeViewModel : IViewModel, INotifyPropertyChanged
    {
        private readonly IDataValueProcessor _processor;
        private object _processedValue;

        public VIProbeViewModel(Element model, IDataValueProcessor processor)
        {
            Model = model;
            _processor = processor;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Element Model { get; }

        public object ProcessedValue
        {
            get => _processedValue;
            set
            {
                _processedValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProcessedValue)));
            }
        }

        /// <summary>
        /// Hands one probed value through the probe's value processor.
        /// </summary>
        public void ProbeValue(object value)
        {
            ProcessedValue = _processor.ProcessValue(value);
        }
    }
}
