// Stand-in for LabVIEW NXG's NationalInstruments.VI.DataTypes; not the real SDK.
using System.Linq;
using NationalInstruments.DataTypes;

namespace NationalInstruments.VI.DataTypes
{
    /// <summary>
    /// The kind of a user-defined refnum (UDR) type.
    /// </summary>
    public enum RefnumOrTag
    {
        TypeRefnum
    }

    public static class UdrTypeHelpers
    {
        /// <summary>
        /// A stub type for the UDR of that qualified name (namespace parts, then the type's name), whose definition is not loaded:
        /// a typedef of the refnum's 32-bit cookie.
        /// </summary>
        public static NIType CreateStubType(QualifiedName name, RefnumOrTag kind)
        {
            var parts = name.Parts.ToList();
            return NITypes.UInt32.MakeTypedef(parts.Last(), true).AddNamespaceName(new QualifiedName(parts.Take(parts.Count - 1)));
        }
    }
}
