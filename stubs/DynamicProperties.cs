// Stand-in for LabVIEW NXG's NationalInstruments.DynamicProperties (property symbols, XML mutations, versions); not the real SDK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace NationalInstruments.DynamicProperties
{
    /// <summary>
    /// Names a property of an element, with its default value.
    /// </summary>
    public class PropertySymbol
    {
        private readonly Dictionary<Type, object> _defaultOverrides = new Dictionary<Type, object>();
        private readonly List<KeyValuePair<Type, object>> _services = new List<KeyValuePair<Type, object>>();

        public PropertySymbol(string name, Type ownerType, object defaultValue)
        {
            Name = name;
            OwnerType = ownerType;
            DefaultValue = defaultValue;
        }

        public string Name { get; }

        public Type OwnerType { get; }

        public object DefaultValue { get; }

        /// <summary>
        /// Whether the property is written when its element is saved.
        /// </summary>
        public virtual bool IsPersisted => false;

        /// <summary>
        /// The default value for an element of the given type.
        /// </summary>
        public object DefaultValueFor(Type elementType)
        {
            for (var type = elementType; type != null; type = type.BaseType)
            {
                if (_defaultOverrides.TryGetValue(type, out var value))
                {
                    return value;
                }
            }
            return DefaultValue;
        }

        /// <summary>
        /// Changes the default value for elements of the given type and its derived types.
        /// </summary>
        public void OverrideDefaultValue(Type elementType, object defaultValue)
        {
            _defaultOverrides[elementType] = defaultValue;
        }

        /// <summary>
        /// Attaches a service for elements of the given type.
        /// </summary>
        public PropertySymbol WithService(object service, Type elementType)
        {
            _services.Add(new KeyValuePair<Type, object>(elementType, service));
            return this;
        }

        public override string ToString() => Name;
    }

    [Flags]
    public enum MutationAttributes
    {
        PersistFile = 1
    }

    /// <summary>
    /// Changes a source file written by an older version into the current form.
    /// </summary>
    public interface IXmlMutation
    {
        Version Version { get; }

        bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces);
    }

    public static class VersionExtensions
    {
        private const string Phases = "dabf";

        /// <summary>
        /// Parses a version such as "2.0.0d1": major, minor and fix, then the phase (d, a, b or f) and build.
        /// </summary>
        public static Version Parse(string text)
        {
            var phaseIndex = text.IndexOfAny(Phases.ToCharArray());
            if (phaseIndex < 0)
            {
                return Version.Parse(text);
            }
            var numbers = Version.Parse(text.Substring(0, phaseIndex));
            var phase = Phases.IndexOf(text[phaseIndex]);
            var build = int.Parse(text.Substring(phaseIndex + 1), CultureInfo.InvariantCulture);
            return new Version(numbers.Major, numbers.Minor, Math.Max(numbers.Build, 0), phase * 10000 + build);
        }

        public static string ToVersionString(this Version version)
        {
            var revision = Math.Max(version.Revision, 0);
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}{3}{4}",
                version.Major, version.Minor, Math.Max(version.Build, 0), Phases[revision / 10000], revision % 10000);
        }
    }
}
