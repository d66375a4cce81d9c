// Stand-in for LabVIEW NXG's source-file parser and generator (NationalInstruments.SourceModel.Persistence):
// upgrades a file through the namespace schemas, creates its elements through the plug-ins' factory methods,
// runs the post-parse fix-ups, and writes elements back; not the real SDK.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.SourceModel.Persistence
{
    /// <summary>
    /// Where a parsed element registers work that runs once every element of the file exists.
    /// </summary>
    public interface IFixupRegistrar
    {
        void RegisterPostParseFixup(Element element, Action<Element, IElementServices> fixup, string fixupName);

        /// <summary>
        /// Runs the fix-ups named <paramref name="firstFixupName"/> before those named <paramref name="laterFixupName"/>.
        /// </summary>
        void AddPostParseFixupOrder(string firstFixupName, string laterFixupName);
    }

    /// <summary>
    /// The parse of one source file: its elements by identifier and the fix-ups they registered.
    /// </summary>
    public sealed class ElementParseInfo : IFixupRegistrar, IElementServices
    {
        private readonly SourceFileParse _parse;

        internal ElementParseInfo(XElement xml, SourceFileParse parse)
        {
            Xml = xml;
            _parse = parse;
        }

        public XElement Xml { get; }

        internal void ParseProperties(Element element)
        {
            var identifier = (string)Xml.Attribute(SourceFileParser.IdentifierAttribute);
            if (identifier != null)
            {
                element.Identifier = identifier;
            }
            foreach (var symbol in element.Symbols)
            {
                var attribute = Xml.Attribute(symbol.Name);
                if (attribute != null && symbol.IsPersisted)
                {
                    var holdsElement = typeof(Element).IsAssignableFrom(element.GetType().GetProperty(symbol.Name)?.PropertyType);
                    var referenced = holdsElement && _parse.Identifiers.Contains(attribute.Value) && attribute.Value != identifier ? attribute.Value : null;
                    element.ParseProperty(symbol, new AttributePropertyParser(attribute.Value, referenced, this));
                }
            }
        }

        public void RegisterPostParseFixup(Element element, Action<Element, IElementServices> fixup, string fixupName)
        {
            _parse.Fixups.Add(Tuple.Create(fixupName, element, fixup));
        }

        public void AddPostParseFixupOrder(string firstFixupName, string laterFixupName)
        {
            _parse.Order.Add(Tuple.Create(firstFixupName, laterFixupName));
        }

        public Element FindElement(string identifier)
        {
            return _parse.Elements.FirstOrDefault(element => element.Identifier == identifier);
        }
    }

    /// <summary>
    /// Reads one attribute of a parsed element.
    /// </summary>
    public sealed class AttributePropertyParser : IElementPropertyParser
    {
        internal AttributePropertyParser(string value, string referencedElementIdentifier, IFixupRegistrar fixupRegistrar)
        {
            PropertyValue = value;
            ReferencedElementIdentifier = referencedElementIdentifier;
            FixupRegistrar = fixupRegistrar;
        }

        public string PropertyValue { get; }

        /// <summary>
        /// The identifier of the element of the file the attribute refers to, or null for a plain value.
        /// </summary>
        public string ReferencedElementIdentifier { get; }

        public IFixupRegistrar FixupRegistrar { get; }
    }

    internal sealed class SourceFileParse
    {
        public readonly HashSet<string> Identifiers = new HashSet<string>();
        public readonly List<Element> Elements = new List<Element>();
        public readonly List<Tuple<string, Element, Action<Element, IElementServices>>> Fixups = new List<Tuple<string, Element, Action<Element, IElementServices>>>();
        public readonly List<Tuple<string, string>> Order = new List<Tuple<string, string>>();
    }

    /// <summary>
    /// Text form of plain property values: enums by name, numbers and booleans invariant, colours and brushes as #AARRGGBB,
    /// other types through their type converter.
    /// </summary>
    public static class ValueText
    {
        public static object Parse(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (typeof(IConvertible).IsAssignableFrom(type))
            {
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(SMColor) || type == typeof(SMBrush))
            {
                var color = SMColor.FromUInt32(uint.Parse(text.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                return type == typeof(SMColor) ? (object)color : new SMBrush(color);
            }
            var converter = TypeDescriptor.GetConverter(type);
            if (converter.CanConvertFrom(typeof(string)))
            {
                return converter.ConvertFromInvariantString(text);
            }
            throw new NotSupportedException("No text form for values of type " + type.FullName);
        }

        public static string Format(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case Enum enumValue:
                    return enumValue.ToString();
                case IConvertible convertible:
                    return convertible.ToString(CultureInfo.InvariantCulture);
                case SMBrush brush:
                    return Format(brush.Color);
                case SMColor color:
                    return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.Alpha, color.Red, color.Green, color.Blue);
                default:
                    return TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
            }
        }
    }

    /// <summary>
    /// Reads and writes source files: the namespace schemas and factory methods of the given plug-in assemblies do the work.
    /// </summary>
    public class SourceFileParser
    {
        public static readonly XNamespace PlatformFrameworkNamespace = "http://www.ni.com/PlatformFramework";
        public static readonly XName FeatureSetElement = PlatformFrameworkNamespace + "SourceModelFeatureSet";
        public const string IdentifierAttribute = "Id";

        private readonly Dictionary<XName, MethodInfo> _factories = new Dictionary<XName, MethodInfo>();
        private readonly List<NamespaceSchema> _schemas = new List<NamespaceSchema>();
        private readonly ICompositionHost _host;

        public SourceFileParser(IEnumerable<Assembly> pluginAssemblies, ICompositionHost host = null)
        {
            _host = host;
            foreach (var type in pluginAssemblies.SelectMany(LoadableTypes))
            {
                try
                {
                    Register(type);
                }
                catch (TypeLoadException)
                {
                    // A type that needs an assembly this machine lacks (WPF under Mono) is passed over.
                }
            }
        }

        private void Register(Type type)
        {
            if (typeof(NamespaceSchema).IsAssignableFrom(type) && type.GetCustomAttribute<ParsableNamespaceSchemaAttribute>() != null)
            {
                _schemas.Add((NamespaceSchema)Activator.CreateInstance(type));
            }
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                var factory = method.GetCustomAttribute<XmlParserFactoryMethodAttribute>();
                if (factory != null)
                {
                    _factories[XName.Get(factory.ElementName, factory.NamespaceName)] = method;
                }
            }
        }

        // Types that need an assembly this machine lacks (WPF under Mono) are passed over, as the host's composition does.
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        }

        /// <summary>
        /// Brings each namespace of the file that is older than its schema up to the schema's version,
        /// running the schema's mutations that are newer than the file, oldest first.
        /// </summary>
        public bool Upgrade(ref XElement root)
        {
            var mutated = false;
            foreach (var featureSet in root.Elements(FeatureSetElement).ToList())
            {
                var schema = _schemas.FirstOrDefault(candidate => candidate.NamespaceName == (string)featureSet.Attribute("Name"));
                if (schema == null)
                {
                    continue;
                }
                var fileVersion = VersionExtensions.Parse((string)featureSet.Attribute("Version"));
                if (fileVersion >= schema.Version)
                {
                    continue;
                }
                foreach (var mutation in schema.Mutations.Where(mutation => mutation.Version > fileVersion).OrderBy(mutation => mutation.Version))
                {
                    mutated |= mutation.MutateForward(ref root, out _);
                }
                root.Elements(FeatureSetElement).First(element => (string)element.Attribute("Name") == schema.NamespaceName)
                    .SetAttributeValue("Version", schema.Version.ToVersionString());
                mutated = true;
            }
            return mutated;
        }

        /// <summary>
        /// Upgrades the file in place, then creates every element that a factory method parses, then runs the post-parse fix-ups in their order.
        /// </summary>
        public IReadOnlyList<Element> Load(ref XElement root)
        {
            Upgrade(ref root);
            var parse = new SourceFileParse();
            var parsed = root.Descendants().Where(xml => _factories.ContainsKey(xml.Name)).ToList();
            foreach (var xml in parsed)
            {
                var identifier = (string)xml.Attribute(IdentifierAttribute);
                if (identifier != null)
                {
                    parse.Identifiers.Add(identifier);
                }
            }
            foreach (var xml in parsed)
            {
                var info = new ElementCreateInfo(_host, new ElementParseInfo(xml, parse));
                parse.Elements.Add((Element)_factories[xml.Name].Invoke(null, new object[] { info }));
            }
            var services = new ElementParseInfo(root, parse);
            foreach (var name in FixupNamesInOrder(parse))
            {
                foreach (var fixup in parse.Fixups.Where(fixup => fixup.Item1 == name).ToList())
                {
                    fixup.Item3(fixup.Item2, services);
                }
            }
            return parse.Elements;
        }

        private static IEnumerable<string> FixupNamesInOrder(SourceFileParse parse)
        {
            var pending = parse.Fixups.Select(fixup => fixup.Item1).Distinct().ToList();
            while (pending.Count > 0)
            {
                var next = pending.FirstOrDefault(name => !parse.Order.Any(order => order.Item2 == name && pending.Contains(order.Item1))) ?? pending[0];
                pending.Remove(next);
                yield return next;
            }
        }

        /// <summary>
        /// Writes the file as the host saves it: each element is written again in its place (or added), with its identifier
        /// and one attribute per generated property.
        /// </summary>
        public XElement Save(XElement file, IEnumerable<Element> elements, GenerationReason reason = GenerationReason.Save)
        {
            var saved = new XElement(file);
            foreach (var element in elements)
            {
                var xml = Generate(element, new ElementGenerationOptions(reason));
                var old = saved.Descendants(element.XmlElementName).FirstOrDefault(candidate => (string)candidate.Attribute(IdentifierAttribute) == element.Identifier);
                if (old != null)
                {
                    old.ReplaceWith(xml);
                }
                else
                {
                    saved.Add(xml);
                }
            }
            return saved;
        }

        public static XElement Generate(Element element, ElementGenerationOptions options)
        {
            var xml = new XElement(element.XmlElementName, new XAttribute(IdentifierAttribute, element.Identifier));
            foreach (var property in element.PropertiesForGenerate(options))
            {
                var text = GenerateValue(property.Key, property.Value);
                if (text != null)
                {
                    xml.SetAttributeValue(property.Key.Name, text);
                }
            }
            return xml;
        }

        private static string GenerateValue(PropertySymbol symbol, object value)
        {
            var serializable = symbol as SerializablePropertySymbol;
            if (serializable?.Serializer != null)
            {
                var generator = new AttributePropertyGenerator();
                serializable.Serializer.Generate(serializable, generator, value);
                return generator.Value;
            }
            var current = value is PropertyExpression expression ? expression.CurrentValue : value;
            return current is Element referenced ? referenced.Identifier : ValueText.Format(current);
        }

        private sealed class AttributePropertyGenerator : IElementPropertyGenerator
        {
            public string Value { get; private set; }

            public void WriteValue(string value)
            {
                Value = value;
            }
        }
    }
}
