/*
 * Two property serializers persist values wrapped in ValueExpression as text and read them back.
 * One handles ROI descriptors through the Legacy helpers, and the other handles user-defined
 * palettes stored as RGB arrays through the Serialize helpers. Both write an empty string for a
 * null value and report success on every parse. Equality is checked on the unwrapped values.
 */
using System.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.VisionCommon
{
    public class ROIDescriptorSerializer : PropertyExpressionSerializer
    {
        public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
            string data = string.Empty;
            if (value != null)
            {
                // A non-null value is expected to be a ValueExpression; its CurrentValue is cast
                // to ROIDescriptor with as before it is serialized.
                data = Legacy.SerializeROIDescriptor((value as ValueExpression).CurrentValue as Legacy.ROIDescriptor);
            }

            generator.WriteValue(data);
        }

        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            // The parsed descriptor is wrapped back in a ValueExpression, so Generate and AreEqual
            // get the same shape; this returns true whatever the stored text holds.
            value = new ValueExpression(Legacy.DeserializeROIDescriptor(parser.PropertyValue));
            return true;
        }
        
        public override bool AreEqual(object sourceValue, object targetValue)
        {
            if (sourceValue == null && targetValue == null)
            {
                return true;
            }
            var sourceDescriptor = (sourceValue as ValueExpression)?.Value as Legacy.ROIDescriptor;
            var targetDescriptor = (targetValue as ValueExpression)?.Value as Legacy.ROIDescriptor;
            // Two nulls count as equal. If only one side is null or not an ROI descriptor, the
            // result is false. Otherwise the descriptors are compared in depth.
            return sourceDescriptor != null && targetDescriptor != null && sourceDescriptor.DeepCompareEqual(targetDescriptor);
        }
    }

    public class UserDefinedPaletteSerializer : PropertyExpressionSerializer
    {
        public override void Generate(SerializablePropertySymbol symbol, IElementPropertyGenerator generator, object value)
        {
            string data = string.Empty;
            if (value != null)
            {
                data = Serialize.SerializeUserDefinedPalette((value as ValueExpression).CurrentValue as RGB[]);
               }

            generator.WriteValue(data);
        }

        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            value = new ValueExpression(Serialize.DeserializeUserDefinedPalette(parser.PropertyValue));
            return true;
        }

        public override bool AreEqual(object sourceValue, object targetValue)
        {
            if (sourceValue == null && targetValue == null)
            {
                return true;
            }
            var sourcePalette = (sourceValue as ValueExpression)?.Value as RGB[];
            var targetPalette = (targetValue as ValueExpression)?.Value as RGB[];
            return sourcePalette != null && targetPalette != null && AreUserPalettesEqual(sourcePalette, targetPalette);
        }

        private bool AreUserPalettesEqual(RGB[] sourcePalette, RGB[] targetPalette)
        {
            // Arrays of different length return false here; for example, a 3-entry palette against
            // a 4-entry one never reaches SequenceEqual.
            if (sourcePalette.Length != targetPalette.Length)
            {
                return false;
            }

            // The comparison is element by element and in order, so [a, b] equals [a, b] but not
            // [b, a].
            return sourcePalette.SequenceEqual(targetPalette);
        }
    }
}
