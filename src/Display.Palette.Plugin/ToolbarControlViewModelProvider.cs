/*
 * Registers a factory with document edit controls that builds a new ToolbarControlViewModel for
 * each ToolbarControlModel element they show.
 */
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using System.ComponentModel.Composition;
using NationalInstruments.Design;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Provides view models for Vision Common's model objects.
    /// </summary>
    [ExportProvideViewModels(typeof(DocumentEditControl))]
    public class ToolbarControlViewModelProvider : ViewModelProvider
    {
        /// <inheritdoc/>
        protected override void AddSupportedModels()
        {
            base.AddSupportedModel<ToolbarControlModel>(e => new ToolbarControlViewModel(e));
        }
    }
}
