// Stand-in for LabVIEW NXG's XAML generation (NationalInstruments.SourceModel): how a model becomes the
// run-time XAML of its control; not the real SDK.
using System;
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A qualified XAML name; plain text converts to a name with no namespace.
    /// </summary>
    public struct NameWithNamespace : IEquatable<NameWithNamespace>
    {
        public NameWithNamespace(string name, string namespaceName)
        {
            Name = name;
            Namespace = namespaceName ?? string.Empty;
        }

        public string Name { get; }

        public string Namespace { get; }

        public static implicit operator NameWithNamespace(string name) => new NameWithNamespace(name, string.Empty);

        public bool Equals(NameWithNamespace other) => Name == other.Name && Namespace == other.Namespace;

        public override bool Equals(object obj) => obj is NameWithNamespace other && Equals(other);

        public override int GetHashCode() => (Name ?? string.Empty).GetHashCode() ^ Namespace.GetHashCode();

        public override string ToString() => Namespace.Length == 0 ? Name : "{" + Namespace + "}" + Name;
    }

    /// <summary>
    /// A XAML element being generated, with its attributes.
    /// </summary>
    public class TypelessXamlElement
    {
        public Dictionary<NameWithNamespace, object> AttributePropertyValues { get; } = new Dictionary<NameWithNamespace, object>();
    }

    /// <summary>
    /// A markup extension value, such as a binding.
    /// </summary>
    public class MarkupExtension
    {
        public NameWithNamespace Name { get; set; }

        public Dictionary<NameWithNamespace, object> Properties { get; } = new Dictionary<NameWithNamespace, object>();
    }

    /// <summary>
    /// Writes data types in the form the run time reads.
    /// </summary>
    public class RuntimeTypeSerializer
    {
        public string CreateRuntimeTypeString(NIType type, string name)
        {
            return name + "=" + type;
        }
    }

    /// <summary>
    /// The generation of one panel's XAML: the names given to its elements.
    /// </summary>
    public class XamlGenerationContext
    {
        private readonly Dictionary<UIModel, string> _names = new Dictionary<UIModel, string>();

        public RuntimeTypeSerializer TypeSerializer { get; } = new RuntimeTypeSerializer();

        public string ComputeElementName(UIModel model)
        {
            if (!_names.TryGetValue(model, out var name))
            {
                _names[model] = name = "element" + _names.Count;
            }
            return name;
        }
    }

    /// <summary>
    /// Turns a model into the XAML of its control: each property with an expression becomes an attribute.
    /// </summary>
    public class XamlGenerationHelper
    {
        public virtual Type ControlType => typeof(FrameworkElement);

        public virtual bool HasSkins => true;

        /// <summary>
        /// The attribute a property is written to; one with no name where the control has none for it.
        /// </summary>
        public virtual NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
        {
            return default(NameWithNamespace);
        }

        public NameWithNamespace DefaultAttributeName(PropertySymbol propertyName)
        {
            return new NameWithNamespace(propertyName.Name, string.Empty);
        }

        public virtual void VisitProperty(UIModel model, PropertySymbol propertyName, PropertyExpression propertyValue, TypelessXamlElement xaml, XamlGenerationContext context)
        {
            var attribute = AttributeName(model, propertyName);
            if (attribute.Name != null)
            {
                xaml.AttributePropertyValues[attribute] = propertyValue.CurrentValue;
            }
        }

        public virtual void GenerateAdditionalData(UIModel model, TypelessXamlElement xaml, XamlGenerationContext context)
        {
            xaml.AttributePropertyValues[new NameWithNamespace("Name", "http://schemas.microsoft.com/winfx/2006/xaml")] = context.ComputeElementName(model);
        }

        public static NameWithNamespace GetAttachedPropertyNameWithNamespace(DependencyProperty property, string xmlNamespace)
        {
            return new NameWithNamespace(property.OwnerType.Name + "." + property.Name, xmlNamespace);
        }
    }
}
