using System.ComponentModel.Composition;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.VisionCommon.Display.Models;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Provides view models for the <see cref="ImageInformationControlModel"/> model.
    /// </summary>
    [ExportProvideViewModels(typeof(DocumentEditControl))]
    public class ImageInformationControlViewModelProvider : ViewModelProvider
    {
        /// <summary>
        /// Add supported model and UserControl pair
        /// </summary>
        protected override void AddSupportedModels()
        {
            // The factory gets the model instance and builds a new
            // ImageInformationControlViewModel around it on every call, so no view model is shared
            // between models.
            AddSupportedModel<ImageInformationControlModel>(e => new ImageInformationControlViewModel(e));
        }
    }
}
