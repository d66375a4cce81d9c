/*
 * Loads a hand-built panel file in an older format through SourceFileParser. It checks that
 * loading upgraded the file's feature-set version and tool enumeration and produced models holding
 * both stored and default values. It then edits the models, saves them back into the file, and
 * checks which attributes are written.
 */
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.VisionCommon;
using Xunit;

namespace VisionCommon.Tests
{
    public class PersistenceTests
    {
        private static readonly XNamespace VisionCommon = "http://www.ni.com/VisionCommon";
        private static readonly XNamespace PlatformFramework = "http://www.ni.com/PlatformFramework";

        /// <summary>
        /// Builds a source file with a feature-set element at an older version, a 19-member tool
        /// enumeration valued 0 to 18 by position, a locked toolbar with Pan selected and ShowPan
        /// off, and an information control with ShowZoomValue off.
        /// </summary>
        private static XElement OldPanel()
        {
            var tools = new[] { "None", "ZoomIn", "ZoomOut", "ZoomToOneHundred", "ZoomToFit", "Selection", "Pan", "PointROI", "LineROI", "RectangleROI",
                "RotatedRectangleROI", "PolylineROI", "ClosedPolylineROI", "FreehandROI", "ClosedFreehandROI", "EllipseROI", "AnnulusROI", "ClearROI", "SaveImage" };
            return new XElement(PlatformFramework + "SourceFile",
                new XElement(SourceFileParser.FeatureSetElement, new XAttribute("Name", VisionCommon.NamespaceName), new XAttribute("Version", "1.0.0d0")),
                new XElement(PlatformFramework + "DataTypeReferenceTable",
                    new XElement(PlatformFramework + "EnumerationType",
                        tools.Select((name, index) => new XElement(PlatformFramework + "EnumerationMember", new XAttribute("Value", index), new XAttribute("Name", name))))),
                new XElement(VisionCommon + "ToolbarControl", new XAttribute("Id", "toolbar"), new XAttribute("Left", "480"),
                    new XAttribute("SelectedTool", "Pan"), new XAttribute("ShowPan", "False"), new XAttribute("Locked", "True")),
                new XElement(VisionCommon + "ImageInformationControl", new XAttribute("Id", "information"), new XAttribute("ShowZoomValue", "False")));
        }

        [Fact]
        public void OlderPanelIsUpgradedLoadedAndSavedBack()
        {
            var parser = new SourceFileParser(new[] { typeof(ToolbarControlModel).Assembly });
            var file = OldPanel();

            // The assertions below read file after this call, so they see whatever upgraded
            // element Load leaves in it.
            var elements = parser.Load(ref file);

            var toolbar = elements.OfType<ToolbarControlModel>().Single();
            var information = elements.OfType<ImageInformationControlModel>().Single();
            Assert.Equal(480f, toolbar.Left);
            Assert.Equal(ToolbarTool.Pan, toolbar.SelectedTool);
            Assert.False(toolbar.ShowPan);
            // ShowZoomIn and ShowImageSize are absent from the old XML, so these assertions check
            // their loaded defaults.
            Assert.True(toolbar.ShowZoomIn);
            Assert.True(toolbar.Locked);
            Assert.False(information.ShowZoomValue);
            Assert.True(information.ShowImageSize);
            // Loading is expected to append ZoomRectangularSelection as the enumeration's last
            // member, after the 19 stored ones.
            Assert.Equal("ZoomRectangularSelection", (string)file.Descendants(PlatformFramework + "EnumerationMember").Last().Attribute("Name"));
            Assert.Equal(VisionCommonNamespaceSchema.NamespaceVersionString, (string)file.Element(SourceFileParser.FeatureSetElement).Attribute("Version"));

            // The test expects the ShowImageType change to be written back, while the OffsetX
            // change, like OffsetY, produces no attribute in the saved toolbar.
            toolbar.OffsetX = 12;
            information.ShowImageType = false;
            var saved = parser.Save(file, elements);

            var savedToolbar = saved.Element(VisionCommon + "ToolbarControl");
            Assert.Equal("Pan", (string)savedToolbar.Attribute("SelectedTool"));
            Assert.Equal("False", (string)savedToolbar.Attribute("ShowPan"));
            Assert.Null(savedToolbar.Attribute("OffsetX"));
            Assert.Null(savedToolbar.Attribute("OffsetY"));
            Assert.Equal("False", (string)saved.Element(VisionCommon + "ImageInformationControl").Attribute("ShowImageType"));
        }
    }
}
