// Stand-in for LabVIEW NXG's diagram nodes in NationalInstruments.SourceModel (nodes, their terminals and where they sit);
// not the real SDK.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A node on a diagram. Its terminals are its <see cref="NodeTerminal"/> components, in order.
    /// </summary>
    public abstract class Node : Element
    {
        public float Width { get; set; }

        public float Height { get; set; }

        public IEnumerable<NodeTerminal> Terminals => Components.OfType<NodeTerminal>();

        /// <summary>
        /// The help text of a terminal: its direction and data type.
        /// </summary>
        public string GetTerminalDescription(Terminal terminal)
        {
            return terminal.Direction + ", " + terminal.DataType;
        }

        public virtual IDocumentation CreateDocumentationForTerminal(Terminal terminal)
        {
            return new Documentation { Name = terminal.TerminalIdentifier, Description = GetTerminalDescription(terminal) };
        }
    }

    /// <summary>
    /// The size of a terminal, valued as its height in pixels.
    /// </summary>
    public enum TerminalSize
    {
        SingleWidth = 10
    }

    /// <summary>
    /// The places of terminals on a node's left (input) and right (output) edges, one row per index.
    /// </summary>
    public static class TerminalHotspots
    {
        public static SMRect CreateInputTerminalHotspot(TerminalSize size, int index)
        {
            return new SMRect(0, index * (float)size, (float)size, (float)size);
        }

        public static SMRect CreateOutputTerminalHotspot(TerminalSize size, float nodeWidth, int index)
        {
            return new SMRect(nodeWidth - (float)size, index * (float)size, (float)size, (float)size);
        }
    }

    /// <summary>
    /// A terminal of a source-model node; its documentation comes from the node.
    /// </summary>
    public class NodeTerminal : Terminal
    {
        public NodeTerminal(Direction direction, NIType dataType, string terminalIdentifier, SMRect hotspot)
            : base(direction, dataType, terminalIdentifier)
        {
            Hotspot = hotspot;
        }

        public SMRect Hotspot { get; }

        protected override IDocumentation CreateDocumentation()
        {
            return (Owner as Node)?.CreateDocumentationForTerminal(this) ?? base.CreateDocumentation();
        }
    }
}
