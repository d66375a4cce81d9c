// Stand-in for LabVIEW NXG's NationalInstruments.DataTypes; not the real SDK.
namespace NationalInstruments.DataTypes
{
    /// <summary>
    /// Describes the properties of a .NET type the way the host shows them.
    /// </summary>
    public class DefaultPropertyTypeDescriber
    {
        public static readonly DefaultPropertyTypeDescriber Instance = new DefaultPropertyTypeDescriber();
    }
}

namespace NationalInstruments.DataTypes
{
    /// <summary>
    /// A LabVIEW data type.
    /// </summary>
    public class NIType
    {
    }
}
