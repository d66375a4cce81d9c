using System;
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
    public class GetLastEventPluginNode : Node, IDfirBuilderNodeProvider
    {
        /// <summary>
        /// Used by both the parser attribute and XmlElementName. Changing it in one place stops
        /// saved nodes from parsing into this class.
        /// </summary>
        private const string ElementName = "GetLastEventPluginNode";

        #region constructor and destructor

        /// <summary>
        /// Private so that instances come only from Create, where Initialize always follows
        /// construction.
        /// </summary>
        private GetLastEventPluginNode(ICompositionHost host)
        {
            // The terminals below sit in these rows. Inputs are 0 Control Reference, 1 error and 2
            // which-events. Outputs are 0 Control Reference, 1 error, 2 type, 3 tool, 4
            // coordinates and 5 other parameters. A height of 70 rather than 40 leaves room for
            // the six output rows. The error terminals are built last but still sit in row 1,
            // because the row index, not construction order, sets the position.
            Height = 70;
            // Must be set before the output hotspots below are created, since they are placed at
            // this width.
            Width = 40;

            // Converted once and shared by both Control Reference terminals so input and output
            // match. The which-events input and type output likewise share EventsList. Coordinates
            // come out as an Int32 array and other parameters as a Single array.
            var proxyType = DotNetTypeParseHelperDeprecated.ConvertDotNetTypeToNITypeDeprecated(typeof(DisplayControlBaseProxy), DefaultPropertyTypeDescriber.Instance, host);

            // Define input ControlReference terminal and its relative position
            ControlRefInTerminal = new NodeTerminal(
                Direction.Input, proxyType, GetLastEventPluginNodeDfir.ControlRefInTerminalIdentifier, TerminalHotspots.CreateInputTerminalHotspot(TerminalSize.SingleWidth, 0));

            // Define input in WhichEvents terminal and its relative position
            FirstInWhichEventsTerminal = new NodeTerminal(
                Direction.Input, GetLastEventPluginNodeDfir.EventsList, GetLastEventPluginNodeDfir.FirstInTerminalIdentifier, TerminalHotspots.CreateInputTerminalHotspot(TerminalSize.SingleWidth, 2));

            // Define output Control Reference terminal and its relative position
            ControlRefOutTerminal = new NodeTerminal(
                Direction.Output, proxyType, GetLastEventPluginNodeDfir.ControlRefOutTerminalIdentifier, TerminalHotspots.CreateOutputTerminalHotspot(TerminalSize.SingleWidth, Width, 0));

            // Define output Type terminal and its relative position
            FirstOutType = new NodeTerminal(
                Direction.Output, GetLastEventPluginNodeDfir.EventsList, GetLastEventPluginNodeDfir.FirstOutTerminalIdentifier, TerminalHotspots.CreateOutputTerminalHotspot(TerminalSize.SingleWidth, Width, 2));

            // Define output Tool terminal and its relative position
            SecondOutTool = new NodeTerminal(
                Direction.Output, GetLastEventPluginNodeDfir.ToolsList, GetLastEventPluginNodeDfir.SecondOutTerminalIdentifier, TerminalHotspots.CreateOutputTerminalHotspot(TerminalSize.SingleWidth, Width, 3));

            // Define output Coordinates terminal and its relative position
            ThirdOutCoordinates = new NodeTerminal(
                Direction.Output, NITypes.Int32Array1D, GetLastEventPluginNodeDfir.ThirdOutTerminalIdentifier, TerminalHotspots.CreateOutputTerminalHotspot(TerminalSize.SingleWidth, Width, 4));

            // Define output Other Parameters terminal and its relative position
            FourthOutOtherParameters = new NodeTerminal(
                Direction.Output, NITypes.SingleArray1D, GetLastEventPluginNodeDfir.FourthOutTerminalIdentifier, TerminalHotspots.CreateOutputTerminalHotspot(TerminalSize.SingleWidth, Width, 5));

            // Define Error In terminal and its relative position
            ErrorInTerminal = new NodeTerminal(
                Direction.Input, NITypes.Error, GetLastEventPluginNodeDfir.ErrorInTerminalIdentifier, TerminalHotspots.CreateInputTerminalHotspot(TerminalSize.SingleWidth, 1));

            // Define Error Out terminal and its relative position
            ErrorOutTerminal = new NodeTerminal(
                Direction.Output, NITypes.Error, GetLastEventPluginNodeDfir.ErrorOutTerminalIdentifier, TerminalHotspots.CreateOutputTerminalHotspot(TerminalSize.SingleWidth, Width, 1));
        }

        /// <summary>
        /// Parser factory method for GetLastEventPluginNode
        /// </summary>
        /// <param name="elementCreateInfo">Optional, pass null to indicate new element is being created. Otherwise this is either a VI element or an XmlData element to de-serialize the element state from</param>
        /// <returns>A new instance of the GetLastEventPluginNode</returns>
        [XmlParserFactoryMethod(ElementName, "http://www.ni.com/VisionCommon")]
        public static GetLastEventPluginNode Create(IElementCreateInfo elementCreateInfo)
        {
            // Null means a new node, not one de-serialized from a VI or XML data.
            if (elementCreateInfo == null)
            {
                elementCreateInfo = ElementCreateInfo.ForNew;
            }
            var instance = new GetLastEventPluginNode(elementCreateInfo.Host);
            // Called after the constructor so all nine terminals exist before Components is
            // walked.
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
                // All nine terminals must be listed here. Yield order, not row order, sets the
                // insertion order in Initialize.
                yield return ControlRefInTerminal;
                yield return FirstInWhichEventsTerminal;
                yield return ControlRefOutTerminal;
                yield return FirstOutType;
                yield return SecondOutTool;
                yield return ThirdOutCoordinates;
                yield return FourthOutOtherParameters;
                yield return ErrorInTerminal;
                yield return ErrorOutTerminal;
            }
        }

        /// <inheritdoc />
        public override XName XmlElementName
        {
            // The namespace must match the one on the Create attribute.
            get { return XName.Get(ElementName, "http://www.ni.com/VisionCommon"); }
        }

        /// <summary>
        /// The Control Reference input terminal
        /// </summary>
        NodeTerminal ControlRefInTerminal { get; set; }

        /// <summary>
        /// The Include Events input terminal
        /// </summary>
        NodeTerminal FirstInWhichEventsTerminal { get; set; }

        /// <summary>
        /// The Control Reference output terminal
        /// </summary>
        NodeTerminal ControlRefOutTerminal { get; set; }

        /// <summary>
        /// The Type output terminal
        /// </summary>
        NodeTerminal FirstOutType { get; set; }

        /// <summary>
        /// The Tool output terminal
        /// </summary>
        NodeTerminal SecondOutTool { get; set; }

        /// <summary>
        /// The Coordinates output terminal
        /// </summary>
        NodeTerminal ThirdOutCoordinates { get; set; }

        /// <summary>
        /// The Other Parameters output terminal
        /// </summary>
        NodeTerminal FourthOutOtherParameters { get; set; }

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

            // Each terminal is inserted as a child only after base initialization has run.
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
                Name = LocalizedStrings.GetLastEventPluginNodeName,
                InstanceName = LocalizedStrings.GetLastEventPluginNodeName,
                Description = LocalizedStrings.GetLastEventPluginNodeDescription
            };
        }

        /// <inheritdoc />
        public override IDocumentation CreateDocumentationForTerminal(Terminal terminal)
        {
            // The terminal's name is its raw identifier, not a localized string.
            return new Documentation
            {
                Name = terminal.TerminalIdentifier,
                Description = GetTerminalDescription(terminal)
            };
        }

        /// <inheritdoc />
        public NationalInstruments.Dfir.Node BuildDfirNode(PluginNodeTerminalInfo terminalInfo, IPluginNodeDfirBuilderHelper helper)
        {
            // The Dfir node receives the terminal info and host only. Its first argument is null
            // and helper is not passed on.
            return new GetLastEventPluginNodeDfir(null, terminalInfo, Host);
        }
        #endregion
    }
}
