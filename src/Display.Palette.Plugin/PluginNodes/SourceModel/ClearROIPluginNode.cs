using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

using NationalInstruments.CommonModel;
using NationalInstruments.Compiler;
using NationalInstruments.Composition;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir.Macro;
using NationalInstruments.Dfir.Plugin;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.VisionCommon.Display.Models;
using NationalInstruments.VisionCommon.PluginNodes.Dfir;


namespace NationalInstruments.VisionCommon.PluginNodes.SourceModel
{
    /// <summary>
    /// Source Model for the PluginNode
    /// </summary>
    public class ClearROIPluginNode : Node, IDfirBuilderNodeProvider
    {
        /// <summary>
        /// Shared by the parser attribute on Create and by XmlElementName. Both must use the same
        /// name and namespace, or a saved node will not parse back into this class.
        /// </summary>
        private const string ElementName = "ClearROIPluginNode";

        #region constructor and destructor

        /// <summary>
        /// Private so that instances come only from Create, which always runs Initialize after
        /// construction.
        /// </summary>
        private ClearROIPluginNode(ICompositionHost host)
        {
            // Width must be set before the output terminals are built, because their hotspots are
            // placed at this width.
            Height = 40;
            Width = 40;

            // Converted once and shared by both Control Reference terminals, so the input and
            // output carry the same type.
            var proxyType = DotNetTypeParseHelperDeprecated.ConvertDotNetTypeToNITypeDeprecated(typeof(DisplayControlBaseProxy), DefaultPropertyTypeDescriber.Instance, host);

            // Define input ControlReference terminal and its relative position
            ControlRefInTerminal = new NodeTerminal(
                Direction.Input, proxyType, ClearROIPluginNodeDfir.ControlRefInTerminalIdentifier, TerminalHotspots.CreateInputTerminalHotspot(TerminalSize.SingleWidth, 0));

            // Define output Control Reference terminal and its relative position
            ControlRefOutTerminal = new NodeTerminal(
                Direction.Output, proxyType, ClearROIPluginNodeDfir.ControlRefOutTerminalIdentifier, TerminalHotspots.CreateOutputTerminalHotspot(TerminalSize.SingleWidth, Width, 0));

            // Define Error In terminal and its relative position
            ErrorInTerminal = new NodeTerminal(
                Direction.Input, NITypes.Error, ClearROIPluginNodeDfir.ErrorInTerminalIdentifier, TerminalHotspots.CreateInputTerminalHotspot(TerminalSize.SingleWidth, 1));

            // Define Error Out terminal and its relative position
            ErrorOutTerminal = new NodeTerminal(
                Direction.Output, NITypes.Error, ClearROIPluginNodeDfir.ErrorOutTerminalIdentifier, TerminalHotspots.CreateOutputTerminalHotspot(TerminalSize.SingleWidth, Width, 1));
        }

        /// <summary>
        /// Parser factory method for ClearROIPluginNode
        /// </summary>
        /// <param name="elementCreateInfo">Optional, pass null to indicate new element is being created. Otherwise this is either a VI element or an XmlData element to de-serialize the element state from</param>
        /// <returns>A new instance of the ClearROIPluginNode</returns>
        [XmlParserFactoryMethod(ElementName, "http://www.ni.com/VisionCommon")]
        public static ClearROIPluginNode Create(IElementCreateInfo elementCreateInfo)
        {
            // Null means a brand-new node rather than one read from a VI or XML data.
            if (elementCreateInfo == null)
            {
                elementCreateInfo = ElementCreateInfo.ForNew;
            }
            var instance = new ClearROIPluginNode(elementCreateInfo.Host);
            // Runs after the constructor so the terminals already exist when Components is walked
            // during initialization.
            instance.Initialize(elementCreateInfo);

            return instance;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the components within this element.  Used to build the associations.
        /// </summary>
        public override IEnumerable<Element> Components
        {
            get
            {
                // Every terminal must be yielded here, since Initialize inserts components only
                // from this list.
                yield return ControlRefInTerminal;
                yield return ControlRefOutTerminal;
                yield return ErrorInTerminal;
                yield return ErrorOutTerminal;
            }
        }

        /// <inheritdoc />
        public override XName XmlElementName
        {
            get { return XName.Get(ElementName, "http://www.ni.com/VisionCommon"); }
        }

        /// <summary>
        /// The Control Reference input terminal
        /// </summary>
        NodeTerminal ControlRefInTerminal { get; set; }

        /// <summary>
        /// The Control Reference output terminal
        /// </summary>
        NodeTerminal ControlRefOutTerminal { get; set; }

        /// <summary>
        /// The error in input terminal
        /// </summary>
        NodeTerminal ErrorInTerminal { get; set; }

        /// <summary>
        /// The error out output terminal
        /// </summary>
        NodeTerminal ErrorOutTerminal { get; set; }
        #endregion

        #region initialization methods

        /// <inheritdoc/>
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);

            // Base initialization runs first, then each terminal from Components is inserted as a
            // child of this node.
            foreach (var component in Components)
            {
                OnComponentInserted(component);
            }
        }

        /// <inheritdoc />
        protected override IDocumentation CreateDocumentation()
        {
            return new Documentation(base.CreateDocumentation())
            {
                Name = LocalizedStrings.ClearROIPluginNodeName,
                InstanceName = LocalizedStrings.ClearROIPluginNodeName,
                Description = LocalizedStrings.ClearROIPluginNodeDescription
            };
        }

        /// <inheritdoc />
        public override IDocumentation CreateDocumentationForTerminal(Terminal terminal)
        {
            // The terminal name is its raw identifier rather than a localized string.
            return new Documentation
            {
                Name = terminal.TerminalIdentifier,
                Description = GetTerminalDescription(terminal)
            };
        }

        /// <inheritdoc />
        public NationalInstruments.Dfir.Node BuildDfirNode(PluginNodeTerminalInfo terminalInfo, IPluginNodeDfirBuilderHelper helper)
        {
            // Only the terminal info and host reach the Dfir node. The first argument is always
            // null and helper is not passed on.
            return new ClearROIPluginNodeDfir(null, terminalInfo, Host);
        }
        #endregion
    }
}
