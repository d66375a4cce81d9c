using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.PanelCommon.SourceModel;
using System.Reflection;
using System.Xml.Linq;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Describes the Vision Common namespace schema
    /// </summary>
    [ParsableNamespaceSchema(ParsableNamespaceName, NamespaceVersionString)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class VisionCommonNamespaceSchema : NamespaceSchema
    {
        /// <summary>
        /// This string is associated with the latest namespace version for these elements.
        /// </summary>
        public const string ParsableNamespaceName = "http://www.ni.com/VisionCommon";

        /// <summary>
        /// This is the latest namespace version for these elements.
        /// </summary>
        public const string NamespaceVersionString = "2.0.0d1";

        /// <summary>
        /// This is the oldest version of the schema that we promise to parse correctly, and, whenever possible,
        /// common code can be used to serialize.
        /// </summary>
        public const string OldestCompatibleVersionString = "1.0.0d0";

        /// <summary>
        /// The XML mutations this schema hands out through Mutations, each built with the version
        /// it concerns. One adds a UDRValueResolver dependency to this namespace's DisplayControl
        /// elements; the other is named for a change to the SelectedTool enum.
        /// </summary>
        readonly IXmlMutation[] _mutations =
        {
            new AddControlDefinitionDependencyToControlMutation(XName.Get("DisplayControl", ParsableNamespaceName), XName.Get("UDRValueResolver"), "1.0.0d0", new DateTime(2017, 7, 26)),
            new SelectedToolEnumChangeMutation(NationalInstruments.DynamicProperties.VersionExtensions.Parse("1.0.0d1"), new DateTime(2018, 7, 1))
        };

        /// <summary>
        /// Initializes a <see cref="VisionCommonNamespaceSchema"/>.
        /// </summary>
        public VisionCommonNamespaceSchema()
            : base(Assembly.GetExecutingAssembly())
        {
            // Both constants go through VersionExtensions.Parse, as one mutation's version does,
            // so they must keep a format it accepts.
            this.Version = NationalInstruments.DynamicProperties.VersionExtensions.Parse(NamespaceVersionString);
            this.OldestCompatibleVersion = NationalInstruments.DynamicProperties.VersionExtensions.Parse(OldestCompatibleVersionString);
        }

        /// <inheritdoc />
        /// <summary>
        /// Returns the name of this feature set.
        /// Used to name the product, in dialog boxes, version history, etc.
        /// </summary>
        public override string FeatureSetName => "Vision Common";

        /// <summary>
        /// Gets the namespace name for this file type.
        /// </summary>
        public override string NamespaceName => ParsableNamespaceName;

        /// <summary>
        /// Returns the same array every time; the schema is a Shared part, so one instance serves
        /// the container.
        /// </summary>
        public override IEnumerable<IXmlMutation> Mutations => _mutations;
    }
}
