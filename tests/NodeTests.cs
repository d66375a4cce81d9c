/*
 * Tests two plugin nodes, Clear ROI and Get Last Event, across source-model creation, DFIR
 * building, decomposition into a single method call, and type propagation. Helpers create a source
 * node by name and build its DFIR node through IDfirBuilderNodeProvider. Terminals are compared as
 * "identifier|direction|type" strings, so order and types are checked together. Each node's
 * reference input is taken to be its first terminal. Wiring that terminal before building lets the
 * tests check that the connection and its type carry over to the DFIR node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.Dfir.Macro;
using NationalInstruments.Dfir.Plugin;
using NationalInstruments.SourceModel;
using NationalInstruments.VisionCommon;
using NationalInstruments.VisionCommon.Display.Models;
using NationalInstruments.VisionCommon.PluginNodes.Dfir;
using NationalInstruments.VisionCommon.PluginNodes.SourceModel;
using Xunit;
using Node = NationalInstruments.SourceModel.Node;

namespace VisionCommon.Tests
{
    public class NodeTests
    {
        /// <summary>
        /// Subclass of the display proxy, so the theory can wire a type more specific than the
        /// declared reference type and check that propagation adopts it; only its type is used, no
        /// instance is made.
        /// </summary>
        public class DerivedProxy : DisplayControlBaseProxy
        {
            public DerivedProxy()
                : base(null)
            {
            }
        }

        /// <summary>
        /// Declared type of both reference terminals, and the type they keep after propagation when
        /// the wire is absent or incompatible.
        /// </summary>
        private static readonly NIType Proxy = TypeOf(typeof(DisplayControlBaseProxy));
        private static readonly string RefIn = LocalizedStrings.ImageDisplayReferenceInName;
        private static readonly string RefOut = LocalizedStrings.ImageDisplayReferenceOutName;
        /// <summary>
        /// Both nodes end with the same error pair of the same type, so the full descriptions are
        /// built once here and placed last in each expected list.
        /// </summary>
        private static readonly string ErrorIn = LocalizedStrings.ErrorInName + "|Input|" + NITypes.Error;
        private static readonly string ErrorOut = LocalizedStrings.ErrorOutName + "|Output|" + NITypes.Error;

        /// <summary>
        /// Used both for the base proxy and for the theory's wire types, so the expected and
        /// propagated NITypes come from the same conversion and compare equal.
        /// </summary>
        private static NIType TypeOf(Type type) => DotNetTypeParseHelperDeprecated.ConvertDotNetTypeToNITypeDeprecated(type, DefaultPropertyTypeDescriber.Instance, null);

        /// <summary>
        /// Any name other than "ClearROI" yields a Get Last Event node, so the tests'
        /// "GetLastEvent" relies on this fallback.
        /// </summary>
        private static Node Create(string name) => name == "ClearROI" ? ClearROIPluginNode.Create(null) : (Node)GetLastEventPluginNode.Create(null);

        /// <summary>
        /// The terminal info wraps the source terminals, and the tests below expect the DFIR node's
        /// terminals in the same order.
        /// </summary>
        private static PluginNode Build(Node node) => (PluginNode)((IDfirBuilderNodeProvider)node).BuildDfirNode(new PluginNodeTerminalInfo(node.Terminals), null);

        private static string Describe(Terminal terminal) => terminal.TerminalIdentifier + "|" + terminal.Direction + "|" + terminal.DataType;

        /// <summary>
        /// Wires the source node's first terminal to a free-standing output terminal, builds, then
        /// checks the name, the first terminal's documentation, identical terminal lists on both
        /// nodes, and that only the first DFIR terminal is connected; an empty terminal list makes
        /// the array size -1 and throws OverflowException.
        /// </summary>
        private static void AssertCreatedAndBuilt(Node source, string name, params string[] terminals)
        {
            var wire = new Terminal(Direction.Output, Proxy, "reference");
            WiringHelpers.WireTogether(source.Terminals.First(), wire, SourceModelIdSource.ModelBacked);
            var node = Build(source);

            Assert.Equal(name, source.Documentation.Name);
            Assert.Equal(RefIn, source.Terminals.First().Documentation.Name);
            Assert.Equal(terminals, source.Terminals.Select(Describe));
            Assert.Equal(terminals, node.Terminals.Select(Describe));
            // Expected connections are the wire followed by terminals.Length - 1 nulls; for Clear
            // ROI's four terminals that is wire, null, null, null.
            Assert.Equal(new[] { wire }.Concat(new Terminal[terminals.Length - 1]), node.Terminals.Select(terminal => terminal.ConnectedTerminal));
        }

        [Fact]
        public void ClearROINodeHasReferenceAndErrorTerminalsAndBuildsItsDfir()
        {
            AssertCreatedAndBuilt(ClearROIPluginNode.Create(null), "Clear ROI", RefIn + "|Input|" + Proxy, RefOut + "|Output|" + Proxy, ErrorIn, ErrorOut);
        }

        [Fact]
        public void GetLastEventNodeHasEventTerminalsAndBuildsItsDfir()
        {
            // Get Last Event places its "which events" input right after reference in, and its
            // four outputs after reference out; both enumerations are UInt32-based with the single
            // member "Draw".
            AssertCreatedAndBuilt(
                GetLastEventPluginNode.Create(null),
                "Get Last Event",
                RefIn + "|Input|" + Proxy,
                "which events|Input|" + NITypes.UInt32.MakeEnumeration("Draw"),
                RefOut + "|Output|" + Proxy,
                "type|Output|" + NITypes.UInt32.MakeEnumeration("Draw"),
                "tool|Output|" + GetLastEventPluginNodeDfir.ToolsList,
                "coordinates|Output|" + NITypes.Int32Array1D,
                "other parameters|Output|" + NITypes.SingleArray1D,
                ErrorIn,
                ErrorOut);
        }

        /// <summary>
        /// Returns the lone MethodCall in a fresh diagram, together with the diagram terminal each
        /// node terminal was associated with, in node terminal order; Single throws if
        /// decomposition produced zero or several calls.
        /// </summary>
        private static (MethodCall Call, IEnumerable<Terminal> Joined) Decompose(string name)
        {
            var node = Build(Create(name));
            var diagram = new DfirRoot().BlockDiagram;
            var associator = new DecompositionTerminalAssociator(node);

            Assert.Equal(DecomposeStrategy.DuringDecomposeSemantic, node.DecomposeWhen(null));
            // Wait blocks until decomposition finishes, so the diagram and associations are
            // complete before they are read.
            node.DecomposeAsync(diagram, associator, null, null).Wait();
            return (diagram.Nodes.OfType<MethodCall>().Single(), node.Terminals.Select(terminal => associator.Associations[terminal]));
        }

        [Fact]
        public void ClearROIDecomposesIntoACallOfClearROI()
        {
            var (call, joined) = Decompose("ClearROI");

            // Clear ROI's call has no parameters, so its four terminals map only onto the instance
            // and error terminals.
            Assert.Empty(call.MethodType.GetParameters());
            Assert.Equal(new[] { call.InstanceInTerminal, call.InstanceOutTerminal, call.ErrorInTerminal, call.ErrorOutTerminal }, joined);
        }

        [Fact]
        public void GetLastEventDecomposesIntoACallOfGetLastEventWithEachParameterJoined()
        {
            var (call, joined) = Decompose("GetLastEvent");
            // Parameters are read in declaration order: the first feeds "which events" and the
            // next four feed the four outputs, as the expected list below shows.
            var parameters = call.MethodType.GetParameters().Select(call.GetTerminalInfo).ToList();

            Assert.Equal(
                new[]
                {
                    call.InstanceInTerminal, parameters[0].Input, call.InstanceOutTerminal, parameters[1].Output, parameters[2].Output,
                    parameters[3].Output, parameters[4].Output, call.ErrorInTerminal, call.ErrorOutTerminal
                },
                joined);
            Assert.DoesNotContain(null, joined);
        }

        /// <summary>
        /// Covers a derived-proxy wire, an int wire the reference input does not take, and no wire
        /// at all; "which events" is never wired, so Get Last Event always expects a message on it.
        /// </summary>
        [Theory]
        [InlineData("ClearROI", typeof(DerivedProxy))]
        [InlineData("ClearROI", null)]
        [InlineData("GetLastEvent", typeof(DerivedProxy))]
        [InlineData("GetLastEvent", typeof(int))]
        [InlineData("GetLastEvent", null)]
        public void ReferencesTakeACompatibleWiresTypeAndUnwiredRequiredInputsGetAnError(string name, Type wireType)
        {
            var source = Create(name);
            if (wireType != null)
            {
                WiringHelpers.WireTogether(source.Terminals.First(), new Terminal(Direction.Output, TypeOf(wireType), "wire"), SourceModelIdSource.ModelBacked);
            }
            var node = Build(source);

            node.DoTypePropagationAsync(null, null).Wait();

            // Only a DerivedProxy wire changes the reference type; for example an int wire leaves
            // both reference terminals at the base proxy type.
            var referenceType = wireType == typeof(DerivedProxy) ? TypeOf(wireType) : Proxy;
            Assert.Equal(new[] { referenceType, referenceType }, node.Terminals.Where(t => t.TerminalIdentifier == RefIn || t.TerminalIdentifier == RefOut).Select(t => t.DataType));
            // For ("GetLastEvent", null) this expects messages on reference in and then "which
            // events"; for ("ClearROI", DerivedProxy) it expects no terminal to carry a message.
            var unwired = new[] { wireType == null ? RefIn : null, name == "GetLastEvent" ? "which events" : null }.Where(identifier => identifier != null);
            Assert.Equal(unwired, node.Terminals.Where(t => t.DfirMessages.Any()).Select(t => t.TerminalIdentifier));
        }
    }
}
