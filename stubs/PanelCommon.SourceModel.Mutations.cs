// Stand-in for LabVIEW NXG's AddControlDefinitionDependencyToControlMutation (NationalInstruments.PanelCommon.SourceModel); not the real SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>
    /// Gives each control element of the named kind the attribute that holds its control definition
    /// (its data type), empty until the definition is resolved, where an older file lacks it.
    /// </summary>
    public class AddControlDefinitionDependencyToControlMutation : IXmlMutation
    {
        private readonly XName _controlName;
        private readonly XName _dependencyAttributeName;

        public AddControlDefinitionDependencyToControlMutation(XName controlName, XName dependencyAttributeName, string version, DateTime dateAdded)
        {
            _controlName = controlName;
            _dependencyAttributeName = dependencyAttributeName;
            Version = VersionExtensions.Parse(version);
        }

        public Version Version { get; }

        public bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            var controls = rootElement.DescendantsAndSelf(_controlName).Where(control => control.Attribute(_dependencyAttributeName) == null).ToList();
            foreach (var control in controls)
            {
                control.SetAttributeValue(_dependencyAttributeName, string.Empty);
            }
            return controls.Count > 0;
        }
    }
}
