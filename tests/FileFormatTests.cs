/*
 * Tests how VisionCommon data is saved and loaded. One schema mutation must append
 * ZoomRectangularSelection to the saved selected-tool enum and leave any other enum alone. The
 * ROI-descriptor and user-palette serializers must round-trip values, and the exported enum type
 * converters must map each member to a name and back. Text records what a serializer writes and
 * hands the same string back as parser input, so each Generate is paired with a TryParse on the
 * same Text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.VisionCommon;
using Xunit;

namespace VisionCommon.Tests
{
    public class FileFormatTests
    {
        private static readonly XNamespace PlatformFramework = "http://www.ni.com/PlatformFramework";

        /// <summary>
        /// The 19 selected-tool members as saved, in value order, so SaveImage has value 18.
        /// </summary>
        private static readonly string[] SelectedToolNames =
        {
            "None", "ZoomIn", "ZoomOut", "ZoomToOneHundred", "ZoomToFit", "Selection", "Pan", "PointROI", "LineROI", "RectangleROI",
            "RotatedRectangleROI", "PolylineROI", "ClosedPolylineROI", "FreehandROI", "ClosedFreehandROI", "EllipseROI", "AnnulusROI", "ClearROI", "SaveImage"
        };

        private sealed class Text : IElementPropertyGenerator, IElementPropertyParser
        {
            public string PropertyValue { get; set; }

            /// <summary>
            /// The serializers are exercised here without any fixup registrar.
            /// </summary>
            public IFixupRegistrar FixupRegistrar => null;

            public void WriteValue(string value) => PropertyValue = value;
        }

        /// <summary>
        /// Builds a minimal source file holding one enumeration type whose members take their
        /// position as Value.
        /// </summary>
        private static XElement RootWithEnum(IEnumerable<string> names)
        {
            return new XElement("SourceFile",
                new XElement(PlatformFramework + "DataTypeReferenceTable",
                    new XElement(PlatformFramework + "EnumerationType",
                        names.Select((name, index) => new XElement(PlatformFramework + "EnumerationMember", new XAttribute("Value", index), new XAttribute("Name", name))))));
        }

        private static IXmlMutation SelectedToolMutation()
        {
            // Single requires the schema to register exactly one mutation of this type.
            return new VisionCommonNamespaceSchema().Mutations.OfType<SelectedToolEnumChangeMutation>().Single();
        }

        [Fact]
        public void SelectedToolEnumGainsZoomRectangularSelectionAfterSaveImage()
        {
            var root = RootWithEnum(SelectedToolNames);

            // MutateForward reports true when it changed the XML.
            Assert.True(SelectedToolMutation().MutateForward(ref root, out _));

            var members = root.Descendants(PlatformFramework + "EnumerationMember").ToList();
            Assert.Equal(20, members.Count);
            Assert.Equal("SaveImage", (string)members[18].Attribute("Name"));
            Assert.Equal("ZoomRectangularSelection", (string)members[19].Attribute("Name"));
            // The appended member takes the next value, 19, after SaveImage's 18.
            Assert.Equal("19", (string)members[19].Attribute("Value"));
        }

        [Fact]
        public void OtherEnumIsLeftAlone()
        {
            // Only the first 18 names, ending at ClearROI, so this enum lacks SaveImage; the
            // mutation must report false and leave the XML text unchanged.
            var root = RootWithEnum(SelectedToolNames.Take(18));
            var before = root.ToString();

            Assert.False(SelectedToolMutation().MutateForward(ref root, out _));
            Assert.Equal(before, root.ToString());
        }

        /// <summary>
        /// Two contours with different point counts, 4 and 6, so a mismatch in any contour shows
        /// up.
        /// </summary>
        private static Legacy.ROIDescriptor TwoContours()
        {
            return new Legacy.ROIDescriptor
            {
                globalRectangle = new[] { 1, 2, 30, 40 },
                contours =
                {
                    new Legacy.Contour { contourType = 0, roiType = 3, points = { 1, 2, 30, 40 } },
                    new Legacy.Contour { contourType = 1, roiType = 6, points = { 5, 6, 7, 8, 9, 10 } }
                }
            };
        }

        [Fact]
        public void ROIDescriptorRoundTripsAndChangedPointDiffers()
        {
            var serializer = new ROIDescriptorSerializer();
            var text = new Text();
            serializer.Generate(null, text, new ValueExpression(TwoContours()));

            Assert.True(serializer.TryParse(null, text, out var parsed));
            Assert.True(serializer.AreEqual(new ValueExpression(TwoContours()), parsed));

            var changed = TwoContours();
            // Changes the second contour's fourth point from 8 to 99, so equality must look at
            // individual points.
            changed.contours[1].points[3] = 99;
            Assert.False(serializer.AreEqual(new ValueExpression(changed), parsed));
        }

        [Fact]
        public void EmptySavedROIParsesToEmptyDescriptor()
        {
            var serializer = new ROIDescriptorSerializer();
            var text = new Text();
            // Generating from no value must still write text that parses to a descriptor with no
            // contours.
            serializer.Generate(null, text, null);

            Assert.True(serializer.TryParse(null, text, out var parsed));
            var descriptor = (Legacy.ROIDescriptor)((ValueExpression)parsed).Value;
            Assert.Empty(descriptor.contours);
        }

        [Fact]
        public void UserPaletteRoundTripsAndLengthsMustMatch()
        {
            // 256 distinct entries, entry i being (i, 255 − i, i / 2); entry 10 is (10, 245, 5).
            var palette = Enumerable.Range(0, 256).Select(i => new RGB { Red = (byte)i, Green = (byte)(255 - i), Blue = (byte)(i / 2) }).ToArray();
            var serializer = new UserDefinedPaletteSerializer();
            var text = new Text();
            serializer.Generate(null, text, new ValueExpression(palette));

            Assert.True(serializer.TryParse(null, text, out var parsed));
            Assert.Equal(palette, (RGB[])((ValueExpression)parsed).Value);
            Assert.True(serializer.AreEqual(new ValueExpression(palette), parsed));
            // Dropping the last entry makes the lengths differ, which AreEqual must report as
            // unequal.
            Assert.False(serializer.AreEqual(new ValueExpression(palette.Take(255).ToArray()), parsed));
        }

        [Fact]
        public void ExportedEnumConvertersRoundTripEveryMemberAndRefuseUnknownNames()
        {
            // Each converter is paired with its export attribute, which names the enum type it
            // converts.
            var converters = new[]
            {
                typeof(BackgroundFillStyleTypeConverter), typeof(BackgroundHatchStyleTypeConverter), typeof(PaletteTypeTypeConverter),
                typeof(DisplayMappingConversionMethodChoiceTypeConverter), typeof(ToolbarToolTypeConverter)
            }.Select(type => new { Type = type, Export = type.GetCustomAttribute<ExportTypeConverterAttribute>() });

            foreach (var found in converters)
            {
                var converter = (TypeConverter)Activator.CreateInstance(found.Type);
                // The exported name must match the converted enum's type name.
                Assert.Equal(found.Export.ConvertedType.Name, found.Export.Name);
                foreach (var value in Enum.GetValues(found.Export.ConvertedType))
                {
                    // Each member written as an invariant string must parse back to the same
                    // member.
                    Assert.Equal(value, converter.ConvertFromInvariantString(converter.ConvertToInvariantString(value)));
                }
                Assert.Throws<FormatException>(() => converter.ConvertFromInvariantString("NoSuchMember"));
            }
            // The saved name UserDefined16Bit differs from the member name User16Bit and must
            // still parse to it.
            Assert.Equal(PaletteType.User16Bit, new PaletteTypeTypeConverter().ConvertFromInvariantString("UserDefined16Bit"));
        }
    }
}
