/*
 * Tests the configuration-pane commands of the toolbar and image-information controls and the
 * grouped-control classes that wrap those models. AssertPaneEditsEachProperty builds the pane
 * content through the given add-content delegate and selects the model through a DocumentEditSite.
 * For each check box it clears only its own flag, then runs can-execute and execute and reads the
 * flags back by reflection. The grouped-control tests find the class exported for each model type
 * by scanning the plug-in assembly, then check that the control and its model share lock and
 * offset state and that a model of the other type is refused.
 */
using System;
using System.Linq;
using System.Reflection;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.VisionCommon;
using Xunit;

namespace VisionCommon.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Property names of the toolbar model in the order the pane is expected to list its check
        /// boxes; the helper looks each one up by reflection, so a misspelled name fails the test.
        /// </summary>
        private static readonly string[] ToolbarButtons =
        {
            "ShowZoomIn", "ShowZoomOut", "ShowZoomToOneHundred", "ShowZoomToFit", "ShowZoomRectangularSelection", "ShowSelection", "ShowPan",
            "ShowPointROI", "ShowLineROI", "ShowRectangleROI", "ShowRotatedRectangleROI", "ShowPolylineROI", "ShowPolygonROI", "ShowFreehandROI",
            "ShowClosedFreehandROI", "ShowEllipseROI", "ShowAnnulusROI", "ShowClearROI", "ShowSaveImage"
        };

        private static readonly string[] ImageInformationTokens = { "ShowImageSize", "ShowImageType", "ShowPixelValue", "ShowROIInfo", "ShowZoomValue" };

        /// <summary>
        /// The selection's view model; the plug-in's own view models implement <see cref="IRunnableUIViewModel"/>, whose
        /// WPF signature Mono cannot load.
        /// </summary>
        private sealed class Selected : IViewModel
        {
            public Element Model { get; set; }
        }

        /// <summary>
        /// Wraps the model in a one-item active selection, which is all the commands read to find
        /// what they edit.
        /// </summary>
        private static DocumentEditSite Select(Element model)
        {
            return new DocumentEditSite { ActiveSelection = new[] { new Selected { Model = model } } };
        }

        /// <summary>
        /// Lays out the pane content, checks that it is one group holding a check box per property in order, and runs each
        /// command on the selected model: can-execute shows the property, execute sets it (and no other) in a transaction.
        /// </summary>
        private static void AssertPaneEditsEachProperty(Element model, Action<ICommandPresentationContext> addContent, ICommandEx groupCommand, string[] properties)
        {
            var context = new CommandPresentationContext();
            addContent(context);
            // Single requires the pane to add exactly one top-level group.
            var group = context.Items.Single();
            var site = Select(model);
            Assert.Same(groupCommand, group.Item);
            Assert.Equal(properties.Length, group.Content.Count);

            // Resolves each name to a public property of the model's runtime type, in pane order,
            // so index i of flags matches check box i.
            var flags = properties.Select(name => model.GetType().GetProperty(name)).ToList();
            for (int i = 0; i < properties.Length; i++)
            {
                Assert.Same(CheckBoxFactory.ForConfigurationPane, group.Content[i].Factory);
                var command = (ShellRelayCommand)group.Content[i].Item;
                // Sets every flag to true except the one under test, which becomes false; for the
                // toolbar's first box this leaves ShowZoomIn false and the other 18 true, so the
                // later all-true check proves the command turned its own flag on without clearing
                // any other.
                flags.ForEach(flag => flag.SetValue(model, flag != flags[i]));
                var parameter = new CheckableCommandParameter();

                Assert.True(command.CanExecute(parameter, null, site));
                // The property name is passed as the failure message so a mismatch names the flag.
                Assert.False(parameter.IsChecked, properties[i]);

                parameter.IsChecked = true;
                // Counted just before execute, so the +1 check shows the change went through
                // exactly one committed transaction.
                int committed = model.TransactionManager.CommittedTransactions.Count;
                command.Execute(parameter, null, site);
                Assert.True(flags.All(flag => (bool)flag.GetValue(model)), properties[i]);
                Assert.Equal(committed + 1, model.TransactionManager.CommittedTransactions.Count);
            }
        }

        [Fact]
        public void ToolbarPaneShowsAndSetsEachButtonsVisibility()
        {
            var toolbar = ToolbarControlModel.Create(ElementCreateInfo.ForNew);
            AssertPaneEditsEachProperty(toolbar, ToolbarControlCommands.AddToolbarControlContent, ToolbarControlCommands.ToolbarButtonVisibilityGroupCommand, ToolbarButtons);
        }

        [Fact]
        public void ImageInformationPaneShowsAndSetsEachToken()
        {
            var information = ImageInformationControlModel.Create(ElementCreateInfo.ForNew);
            AssertPaneEditsEachProperty(information, ImageInformationControlCommands.AddImageInformationControlContent, ImageInformationControlCommands.VisibleTokensGroupCommand, ImageInformationTokens);
        }

        [Fact]
        public void ToolbarCommandIsOffForAnotherSelection()
        {
            // An image-information model is selected while a toolbar command runs, so the toolbar
            // command has no model of its own type to act on.
            var information = ImageInformationControlModel.Create(ElementCreateInfo.ForNew);
            var site = Select(information);
            var command = (ShellRelayCommand)ToolbarControlCommands.ShowPanCommand;

            Assert.False(command.CanExecute(new CheckableCommandParameter(), null, site));
            // Executing anyway must leave the other model without any committed transaction.
            command.Execute(new CheckableCommandParameter { IsChecked = false }, null, site);
            Assert.Empty(information.TransactionManager.CommittedTransactions);
        }

        /// <summary>
        /// The grouped control the host creates for a model type: the class exported for it.
        /// </summary>
        private static IGroupedControl GroupedControlFor(Type modelType)
        {
            Type[] types;
            try
            {
                // GetTypes throws when some types of the assembly cannot be loaded here.
                types = typeof(ToolbarControlModel).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types; // the WPF types do not load here
            }
            // Null entries stand for types that failed to load, hence the null-conditional; Single
            // demands exactly one exported class per model type.
            var type = types.Single(t => t?.GetCustomAttribute<ExportGroupedControlAttribute>()?.ModelType == modelType);
            // nonPublic allows the exported class to have a non-public parameterless constructor.
            return (IGroupedControl)Activator.CreateInstance(type, nonPublic: true);
        }

        [Theory]
        [InlineData(typeof(ToolbarControlModel))]
        [InlineData(typeof(ImageInformationControlModel))]
        public void GroupedPartLocksAndPlacesItsModel(Type modelType)
        {
            // Calls the model type's static Create by reflection; dynamic lets the test read
            // Locked and the offsets on either model type without a cast.
            dynamic part = modelType.GetMethod("Create").Invoke(null, new object[] { ElementCreateInfo.ForNew });
            var grouped = GroupedControlFor(modelType);
            grouped.Initialize(part);

            // Lock and X are set through the grouped control and Y through the model, and each is
            // read back from the other side, so the state must flow both ways; the int 12 comes
            // back as 12f.
            grouped.IsLocked = true;
            grouped.OffsetX = 12;
            part.OffsetY = 34f;

            Assert.True(part.Locked);
            Assert.Equal(12f, part.OffsetX);
            Assert.Equal(34f, grouped.OffsetY);
            Assert.Null(grouped.GroupedControlOwner);
        }

        [Theory]
        [InlineData(typeof(ToolbarControlModel), typeof(ImageInformationControlModel))]
        [InlineData(typeof(ImageInformationControlModel), typeof(ToolbarControlModel))]
        public void GroupedPartRefusesAnotherModel(Type modelType, Type otherType)
        {
            // A model of the other type, which the grouped control under test must reject with
            // ArgumentException.
            var other = (IViewElement)otherType.GetMethod("Create").Invoke(null, new object[] { ElementCreateInfo.ForNew });

            Assert.Throws<ArgumentException>(() => GroupedControlFor(modelType).Initialize(other));
        }
    }
}
