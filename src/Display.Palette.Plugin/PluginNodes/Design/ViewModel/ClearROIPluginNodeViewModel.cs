/*
 * Supplies the VI diagram view for ClearROIPluginNode. The provider, exported for
 * VIDiagramControl, maps each such node model to a ClearROIPluginNodeViewModel, which draws the
 * node as one stretched image resource.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.Design;
using ResourceUri = NationalInstruments.SourceModel.ResourceUri;

namespace NationalInstruments.VisionCommon.PluginNodes.Design.ViewModel
{
    public class ClearROIPluginNodeViewModel : NodeViewModel
    {
        /// <summary>
        /// Constructor for the view model
        /// </summary>
        public ClearROIPluginNodeViewModel(Node model)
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
                // Yields exactly one item, the ClearROI_40x40 icon resolved against this view
                // model's type and stretched both ways to fill the node.
                yield return new ViewModelImageData(this)
                {
                    ImageUri = new ResourceUri(GetType(), "Resources/ClearROI_40x40"),HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                };
            }
        }
    }

    [ExportProvideViewModels(typeof(VIDiagramControl))]
    public class ClearROIPluginNodeViewModelProvider : NationalInstruments.Shell.ViewModelProvider
    {
        /// <summary>
        /// Adds supported models
        /// </summary>
        protected override void AddSupportedModels()
        {
            // Registers the factory; the lambda wraps each ClearROIPluginNode model it receives in
            // a new view model.
            AddSupportedModel<NationalInstruments.VisionCommon.PluginNodes.SourceModel.ClearROIPluginNode>(
                e => new ClearROIPluginNodeViewModel(e));
        }
    }
}
