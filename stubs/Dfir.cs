// Stand-in for LabVIEW NXG's compiler graph (NationalInstruments.Dfir, .Dfir.Plugin, .Dfir.Macro): DFIR nodes, diagrams,
// method calls and plug-in nodes; not the real SDK.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.CommonModel;
using NationalInstruments.Compiler;
using NationalInstruments.Compiler.SemanticAnalysis;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir.Plugin;

namespace NationalInstruments.Dfir
{
    /// <summary>
    /// A node of the compiler graph; a node made in a diagram is one of the diagram's nodes.
    /// </summary>
    public abstract class Node
    {
        protected Node(Node parentNode)
        {
            ParentNode = parentNode;
            (parentNode as Diagram)?.Nodes.Add(this);
        }

        public Node ParentNode { get; }

        public List<Terminal> Terminals { get; } = new List<Terminal>();

        public IList<Terminal> OutputTerminals => Terminals.Where(terminal => terminal.Direction == Direction.Output).ToList();

        protected Terminal AddTerminal(Direction direction, NIType dataType, string identifier)
        {
            var terminal = new Terminal(direction, dataType, identifier);
            Terminals.Add(terminal);
            return terminal;
        }
    }

    /// <summary>
    /// What a node copy is made for.
    /// </summary>
    public class NodeCopyInfo
    {
    }

    public class Diagram : Node
    {
        internal Diagram(DfirRoot dfirRoot)
            : base(null)
        {
            DfirRoot = dfirRoot;
        }

        public DfirRoot DfirRoot { get; }

        public List<Node> Nodes { get; } = new List<Node>();
    }

    /// <summary>
    /// The compiler graph of one definition: its block diagram and its data items.
    /// </summary>
    public class DfirRoot
    {
        public DfirRoot()
        {
            BlockDiagram = new Diagram(this);
        }

        public Diagram BlockDiagram { get; }

        public List<DataItem> DataItems { get; } = new List<DataItem>();

        public DataItem CreateDataItem(string name, NIType dataType)
        {
            var dataItem = new DataItem(name, dataType);
            DataItems.Add(dataItem);
            return dataItem;
        }
    }

    /// <summary>
    /// A named value of the definition, such as a control's.
    /// </summary>
    public class DataItem
    {
        internal DataItem(string name, NIType dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; }

        public NIType DataType { get; }
    }

    public class Constant : Node
    {
        private Constant(Node parentNode, object value, NIType dataType)
            : base(parentNode)
        {
            Value = value;
            OutputTerminal = AddTerminal(Direction.Output, dataType, "value");
        }

        public object Value { get; }

        public Terminal OutputTerminal { get; }

        public static Constant Create(Diagram diagram, object value, NIType dataType) => new Constant(diagram, value, dataType);
    }

    /// <summary>
    /// Reads (output terminal) or writes (input terminal) a data item.
    /// </summary>
    public class DataAccessor : Node
    {
        private DataAccessor(Node parentNode, DataItem dataItem, Direction direction)
            : base(parentNode)
        {
            DataItem = dataItem;
            Terminal = AddTerminal(direction, dataItem.DataType, dataItem.Name);
        }

        public DataItem DataItem { get; }

        public Terminal Terminal { get; }

        public static DataAccessor Create(Diagram diagram, DataItem dataItem, Direction direction) => new DataAccessor(diagram, dataItem, direction);
    }

    /// <summary>
    /// The input and output terminals of one method parameter; null where the parameter is not passed that way.
    /// </summary>
    public class MethodCallTerminalInfo
    {
        internal MethodCallTerminalInfo(Terminal input, Terminal output)
        {
            Input = input;
            Output = output;
        }

        public Terminal Input { get; }

        public Terminal Output { get; }
    }

    /// <summary>
    /// Calls a method: error in and out, the instance in and out for a method called on a value, the return value,
    /// and one terminal per way each parameter is passed, named after the parameter. Inputs come before outputs.
    /// </summary>
    public class MethodCall : Node
    {
        private MethodCall(Node parentNode, NIType targetType, NIType methodType, CompilableDefinitionName targetName)
            : base(parentNode)
        {
            TargetType = targetType;
            MethodType = methodType;
            TargetName = targetName;
            UpdateTerminals();
        }

        /// <summary>
        /// The type of the instance the method is called on, or null for a function.
        /// </summary>
        public NIType TargetType { get; }

        public NIType MethodType { get; }

        public CompilableDefinitionName TargetName { get; }

        public Terminal ErrorInTerminal => GetTerminal(Direction.Input, "error in");

        public Terminal ErrorOutTerminal => GetTerminal(Direction.Output, "error out");

        public Terminal InstanceInTerminal => GetTerminal(Direction.Input, "instance");

        public Terminal InstanceOutTerminal => GetTerminal(Direction.Output, "instance");

        public static MethodCall CreateWithErrorTerminals(Diagram diagram, NIType targetType, NIType methodType) => new MethodCall(diagram, targetType, methodType, null);

        public static MethodCall CreateWithErrorTerminals(Diagram diagram, NIType methodType, CompilableDefinitionName targetName) => new MethodCall(diagram, null, methodType, targetName);

