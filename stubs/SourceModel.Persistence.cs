// Stand-in for LabVIEW NXG's NationalInstruments.SourceModel.Persistence (namespace schemas, property serializers); not the real SDK.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>
    /// Describes one XML namespace of source files: its current version and the mutations that bring older files up to it.
    /// </summary>
    public abstract class NamespaceSchema
    {
        protected NamespaceSchema(Assembly assembly)
        {
            Assembly = assembly;
        }

        public Assembly Assembly { get; }

        public Version Version { get; protected set; }

        public Version OldestCompatibleVersion { get; protected set; }

        public abstract string FeatureSetName { get; }

        public abstract string NamespaceName { get; }

        public virtual IEnumerable<IXmlMutation> Mutations => new IXmlMutation[0];
    }

    /// <summary>
    /// Exports a <see cref="NamespaceSchema"/> for the namespace and version it parses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ParsableNamespaceSchemaAttribute : ExportAttribute
    {
        public ParsableNamespaceSchemaAttribute(string namespaceName, string version)
            : base(typeof(NamespaceSchema))
        {
            NamespaceName = namespaceName;
            Version = version;
        }

        public string NamespaceName { get; }

        public string Version { get; }
    }

    /// <summary>
    /// A property symbol whose value is written when its element is saved.
    /// </summary>
    public class SerializablePropertySymbol : PropertySymbol
    {
        public SerializablePropertySymbol(string name, Type ownerType, object defaultValue, PropertyExpressionSerializer serializer)
            : base(name, ownerType, defaultValue)
        {
            Serializer = serializer;
        }

        /// <summary>
        /// The serializer of the value, or null when the value is written as plain text.
        /// </summary>
        public PropertyExpressionSerializer Serializer { get; }

        public override bool IsPersisted => true;

        public void OverrideMetadata(SerializablePropertySymbolMetadata metadata, Type elementType)
        {
            OverrideDefaultValue(elementType, metadata.DefaultValue);
        }
    }

    public class SerializablePropertySymbolMetadata
    {
        public SerializablePropertySymbolMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public object DefaultValue { get; }
    }

    /// <summary>
    /// Writes a property value as the text of its attribute.
    /// </summary>
    public interface IElementPropertyGenerator
    {
        void WriteValue(string value);
    }

    /// <summary>
    /// Reads a property value from the text of its attribute.
    /// </summary>
    public interface IElementPropertyParser
    {
        string PropertyValue { get; }

        IFixupRegistrar FixupRegistrar { get; }
    }

    /// <summary>
    /// Converts a property's expression to and from the text of its attribute.
    /// </summary>
    public abstract class PropertyExpressionSerializer
    {
        /// <summary>
        /// The name of the fix-up that resolves references to other elements once all elements are parsed.
        /// </summary>
        public const string ResolveModelExpressionFixupName = "ResolveModelExpression";

        public abstract void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value);

        public abstract bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value);

        public virtual bool AreEqual(object sourceValue, object targetValue)
        {
            return Equals(sourceValue, targetValue);
        }
    }
}
