using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using NationalInstruments.Compiler;
using NationalInstruments.Compiler.SemanticAnalysis;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.Dfir.Plugin;
using NationalInstruments.VisionCommon.Display.Models;

namespace NationalInstruments.VisionCommon.PluginNodes.Dfir
{
    /// <summary>
    /// Compositional Dfir for the PluginNode
    /// </summary>
    public class GetLastEventPluginNodeDfir : PluginNode
    {
        /// <summary>
        /// <see cref="NationalInstruments.Dfir.Plugin.PluginNode(NationalInstruments.Dfir.Node, PluginNodeTerminalInfo)"/>
        /// </summary>
        public GetLastEventPluginNodeDfir(NationalInstruments.Dfir.Node parentNode, PluginNodeTerminalInfo terminalInfo, NationalInstruments.Composition.ICompositionHost host)
            : 
            base(parentNode, terminalInfo)
        {
            // The proxy type is converted once here because only the constructor receives the
            // composition host. Type propagation has no host, so it reuses this cached type.
            _displayControlBaseProxyClassType = NationalInstruments.DataTypes.DotNetTypeParseHelperDeprecated.ConvertDotNetTypeToNITypeDeprecated(typeof(DisplayControlBaseProxy), NationalInstruments.DataTypes.DefaultPropertyTypeDescriber.Instance, host);
        }

        /// <summary>
        /// Copy path used by CopyNodeInto. It takes the type the original node already converted
        /// instead of converting again, because no composition host is available here.
        /// </summary>
        private GetLastEventPluginNodeDfir(NationalInstruments.Dfir.Node parentNode, GetLastEventPluginNodeDfir toCopy, NodeCopyInfo nodeCopyInfo)
            :
            base(parentNode, toCopy, nodeCopyInfo)
        {
            _displayControlBaseProxyClassType = toCopy._displayControlBaseProxyClassType;
        }

        /// <inheritdoc />
        protected override NationalInstruments.Dfir.Node CopyNodeInto(NationalInstruments.Dfir.Node newParentNode, NodeCopyInfo copyInfo)
        {
            // Copies must go through the private constructor so the cached proxy type travels with
            // the node.
            return new GetLastEventPluginNodeDfir(newParentNode, this, copyInfo);
        }

        /// <inheritdoc />
        public override DecomposeStrategy DecomposeWhen(ISemanticAnalysisTargetInfo targetInfo)
        {
            // DecomposeAsync reads the reference type from Terminals[0], which
            // DoTypePropagationAsync has assigned.
            return DecomposeStrategy.DuringDecomposeSemantic;
        }

