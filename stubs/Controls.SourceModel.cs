// Stand-in for LabVIEW NXG's NationalInstruments.Controls.SourceModel; not the real SDK.
using System.Xml.Linq;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// A control that shows the name of an I/O resource of its data type.
    /// </summary>
    public class IONameControlModel : VisualModel
    {
        public override XName XmlElementName => XName.Get("IONameControl", "http://www.ni.com/Controls");

        /// <summary>
        /// Whether the user may type a name into the control.
        /// </summary>
        public bool IsEditable { get; set; } = true;

        public NIType DataType { get; set; }

        public static IONameControlModel Create(IElementCreateInfo info)
        {
            var model = new IONameControlModel();
            model.Initialize(info);
            return model;
        }
    }
}