        /// <summary>
        /// Adds the terminals the method type calls for that the node does not have yet.
        /// </summary>
        public void UpdateTerminals()
        {
            var parameters = MethodType.GetParameters().ToList();
            Ensure(Direction.Input, NITypes.Error, "error in");
            if (TargetType != null)
            {
                Ensure(Direction.Input, TargetType, "instance");
            }
            parameters.Where(parameter => parameter.IsPassed(NIParameterPassingRule.In)).ToList().ForEach(parameter => Ensure(Direction.Input, parameter.ParameterDataType, parameter.Name));
            Ensure(Direction.Output, NITypes.Error, "error out");
            if (TargetType != null)
            {
                Ensure(Direction.Output, TargetType, "instance");
            }
            if (MethodType.ReturnType != NITypes.Void)
            {
                Ensure(Direction.Output, MethodType.ReturnType, "return value");
            }
            parameters.Where(parameter => parameter.IsPassed(NIParameterPassingRule.Out)).ToList().ForEach(parameter => Ensure(Direction.Output, parameter.ParameterDataType, parameter.Name));
        }

        /// <summary>
        /// The first terminal of this name: the input where the parameter is passed in.
        /// </summary>
        public Terminal GetTerminal(string name) => Terminals.FirstOrDefault(terminal => terminal.TerminalIdentifier == name);

        public MethodCallTerminalInfo GetTerminalInfo(NIType parameter) =>
            new MethodCallTerminalInfo(GetTerminal(Direction.Input, parameter.Name), GetTerminal(Direction.Output, parameter.Name));

        private Terminal GetTerminal(Direction direction, string name) =>
            Terminals.FirstOrDefault(terminal => terminal.Direction == direction && terminal.TerminalIdentifier == name);

        private void Ensure(Direction direction, NIType dataType, string name)
        {
            (GetTerminal(direction, name) ?? AddTerminal(direction, dataType, name)).DataType = dataType;
        }
    }

    public enum SourceModelIdSource
    {
        ModelBacked
    }

    public static class WiringHelpers
    {
        /// <summary>
        /// Wires two terminals to each other.
        /// </summary>
        public static void WireTogether(Terminal first, Terminal second, SourceModelIdSource idSource)
        {
            first.ConnectedTerminal = second;
            second.ConnectedTerminal = first;
        }
    }

    /// <summary>
    /// When a plug-in node is replaced by its decomposition.
    /// </summary>
    public enum DecomposeStrategy
    {
        DuringDecomposeSemantic
    }

    /// <summary>
    /// Joins the terminals of a node being decomposed to the terminals of its decomposition.
    /// </summary>
    public class DecompositionTerminalAssociator
    {
        private readonly Node _node;
        private readonly Dictionary<Terminal, Terminal> _associations = new Dictionary<Terminal, Terminal>();

        public DecompositionTerminalAssociator(Node node)
        {
            _node = node;
        }

        /// <summary>
        /// Each terminal of the decomposed node with the decomposition's terminal it is joined to.
        /// </summary>
        public IReadOnlyDictionary<Terminal, Terminal> Associations => _associations;

        public void AssociateTerminalByIdentifier(string terminalIdentifier, Terminal decompositionTerminal)
        {
            _associations.Add(_node.Terminals.Single(terminal => terminal.TerminalIdentifier == terminalIdentifier), decompositionTerminal);
        }
    }
}

namespace NationalInstruments.Dfir.Plugin
{
    /// <summary>
    /// The terminals the host gives a plug-in node: the source node's terminals, in order, with their wires.
    /// </summary>
    public class PluginNodeTerminalInfo
    {
        public PluginNodeTerminalInfo(IEnumerable<Terminal> terminals)
        {
            Terminals = terminals.ToList();
        }

        public IReadOnlyList<Terminal> Terminals { get; }
    }

    /// <summary>
    /// The DFIR node of a plug-in's diagram node: it propagates types onto its terminals and decomposes into other nodes.
    /// </summary>
    public abstract class PluginNode : Node
    {
        protected PluginNode(Node parentNode, PluginNodeTerminalInfo terminalInfo)
            : base(parentNode)
        {
            CopyTerminals(terminalInfo.Terminals);
        }

        protected PluginNode(Node parentNode, PluginNode toCopy, NodeCopyInfo copyInfo)
            : base(parentNode)
        {
            CopyTerminals(toCopy.Terminals);
        }

        public abstract DecomposeStrategy DecomposeWhen(ISemanticAnalysisTargetInfo targetInfo);

        public abstract Task DecomposeAsync(Diagram diagram, DecompositionTerminalAssociator terminalAssociator, ISemanticAnalysisTargetInfo targetInfo, CompileCancellationToken cancellationToken);

        public abstract Task DoTypePropagationAsync(ITypePropagationAccessor typePropagationAccessor, CompileCancellationToken cancellationToken);

        protected abstract Node CopyNodeInto(Node newParentNode, NodeCopyInfo copyInfo);

        private void CopyTerminals(IEnumerable<Terminal> terminals)
        {
            foreach (var terminal in terminals)
            {
                AddTerminal(terminal.Direction, terminal.DataType, terminal.TerminalIdentifier).ConnectedTerminal = terminal.ConnectedTerminal;
            }
        }
    }
}

namespace NationalInstruments.Dfir.Macro
{
    /// <summary>
    /// What the host offers a node while it builds the node's DFIR.
    /// </summary>
    public interface IPluginNodeDfirBuilderHelper
    {
    }

    /// <summary>
    /// A source-model node that builds its own DFIR node.
    /// </summary>
    public interface IDfirBuilderNodeProvider
    {
        Node BuildDfirNode(PluginNodeTerminalInfo terminalInfo, IPluginNodeDfirBuilderHelper helper);
    }
}
