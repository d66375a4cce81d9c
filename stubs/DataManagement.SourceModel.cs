// Stand-in for LabVIEW NXG's custom data-accessor DFIR (NationalInstruments.DataManagement.SourceModel); not the real SDK.

namespace NationalInstruments.DataManagement.SourceModel
{
    /// <summary>
    /// A read or write of a control's value on a diagram.
    /// </summary>
    public class DataAccessorInformation
    {
        /// <summary>
        /// Input when the diagram writes the value.
        /// </summary>
        public Direction DataAccessorDirection { get; }

        public bool IsWired { get; }
    }

    public enum CustomDataAccessorDfirGenerationLocation
    {
        BorderNodeOnly,
        PropertyNodeOnly
    }

    /// <summary>
    /// Makes the DFIR of a control's data accessors in place of the host's.
    /// </summary>
    public interface ICustomDataAccessorDfirGenerator
    {
        CustomDataAccessorDfirGenerationLocation GetDfirGenerationLocation(DataAccessorInformation dataAccessorInformation);
    }

    /// <summary>
    /// A control whose data accessors have a custom DFIR generator.
    /// </summary>
    public interface ICustomDataAccessorDfirProvider
    {
        ICustomDataAccessorDfirGenerator GetCustomDataAccessorDfirGenerator();
    }
}
