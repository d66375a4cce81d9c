// Stand-in for LabVIEW NXG's NationalInstruments.MocCommon.SourceModel; not the real SDK.
using System.Runtime.CompilerServices;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.MocCommon.SourceModel
{
    /// <summary>
    /// Which type definition each control depends on.
    /// </summary>
    public static class TypeDefinitionSupport
    {
        private static readonly ConditionalWeakTable<Element, NIType> Dependencies = new ConditionalWeakTable<Element, NIType>();

        /// <summary>
        /// Makes the model depend on the definition of its data type (the typedef of that qualified name).
        /// </summary>
        public static void SetTypeDefinitionDependencies(NIType dataType, Element model)
        {
            Dependencies.Remove(model);
            Dependencies.Add(model, dataType);
        }
    }
}
