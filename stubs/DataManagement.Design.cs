// Stand-in for LabVIEW NXG's NationalInstruments.DataManagement.Design; not the real SDK.
using NationalInstruments.Core;

namespace NationalInstruments.DataManagement.Design
{
    /// <summary>
    /// A view of a value (a probe) shown by the host, fed by a value processor through the view model it is bound to.
    /// </summary>
    public interface IDataViewWithValueProcessor
    {
        PlatformVisual View { get; }

        double Width { get; set; }

        double Height { get; set; }

        double MinWidth { get; set; }

        double MinHeight { get; set; }

        void BindToViewModel(IViewModel viewModel);
    }

    /// <summary>
    /// Turns one probed value into what a probe's view shows; the host hands each probed value through it.
    /// </summary>
    public interface IDataValueProcessor
    {
        object ProcessValue(object value);
    }
}
