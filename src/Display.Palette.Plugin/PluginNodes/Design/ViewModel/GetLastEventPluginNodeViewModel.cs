/*
 * Supplies the VI diagram view for GetLastEventPluginNode. The provider, exported for
 * VIDiagramControl, maps each such node model to a GetLastEventPluginNodeViewModel, which draws
 * the node as one stretched icon.
 */
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.Design;
using ResourceUri = NationalInstruments.SourceModel.ResourceUri;

namespace NationalInstruments.VisionCommon.PluginNodes.Design.ViewModel
{
    public class GetLastEventPluginNodeViewModel : NodeViewModel
    {
        /// <summary>
        /// Constructor for the view model
        /// </summary>
        public GetLastEventPluginNodeViewModel(Node model)
            : base(model)
        {
        }
        
        /// <summary>
        /// View model render data
        /// </summary>
        public override IEnumerable<RenderData> RenderData
        {
            get
            {
                // Yields a single item: the GetLastEvent_40x40 resource, located relative to this
                // view model's type and stretched in both directions.
                yield return new ViewModelImageData(this)
                {
                        ImageUri = new ResourceUri(GetType(), "Resources/GetLastEvent_40x40"),
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch,
                };
            }
        }
    }

    [ExportProvideViewModels(typeof(VIDiagramControl))]
    public class GetLastEventPluginNodeViewModelProvider : ViewModelProvider
    {
        /// <summary>
        /// Adds supported models
        /// </summary>
        protected override void AddSupportedModels()
        {
            // Registers the factory that wraps each GetLastEventPluginNode model in a new view
            // model.
            AddSupportedModel<SourceModel.GetLastEventPluginNode>(
                e => new GetLastEventPluginNodeViewModel(e));
        }
    }
}