        /// <summary>
        /// Call the DisplayControlBaseProxy.GetLastEvent method.
        /// </summary>
        public override Task DecomposeAsync(Diagram diagram, DecompositionTerminalAssociator terminalAssociator, ISemanticAnalysisTargetInfo targetInfo, CompileCancellationToken cancellationToken)
        {
            // Use the data type of the first terminal, which is the ref var.
            var refType = this.Terminals[0].DataType;

            // First, resolve the name of the method that you want to call on the data type.  This method resolution takes into account the data type and
            // which method will be called based on the Moc that you compile to.  In this case, we can treat this resolution as static and always
            // calling the same method, so resolve it now.
            var resolvedMethodType = DataTypes.DotNetTypeParseHelperDeprecated.ConvertDotNetMethodInfoToNITypeDeprecated(typeof(DisplayControlBaseProxy).GetMethod("GetLastEvent"), refType);

            // If GetLastEvent cannot be resolved, no method call is created and nothing is
            // associated. Otherwise the wiring below depends on the parameter order of
            // GetLastEvent. Parameter 0 feeds WhichEvents. Parameters 1 to 4 drive Type, Tool,
            // Coordinates and Other Parameters, in that order. If the method has fewer than five
            // parameters, ElementAt throws. If they are reordered, terminals are routed to the
            // wrong parameters without any error.
            if (resolvedMethodType != DataTypes.NIType.Unset)
            {
                // This is required in order to ensure that this plugin node works properly with the HDL compiler
                var methodTypeTarget = resolvedMethodType.AddDoesNotImplementMocCompilerAttribute();

                // Create the method call node, specifying the target type and the method name
                var methodCall = MethodCall.CreateWithErrorTerminals(diagram, refType, methodTypeTarget);

                // Get a list of the parameters for the method call
                var parameters = methodTypeTarget.GetParameters();

                // Get the method call terminal info for the first parameter
                var methodCallFirstInfo = methodCall.GetTerminalInfo(parameters.ElementAt(0));
                // Associate the WhichEvents terminal with the input of the first parameter.
                terminalAssociator.AssociateTerminalByIdentifier(FirstInTerminalIdentifier, methodCallFirstInfo.Input);

                // Get the method call terminal info for the second parameter
                var methodCallSecondInfo = methodCall.GetTerminalInfo(parameters.ElementAt(1));
                // Associate the Type terminal with the output of the second parameter.
                terminalAssociator.AssociateTerminalByIdentifier(FirstOutTerminalIdentifier, methodCallSecondInfo.Output);

                // Get the method call terminal info for the third parameter
                var methodCallThirdInfo = methodCall.GetTerminalInfo(parameters.ElementAt(2));
                // Associate the Tool terminal with the output of the third parameter.
                terminalAssociator.AssociateTerminalByIdentifier(SecondOutTerminalIdentifier, methodCallThirdInfo.Output);

                // Get the method call terminal info for the fourth parameter
                var methodCallFourthInfo = methodCall.GetTerminalInfo(parameters.ElementAt(3));
                // Associate the Coordinates terminal with the output of the fourth parameter.
                terminalAssociator.AssociateTerminalByIdentifier(ThirdOutTerminalIdentifier, methodCallFourthInfo.Output);

                // Get the method call terminal info for the fifth parameter
                var methodCallFifthInfo = methodCall.GetTerminalInfo(parameters.ElementAt(4));
                // Associate the Other Parameters terminal with the output of the fifth parameter.
                terminalAssociator.AssociateTerminalByIdentifier(FourthOutTerminalIdentifier, methodCallFifthInfo.Output);

                // Associate the ErrorInTerminal with the method call's error in graph terminal.
                terminalAssociator.AssociateTerminalByIdentifier(ErrorInTerminalIdentifier, methodCall.ErrorInTerminal);
                // Associate the ErrorOutTerminal with the method call's error out graph terminal.
                terminalAssociator.AssociateTerminalByIdentifier(ErrorOutTerminalIdentifier, methodCall.ErrorOutTerminal);
                // Associate the ControlRefInTerminal with the method call's instance in graph terminal.
                terminalAssociator.AssociateTerminalByIdentifier(ControlRefInTerminalIdentifier, methodCall.InstanceInTerminal);
                // Associate the ControlRefOutTerminal with the method call's instance out graph terminal.
                terminalAssociator.AssociateTerminalByIdentifier(ControlRefOutTerminalIdentifier, methodCall.InstanceOutTerminal);
            }

            return AsyncHelpers.CompletedTask;
        }

        /// <inheritdoc />
        public override Task DoTypePropagationAsync(ITypePropagationAccessor typePropagationAccessor, CompileCancellationToken cancellationToken)
        {
            // Get the three main terminals
            var controlRefInTerminal = this.Terminals[0];
            // Unlike ClearROI, the reference out terminal is index 2, because WhichEvents sits at
            // index 1. These indices must follow the order in the node's terminal info.
            var controlRefOutTerminal = this.Terminals[2];
            // Only the reference terminals get a type here. WhichEvents is only checked for being
            // wired.
            var whichEventsInTerminal = this.Terminals[1];

            // Set the reference in and reference out terminals to the proxy type.
            controlRefInTerminal.DataType = _displayControlBaseProxyClassType;
            // Both terminals start as the base proxy type, so an unwired or incompatible input
            // still leaves both typed. A compatible wire then replaces both types, which lets a
            // more derived reference type pass through to the output unchanged.
            controlRefOutTerminal.DataType = _displayControlBaseProxyClassType;

            // If controlRefInTerminal is wired
            if (controlRefInTerminal.ConnectedTerminal != null
                // and the connected terminal is compatible with DisplayControlBaseProxy
                && controlRefInTerminal.ConnectedTerminal.DataType.IsOrImplements(_displayControlBaseProxyClassType))
            {
                // Set the controlRefInTerminal's type to the type of the wire.
                controlRefInTerminal.DataType = controlRefInTerminal.ConnectedTerminal.DataType;

                // Set the controlRefOutTerminal's type to the type of the wire.
                controlRefOutTerminal.DataType = controlRefInTerminal.ConnectedTerminal.DataType;
            }

            // Check that the controlRefInTerminal is wired
            SemanticAnalysisTools.TestRequiredTerminalConnected(controlRefInTerminal);
            // Check that the WhichEvents input terminal is wired
            SemanticAnalysisTools.TestRequiredTerminalConnected(whichEventsInTerminal);

            // return a completed task since we are finished.
            return AsyncHelpers.CompletedTask;
        }

