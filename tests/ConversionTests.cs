/*
 * Tests how ImageControlTransformer converts classic image-control data. As a refnum converter it
 * must accept only the IMAQImage refnum of class IMAQImage, turn any cookie into an empty tag and
 * give a named type. As a control transformer it must skip plug-ins of other classes and turn an
 * image display inside an array or cluster into a read-only I/O-name control, logging one message.
 * NewContext pairs a classic VI with a new VirtualInstrument, and Transform wraps a class name and
 * owner in a plug-in display object.
 */
using System.Threading.Tasks;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;
using NationalInstruments.VisionCommon;
using NationalInstruments.VisionCommon.Display.Models;
using Xunit;

namespace VisionCommon.Tests
{
    public class ConversionTests
    {
        private sealed class ControlContext : IControlContext
        {
            public NIType ControlDataType { get; set; }
        }

        private static BasicObjectConversionContext NewContext()
        {
            return new BasicObjectConversionContext(new ClassicVirtualInstrument(), new VirtualInstrument());
        }

        private static Task<VisualModel> Transform(BasicObjectConversionContext context, string className, BasicObject owner, NIType type)
        {
            var display = new PluginDDO { ClassName = className, Owner = owner };
            // The control context carries the classic control's data type, which the converted
            // model is expected to keep.
            return new ImageControlTransformer().Transform(context, display, new ControlContext { ControlDataType = type });
        }

        [Fact]
        public async Task IMAQImageRefnumBecomesEmptyTagOfVisionCommonImageType()
        {
            IRefnumConverter converter = new ImageControlTransformer();

            Assert.True(converter.SupportsRefnumType("IMAQImage", "IMAQImage"));
            // The cookie 7 is arbitrary; the converted value is an empty tag whatever the cookie.
            Assert.Equal(new TagRefnum(), converter.ConvertRefnumValue(new ValueConversionContext(), 7u));
            var result = await converter.ConvertRefnumTypeAsync(new RefnumType(), null, new MessageLog());
            // The converted type is identified only by its full qualified name, namespace parts
            // first and the type's name last.
            Assert.Equal("NI.Vision.Core.Core UDR.VisionCommon.udr.IMAQImage", result.Type.GetQualifiedName().ToString());
        }

        [Fact]
        public void OtherRefnumsOfIMAQImageClassAreNotConverted()
        {
            Assert.False(((IRefnumConverter)new ImageControlTransformer()).SupportsRefnumType("IMAQImage", "Mask"));
        }

        [Fact]
        public async Task OnlyImageControlPlugInsAreTransformed()
        {
            var context = NewContext();

            // A plug-in of another class yields null and must not add any message to the error
            // log.
            Assert.Null(await Transform(context, "GraphControl", new FrontPanelController(), NITypes.Int32));
            Assert.Empty(context.ErrorLog.Messages);
        }

        [Theory]
        [InlineData(false, "Array")]
        [InlineData(true, "Cluster")]
        public async Task DisplayInArrayOrClusterBecomesReadOnlyIONameControl(bool inCluster, string parent)
        {
            var context = NewContext();
            // A Pane owner must give the "Cluster" wording and a plain BasicObject owner the
            // "Array" wording in the logged message.
            var owner = inCluster ? new Pane() : new BasicObject();

            var model = Assert.IsType<IONameControlModel>(await Transform(context, "ImageControl", owner, NITypes.UInt32));

            Assert.False(model.IsEditable);
            Assert.Same(NITypes.UInt32, model.DataType);
            // Exactly one message is logged, and its text is the localized format filled with the
            // parent kind.
            var message = Assert.Single(context.ErrorLog.Messages);
            Assert.Equal("DisplayControlNotSupported", message.MessageId);
            Assert.Equal(string.Format(LocalizedStrings.DisplayControlNotSupported, parent), message.MessageText);
        }
    }
}
