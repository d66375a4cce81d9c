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
                data = Legacy.SerializeROIDescriptor((value as ValueExpression).CurrentValue as Legacy.ROIDescriptor);
            }

            generator.WriteValue(data);
        }

        public override bool TryParse(SerializablePropertySymbol symbol, IElementPropertyParser parser, out object value)
        {
            var roiDescriptor = Legacy.DeserializeROIDescriptor(parser.PropertyValue);
            value = new ValueExpression(roiDescriptor);
            return true;
        }
        
        public override bool AreEqual(object sourceValue, object targetValue)
        {
            if (sourceValue == null && targetValue == null)
            {
                return true;
            }
            var sourceValueAsPropExpr = (sourceValue as ValueExpression)?.Value as Legacy.ROIDescriptor;
            var targetValueAsPropExpr = (targetValue as ValueExpression)?.Value as Legacy.ROIDescriptor;
            return sourceValueAsPropExpr != null && targetValueAsPropExpr != null && sourceValueAsPropExpr.DeepCompareEqual(targetValueAsPropExpr);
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
            var userPalette = Serialize.DeserializeUserDefinedPalette(parser.PropertyValue);
            value = new ValueExpression(userPalette);
            return true;
        }

        public override bool AreEqual(object sourceValue, object targetValue)
        {
            if (sourceValue == null && targetValue == null)
            {
                return true;
            }
            var sourceValueAsPropExpr = (sourceValue as ValueExpression)?.Value as RGB[];
            var targetValueAsPropExpr = (targetValue as ValueExpression)?.Value as RGB[];
            return sourceValueAsPropExpr != null && targetValueAsPropExpr != null && AreUserPalettesEqual(sourceValueAsPropExpr, targetValueAsPropExpr);
        }

        private bool AreUserPalettesEqual(RGB[] sourcePalette, RGB[] targetPalette)
        {
            if (sourcePalette.Length != targetPalette.Length)
            {
                return false;
            }

            return sourcePalette.SequenceEqual(targetPalette);
        }
    }
}