        /// <summary>
        /// Identifier of the control reference input terminal.
        /// </summary>
        internal static readonly string ControlRefInTerminalIdentifier = LocalizedStrings.ImageDisplayReferenceInName;

        /// <summary>
        /// Identifier of the control reference output terminal.
        /// </summary>
        internal static readonly string ControlRefOutTerminalIdentifier = LocalizedStrings.ImageDisplayReferenceOutName;

        /// <summary>
        /// Identifier of the WhichEvents input terminal.
        /// </summary>
        internal static readonly string FirstInTerminalIdentifier = LocalizedStrings.GetLastEventPluginNodeWhichEventsName;

        /// <summary>
        /// Identifier of the Type output terminal.
        /// </summary>
        internal static readonly string FirstOutTerminalIdentifier = LocalizedStrings.GetLastEventPluginNodeTypeName;

        /// <summary>
        /// Identifier of the Tool output terminal.
        /// </summary>
        internal static readonly string SecondOutTerminalIdentifier = LocalizedStrings.GetLastEventPluginNodeToolName;

        /// <summary>
        /// Identifier of the Coordinates output terminal.
        /// </summary>
        internal static readonly string ThirdOutTerminalIdentifier = LocalizedStrings.GetLastEventPluginNodeCoordinatesName;

        /// <summary>
        /// Identifier of the Other Parameters output terminal.
        /// </summary>
        internal static readonly string FourthOutTerminalIdentifier = LocalizedStrings.GetLastEventPluginNodeOtherParametersName;

        /// <summary>
        /// Identifier of the error in terminal.
        /// </summary>
        internal static readonly string ErrorInTerminalIdentifier = LocalizedStrings.ErrorInName;

        /// <summary>
        /// Identifier of the error out terminal.
        /// </summary>
        internal static readonly string ErrorOutTerminalIdentifier = LocalizedStrings.ErrorOutName;

        /// <summary>
        /// The event list for the GetLastEvent method
        /// </summary>
        public static readonly NIType EventsList = NITypeExtensions.MakeEnumeration(NITypes.UInt32, LocalizedStrings.GetLastEventPluginNodeDrawEventName);

        /// <summary>
        /// The tool list for the GetLastEvent method
        /// </summary>
        public static readonly NIType ToolsList = NITypeExtensions.MakeEnumeration(NITypes.UInt32, LocalizedStrings.GetLastEventPluginNodeNoneToolName, LocalizedStrings.GetLastEventPluginNodeSelectionToolName, LocalizedStrings.GetLastEventPluginNodePointToolName, LocalizedStrings.GetLastEventPluginNodeLineToolName, LocalizedStrings.GetLastEventPluginNodeRectangleToolName, LocalizedStrings.GetLastEventPluginNodeOvalToolName, LocalizedStrings.GetLastEventPluginNodePolygonToolName, LocalizedStrings.GetLastEventPluginNodeClosedFreeHandToolName, LocalizedStrings.GetLastEventPluginNodeAnnulusToolName, LocalizedStrings.GetLastEventPluginNodeRotatedRectangleToolName, LocalizedStrings.GetLastEventPluginNodeZoomToolName, LocalizedStrings.GetLastEventPluginNodePanToolName, LocalizedStrings.GetLastEventPluginNodePolyLineToolName, LocalizedStrings.GetLastEventPluginNodeFreehandToolName);

        /// <summary>
        /// Stores the DisplayControlBaseProxy type
        /// </summary>
        private readonly NIType _displayControlBaseProxyClassType;
    }
}
