// Stand-in for LabVIEW NXG's NationalInstruments.Composition; not the real SDK.
namespace NationalInstruments.Composition
{
    /// <summary>
    /// The host's composition container, handed to the plug-in's parts.
    /// </summary>
    public interface ICompositionHost
    {
    }
}
