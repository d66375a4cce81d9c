// Stand-in for LabVIEW NXG's NationalInstruments.Core; not the real SDK.
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Exports a type converter for the named type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportTypeConverterAttribute : ExportAttribute
    {
        public ExportTypeConverterAttribute(Type convertedType, string name)
            : base(typeof(TypeConverter))
        {
            ConvertedType = convertedType;
            Name = name;
        }

        public Type ConvertedType { get; }

        public string Name { get; }
    }
}

namespace NationalInstruments.Core
{
    /// <summary>
    /// The answer to a service query: the service, or none.
    /// </summary>
    public struct QueryResult<T> where T : class
    {
        public QueryResult(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
