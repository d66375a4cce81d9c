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
    public class ClearROIPluginNodeDfir : PluginNode
    {
        /// <summary>
        /// <see cref="NationalInstruments.Dfir.Plugin.PluginNode(NationalInstruments.Dfir.Node, PluginNodeTerminalInfo)"/>
        /// </summary>
        public ClearROIPluginNodeDfir(NationalInstruments.Dfir.Node parentNode, PluginNodeTerminalInfo terminalInfo, NationalInstruments.Composition.ICompositionHost host)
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
        private ClearROIPluginNodeDfir(NationalInstruments.Dfir.Node parentNode, ClearROIPluginNodeDfir toCopy, NodeCopyInfo nodeCopyInfo)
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
            return new ClearROIPluginNodeDfir(newParentNode, this, copyInfo);
        }

        /// <inheritdoc />
        public override DecomposeStrategy DecomposeWhen(ISemanticAnalysisTargetInfo targetInfo)
        {
            // DecomposeAsync reads the reference type from Terminals[0], which
            // DoTypePropagationAsync has assigned.
            return DecomposeStrategy.DuringDecomposeSemantic;
        }

        /// <summary>
        /// Call the DisplayControlBaseProxy.ClearROI method.
        /// </summary>
        public override Task DecomposeAsync(Diagram diagram, DecompositionTerminalAssociator terminalAssociator, ISemanticAnalysisTargetInfo targetInfo, CompileCancellationToken cancellationToken)
        {
            // Use the data type of the first terminal, which is the ref var.
            var refType = this.Terminals[0].DataType;

            // First, resolve the name of the method that you want to call on the data type.  This method resolution takes into account the data type and
            // which method will be called based on the Moc that you compile to.  In this case, we can treat this resolution as static and always
            // calling the same method, so resolve it now.
            var resolvedMethodType = DataTypes.DotNetTypeParseHelperDeprecated.ConvertDotNetMethodInfoToNITypeDeprecated(typeof(DisplayControlBaseProxy).GetMethod("ClearROI"), refType);

            // If ClearROI cannot be resolved against the reference type, no method call is created
            // and no terminal is associated, so the node decomposes to nothing.
            if (resolvedMethodType != DataTypes.NIType.Unset)
            {
                // This is required in order to ensure that this plugin node works properly with the HDL compiler
                var methodTypeTarget = resolvedMethodType.AddDoesNotImplementMocCompilerAttribute();

                // Create the method call node, specifying the target type and the method name
                var methodCall = MethodCall.CreateWithErrorTerminals(diagram, refType, methodTypeTarget);

                // Associate the ControlRefInTerminal with the method call's instance in graph terminal.
                terminalAssociator.AssociateTerminalByIdentifier(ControlRefInTerminalIdentifier, methodCall.InstanceInTerminal);
                // Associate the ControlRefOutTerminal with the method call's instance out graph terminal.
                terminalAssociator.AssociateTerminalByIdentifier(ControlRefOutTerminalIdentifier, methodCall.InstanceOutTerminal);

                // Associate the ErrorInTerminal with the method call's error in graph terminal.
                terminalAssociator.AssociateTerminalByIdentifier(ErrorInTerminalIdentifier, methodCall.ErrorInTerminal);
                // Associate the ErrorOutTerminal with the method call's error out graph terminal.
                terminalAssociator.AssociateTerminalByIdentifier(ErrorOutTerminalIdentifier, methodCall.ErrorOutTerminal);
            }

            return AsyncHelpers.CompletedTask;
        }

        /// <inheritdoc />
        public override Task DoTypePropagationAsync(ITypePropagationAccessor typePropagationAccessor, CompileCancellationToken cancellationToken)
        {
            // Get the reference in and reference out terminals
            var controlRefInTerminal = this.Terminals[0];
            // Terminal order is 0 for reference in and 1 for reference out. These indices must
            // match the terminal info the node was built with.
            var controlRefOutTerminal = this.Terminals[1];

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
        /// Identifier of the error in terminal.
        /// </summary>
        internal static readonly string ErrorInTerminalIdentifier = LocalizedStrings.ErrorInName;

        /// <summary>
        /// Identifier of the error out terminal.
        /// </summary>
        internal static readonly string ErrorOutTerminalIdentifier = LocalizedStrings.ErrorOutName;

        /// <summary>
        /// Stores the DisplayControlBaseProxy type
        /// </summary>
        private readonly NIType _displayControlBaseProxyClassType;
    }
}
