// Stand-in for LabVIEW NXG's custom data-accessor DFIR (NationalInstruments.DataManagement.SourceModel); not the real SDK.
using NationalInstruments.CommonModel;
using NationalInstruments.Dfir;

namespace NationalInstruments.DataManagement.SourceModel
{
    /// <summary>
    /// A read or write of a control's value on a diagram.
    /// </summary>
    public class DataAccessorInformation
    {
        public DataAccessorInformation(Direction dataAccessorDirection, bool isWired)
        {
            DataAccessorDirection = dataAccessorDirection;
            IsWired = isWired;
        }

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
        bool IsBeingOnConnectorPaneAllowed(DataAccessorInformation dataAccessorInformation);

        bool IsDataAccessorDirectionAllowed(DataAccessorInformation dataAccessorInformation);

        CustomDataAccessorDfirGenerationLocation GetDfirGenerationLocation(DataAccessorInformation dataAccessorInformation);

        /// <summary>
        /// Adds the accessor's DFIR to the diagram and gives the terminal the accessor's wire joins.
        /// </summary>
        Terminal GenerateCustomDfir(Diagram dfirDiagram, DataAccessorInformation dataAccessorInformation);
    }

    /// <summary>
    /// A control whose data accessors have a custom DFIR generator.
    /// </summary>
    public interface ICustomDataAccessorDfirProvider
    {
        ICustomDataAccessorDfirGenerator GetCustomDataAccessorDfirGenerator();
    }
}
