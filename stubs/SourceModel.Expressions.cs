// Stand-in for LabVIEW NXG's property expressions in NationalInstruments.SourceModel; not the real SDK.
namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// The value of an element property.
    /// </summary>
    public abstract class PropertyExpression
    {
        public abstract object CurrentValue { get; }
    }

    /// <summary>
    /// A property value held as it is.
    /// </summary>
    public class ValueExpression : PropertyExpression
    {
        public ValueExpression(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public override object CurrentValue => Value;
    }
}
