// Stand-in for LabVIEW NXG's NationalInstruments.CommonModel (terminals shared by the source model and DFIR) and the
// data-flow direction (NationalInstruments); not the real SDK.
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;

namespace NationalInstruments
{
    /// <summary>
    /// Whether data flows into or out of a terminal or accessor.
    /// </summary>
    public enum Direction
    {
        Input,
        Output
    }
}

namespace NationalInstruments.CommonModel
{
    /// <summary>
    /// A terminal of a node: where a wire carries data of its type in or out.
    /// </summary>
    public class Terminal : Element
    {
        public Terminal(Direction direction, NIType dataType, string terminalIdentifier)
        {
            Direction = direction;
            DataType = dataType;
            TerminalIdentifier = terminalIdentifier;
        }

        public override XName XmlElementName => XName.Get(nameof(Terminal), "http://www.ni.com/PlatformFramework");

        public Direction Direction { get; }

        public NIType DataType { get; set; }

        public string TerminalIdentifier { get; }

        /// <summary>
        /// The terminal at the other end of the wire, or null when the terminal is not wired.
        /// </summary>
        public Terminal ConnectedTerminal { get; set; }

        /// <summary>
        /// The errors that compiling found on this terminal.
        /// </summary>
        public IList<string> DfirMessages { get; } = new List<string>();
    }
}
