/*
 * Exposes the on/off state of each toolbar-control button as a checkbox command in the shell's
 * configuration pane. Each public command field ties a unique id, a label and the "checkBox" UI
 * type to a private pair of delegates. The can-execute delegate copies the matching Show flag from
 * the first selected ToolbarControlModel into the checkbox parameter. The execute delegate writes
 * the checkbox state back to that flag through TransactOnElements. AddToolbarControlContent adds
 * all nineteen checkboxes, in a fixed order, under one group command, and the nested
 * ToolbarCommandsStrings class supplies the label text read by the command initializers.
 */
using NationalInstruments.Composition;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using System.Linq;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// A boolean command that toggles the visibility of functionality in the toolbar control.
    /// </summary>
    public static class ToolbarControlCommands
    {
        #region uniqueIds
        /// <summary>
        /// The hook point for this command triggers a list of other commands.
        /// This is the group of commands that will be shown under the 
        /// "toolbar button visiblity" section of the Settings view.
        /// </summary>
        public static readonly ICommandEx ToolbarButtonVisibilityGroupCommand = new ShellRelayCommand
        {
            UniqueId = "NI.VisionCommon:ToolbarButtonVisibilityGroupCommand",
            LabelTitle = ToolbarCommandsStrings.RightRail_ToolbarButtonVisibilityGroupLabel,
        };
        /// <summary>
        /// The hook point for this command toggles the visbility of "Zoom In" in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowZoomInCommand = new ShellRelayCommand(SetShowZoomIn, CanSetShowZoomIn)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowZoomInCommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowZoomInLabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Zoom Out" in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowZoomOutCommand = new ShellRelayCommand(SetShowZoomOut, CanSetShowZoomOut)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowZoomOutCommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowZoomOutLabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Zoom to One Hundred" in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowZoomToOneHundredCommand = new ShellRelayCommand(SetShowZoomToOneHundred, CanSetShowZoomToOneHundred)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowZoomToOneHundredCommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowZoomToOneHundredLabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Zoom to Fit" in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowZoomToFitCommand = new ShellRelayCommand(SetShowZoomToFit, CanSetShowZoomToFit)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowZoomToFitCommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowZoomToFitLabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Zoom Rectangular Selection" in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowZoomRectangularSelectionCommand = new ShellRelayCommand(SetShowZoomRectangularSelection, CanSetShowZoomRectangularSelection)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowRectangularSelectionCommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowRectangularSelectionLabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Selection" in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowSelectionCommand = new ShellRelayCommand(SetShowSelection, CanSetShowSelection)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowSelectionCommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowSelectionLabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Pan" in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowPanCommand = new ShellRelayCommand(SetShowPan, CanSetShowPan)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowPanCommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowPanLabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Point ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowPointROICommand = new ShellRelayCommand(SetShowPointROI, CanSetShowPointROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowPointROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowPointROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Line ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowLineROICommand = new ShellRelayCommand(SetShowLineROI, CanSetShowLineROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowLineROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowLineROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Rectangle ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowRectangleROICommand = new ShellRelayCommand(SetShowRectangleROI, CanSetShowRectangleROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowRectangleROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowRectangleROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Rotated Rectangle ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowRotatedRectangleROICommand = new ShellRelayCommand(SetShowRotatedRectangleROI, CanSetShowRotatedRectangleROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowRotatedRectangleROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowRotatedRectangleROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Polyline ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowPolylineROICommand = new ShellRelayCommand(SetShowPolylineROI, CanSetShowPolylineROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowPolylineROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowPolylineROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Polygon ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowPolygonROICommand = new ShellRelayCommand(SetShowPolygonROI, CanSetShowPolygonROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowPolygonROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowPolygonROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Freehand ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowFreehandROICommand = new ShellRelayCommand(SetShowFreehandROI, CanSetShowFreehandROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowFreehandROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowFreehandROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Closed Freehand ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowClosedFreehandROICommand = new ShellRelayCommand(SetShowClosedFreehandROI, CanSetShowClosedFreehandROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowClosedFreehandROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowClosedFreehandROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Ellipse ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowEllipseROICommand = new ShellRelayCommand(SetShowEllipseROI, CanSetShowEllipseROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowEllipseROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowEllipseROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Annulus ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowAnnulusROICommand = new ShellRelayCommand(SetShowAnnulusROI, CanSetShowAnnulusROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowAnnulusROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowAnnulusROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Clear ROI" button in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowClearROICommand = new ShellRelayCommand(SetShowClearROI, CanSetShowClearROI)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowClearROICommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowClearROILabel
        };

        /// <summary>
        /// The hook point for this command toggles the visbility of "Save Image" in the toolbar control.
        /// </summary>
        public static readonly ICommandEx ShowSaveImageCommand = new ShellRelayCommand(SetShowSaveImage, CanSetShowSaveImage)
        {
            UniqueId = "NI.VisionCommon.ToolbarControlCommands:ShowSaveImageCommand",
            UIType = "checkBox",
            LabelTitle = ToolbarCommandsStrings.RightRail_Setting_ShowSaveImageLabel
        };
        #endregion

        #region ExecuteAndCanExecute
        /// <summary>
        /// Can-execute delegate for the Zoom In checkbox, passed as the second argument to
        /// ShellRelayCommand. It returns true only when the first selected element's model is a
        /// ToolbarControlModel. When it returns true, it also sets IsChecked on the parameter,
        /// which is how the checkbox shows the model's current value. The parameter must implement
        /// ICheckableCommandParameter, or the cast before the return throws InvalidCastException.
        /// </summary>
        static bool CanSetShowZoomIn(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // Only the first item of ActiveSelection is read. LINQ First throws
            // InvalidOperationException on an empty selection, so this needs at least one selected
            // element. With several elements selected, the checkbox shows only the first one's
            // flag. The as cast gives null for any other model type.
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            // A non-toolbar model returns false before the parameter is touched, so its IsChecked
            // value is left unchanged.
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowZoomIn;
            // Reaching this line means the checkbox state now mirrors ShowZoomIn. For example, if
            // ShowZoomIn is false, IsChecked is false and the box appears cleared.
            return true;
        }
        /// <summary>
        /// Execute delegate for Zoom In. Traced example: a user clears a checked box, the parameter
        /// arrives with IsChecked false, isChecked becomes false, and ShowZoomIn is set to false
        /// inside the transaction.
        /// </summary>
        static void SetShowZoomIn(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            // The requested state is read first, with true as the default argument given to
            // IsCheckedOrDefault.
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            // This must select the same element as CanSetShowZoomIn, so the model that gets
            // written is the one whose value the checkbox displayed.
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            // Here a non-toolbar selection is not reported; the command does nothing.
            if (model == null)
                return;
            // The model is wrapped in a one-element array because TransactOnElements is called on
            // a collection. The string is the label for this change, and the lambda receives each
            // element of the array, here just this model.
            new[] { model }.TransactOnElements("Change ShowZoomIn", m =>
            {
                // isChecked is captured by the lambda, so the value applied is the one read before
                // the transaction call.
                m.ShowZoomIn = isChecked;
            });
        }
        /// <summary>
        /// Zoom Out follows the same read path as Zoom In. It needs at least one selected element,
        /// uses only the first, returns false for non-toolbar models, and otherwise copies
        /// ShowZoomOut into IsChecked.
        /// </summary>
        static bool CanSetShowZoomOut(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowZoomOut;
            // True tells the shell this checkbox applies to the current selection.
            return true;
        }
        /// <summary>
        /// Writes the checkbox state to ShowZoomOut on the first selected toolbar model. If the
        /// parameter says unchecked, ShowZoomOut becomes false.
        /// </summary>
        static void SetShowZoomOut(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            // The edit goes through TransactOnElements with its own label rather than a direct
            // assignment, matching every other setter in this class.
            new[] { model }.TransactOnElements("Change ShowZoomOut", m =>
            {
                m.ShowZoomOut = isChecked;
            });
        }
        /// <summary>
        /// Reads ShowZoomToOneHundred, the flag behind the "Zoom to 100%" label, into the checkbox.
        /// It returns false when the first selected model is not a ToolbarControlModel.
        /// </summary>
        static bool CanSetShowZoomToOneHundred(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowZoomToOneHundred;
            return true;
        }
        /// <summary>
        /// Applies the checkbox value to ShowZoomToOneHundred. A checked box (IsChecked true) makes
        /// the flag true.
        /// </summary>
        static void SetShowZoomToOneHundred(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            // The transaction label names the property being changed, as in the other setters.
            new[] { model }.TransactOnElements("Change ShowZoomToOneHundred", m =>
            {
                m.ShowZoomToOneHundred = isChecked;
            });
        }
        /// <summary>
        /// Mirrors ShowZoomToFit into the checkbox for the first selected element. It throws on an
        /// empty selection because of First.
        /// </summary>
        static bool CanSetShowZoomToFit(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowZoomToFit;
            return true;
        }
        /// <summary>
        /// Stores the checkbox state in ShowZoomToFit on a single model, even when more elements
        /// are selected.
        /// </summary>
        static void SetShowZoomToFit(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            // The one-element array limits the edit to the model found above.
            new[] { model }.TransactOnElements("Change ShowZoomToFit", m =>
            {
                m.ShowZoomToFit = isChecked;
            });
        }
        /// <summary>
        /// Reads ShowZoomRectangularSelection for the checkbox registered under the unique id
        /// ending in ShowRectangularSelectionCommand. That id differs from the property and method
        /// names, so searches by name need both spellings.
        /// </summary>
        static bool CanSetShowZoomRectangularSelection(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowZoomRectangularSelection;
            return true;
        }
        /// <summary>
        /// Writes ShowZoomRectangularSelection from the checkbox state.
        /// </summary>
        static void SetShowZoomRectangularSelection(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            // This transaction label is the exact string passed here. It is spelled differently
            // from the property name, so a search by property name will not find it.
            new[] { model }.TransactOnElements("Change ShowZooRectangularSelection", m =>
            {
                m.ShowZoomRectangularSelection = isChecked;
            });
        }
        /// <summary>
        /// Reads ShowSelection, the "Selection" toolbar button flag, into the checkbox. The return
        /// value is false for any model other than ToolbarControlModel.
        /// </summary>
        static bool CanSetShowSelection(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowSelection;
            return true;
        }
        /// <summary>
        /// Sets ShowSelection on the first selected toolbar model. Unchecking gives false, and
        /// checking gives true.
        /// </summary>
        static void SetShowSelection(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowSelection", m =>
            {
                m.ShowSelection = isChecked;
            });
        }
        /// <summary>
        /// Copies ShowPan into the checkbox state. This is the last of the view-navigation toggles
        /// before the ROI group of delegates.
        /// </summary>
        static bool CanSetShowPan(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowPan;
            return true;
        }
        /// <summary>
        /// Applies the Pan checkbox to ShowPan through the same transaction pattern.
        /// </summary>
        static void SetShowPan(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowPan", m =>
            {
                // The assignment happens inside the lambda, not before the TransactOnElements
                // call, so the change is made through that call.
                m.ShowPan = isChecked;
            });
        }

        /// <summary>
        /// From here on, each delegate pair handles one ROI tool button. This one reads
        /// ShowPointROI, with the same empty-selection and cast preconditions as above.
        /// </summary>
        static bool CanSetShowPointROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowPointROI;
            // True here means both the enable check passed and IsChecked now holds ShowPointROI.
            return true;
        }

        /// <summary>
        /// Writes ShowPointROI. A cleared checkbox (IsChecked false) sets it to false.
        /// </summary>
        static void SetShowPointROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            // The label passed to TransactOnElements is "Change ShowPointROI".
            new[] { model }.TransactOnElements("Change ShowPointROI", m =>
            {
                m.ShowPointROI = isChecked;
            });
        }

        /// <summary>
        /// Reads ShowLineROI from the first selected model, or returns false if that model is not a
        /// toolbar control.
        /// </summary>
        static bool CanSetShowLineROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowLineROI;
            return true;
        }

        /// <summary>
        /// Stores the Line ROI checkbox value in ShowLineROI.
        /// </summary>
        static void SetShowLineROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowLineROI", m =>
            {
                // Only this single flag changes; the other Show flags on the model are left as
                // they are.
                m.ShowLineROI = isChecked;
            });
        }

        /// <summary>
        /// Mirrors ShowRectangleROI into the checkbox. This is the axis-aligned rectangle, separate
        /// from the rotated variant below.
        /// </summary>
        static bool CanSetShowRectangleROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowRectangleROI;
            return true;
        }

        /// <summary>
        /// Sets ShowRectangleROI from the checkbox. It does not affect ShowRotatedRectangleROI.
        /// </summary>
        static void SetShowRectangleROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowRectangleROI", m =>
            {
                m.ShowRectangleROI = isChecked;
            });
        }

        /// <summary>
        /// Reads ShowRotatedRectangleROI, its own flag independent of ShowRectangleROI.
        /// </summary>
        static bool CanSetShowRotatedRectangleROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowRotatedRectangleROI;
            return true;
        }

        /// <summary>
        /// Writes ShowRotatedRectangleROI with the checkbox state captured before the transaction.
        /// </summary>
        static void SetShowRotatedRectangleROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowRotatedRectangleROI", m =>
            {
                m.ShowRotatedRectangleROI = isChecked;
            });
        }

        /// <summary>
        /// Mirrors ShowPolylineROI, the open-path tool, into the checkbox.
        /// </summary>
        static bool CanSetShowPolylineROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowPolylineROI;
            return true;
        }

        /// <summary>
        /// Applies the checkbox to ShowPolylineROI. It has no effect unless the first selected
        /// model is a ToolbarControlModel.
        /// </summary>
        static void SetShowPolylineROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowPolylineROI", m =>
            {
                m.ShowPolylineROI = isChecked;
            });
        }

        /// <summary>
        /// Reads ShowPolygonROI for the checkbox of the closed-shape polygon tool.
        /// </summary>
        static bool CanSetShowPolygonROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowPolygonROI;
            return true;
        }

        /// <summary>
        /// Writes ShowPolygonROI. An unchecked box yields false.
        /// </summary>
        static void SetShowPolygonROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowPolygonROI", m =>
            {
                m.ShowPolygonROI = isChecked;
            });
        }

        /// <summary>
        /// Mirrors ShowFreehandROI. It is kept separate from the closed freehand flag handled next.
        /// </summary>
        static bool CanSetShowFreehandROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowFreehandROI;
            return true;
        }

        /// <summary>
        /// Stores the Freehand ROI checkbox state in ShowFreehandROI.
        /// </summary>
        static void SetShowFreehandROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowFreehandROI", m =>
            {
                m.ShowFreehandROI = isChecked;
            });
        }

        /// <summary>
        /// Reads ShowClosedFreehandROI, independent of ShowFreehandROI, so either button can be
        /// shown alone.
        /// </summary>
        static bool CanSetShowClosedFreehandROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowClosedFreehandROI;
            return true;
        }

        /// <summary>
        /// Writes ShowClosedFreehandROI from the checkbox.
        /// </summary>
        static void SetShowClosedFreehandROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowClosedFreehandROI", m =>
            {
                m.ShowClosedFreehandROI = isChecked;
            });
        }

        /// <summary>
        /// Copies ShowEllipseROI into IsChecked for the first selected toolbar model.
        /// </summary>
        static bool CanSetShowEllipseROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowEllipseROI;
            return true;
        }

        /// <summary>
        /// Applies the Ellipse ROI checkbox to ShowEllipseROI.
        /// </summary>
        static void SetShowEllipseROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowEllipseROI", m =>
            {
                m.ShowEllipseROI = isChecked;
            });
        }

        /// <summary>
        /// Reads ShowAnnulusROI, the last shape tool in the ROI set.
        /// </summary>
        static bool CanSetShowAnnulusROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowAnnulusROI;
            return true;
        }

        /// <summary>
        /// Stores the Annulus ROI checkbox value in ShowAnnulusROI.
        /// </summary>
        static void SetShowAnnulusROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowAnnulusROI", m =>
            {
                m.ShowAnnulusROI = isChecked;
            });
        }
        /// <summary>
        /// Reads ShowClearROI, whose checkbox is labelled "Delete All ROIs" in
        /// ToolbarCommandsStrings.
        /// </summary>
        static bool CanSetShowClearROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowClearROI;
            return true;
        }

        /// <summary>
        /// Writes ShowClearROI. This controls only whether that button is visible; it does not
        /// remove any ROIs itself.
        /// </summary>
        static void SetShowClearROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowClearROI", m =>
            {
                // The value applied here is the one read from the parameter on entry.
                m.ShowClearROI = isChecked;
            });
        }

        /// <summary>
        /// Reads ShowSaveImage into the checkbox. This is the only non-zoom, non-ROI, non-selection
        /// toggle in the class.
        /// </summary>
        static bool CanSetShowSaveImage(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return false;
            ((ICheckableCommandParameter)parameter).IsChecked = model.ShowSaveImage;
            return true;
        }

        /// <summary>
        /// Writes ShowSaveImage from the checkbox state, using the same first-selected-model lookup
        /// as every setter here.
        /// </summary>
        static void SetShowSaveImage(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            var isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter, true);
            var model = site.ActiveSelection.First().Model as ToolbarControlModel;
            if (model == null)
                return;
            new[] { model }.TransactOnElements("Change ShowSaveImage", m =>
            {
                // A checked box sets ShowSaveImage to true, and a cleared one sets it to false.
                m.ShowSaveImage = isChecked;
            });
        }
        #endregion

        #region CommandPresentationContributor
        /// <summary>
        /// Adds the contents of the toobar control right rail to the ICommandPresentationContext
        /// </summary>
        /// <param name="context">the command presentation context</param>
        public static void AddToolbarControlContent(ICommandPresentationContext context)
        {
            // AddGroup returns a disposable. The Add calls made inside this using block are the
            // ones issued while ToolbarButtonVisibilityGroupCommand's group is open, and the group
            // ends when the block disposes it.
            using (context.AddGroup(ToolbarButtonVisibilityGroupCommand))
            {
                // The calls run in a fixed sequence: zoom and navigation toggles first, then the
                // ROI tools, then Save Image. Each uses CheckBoxFactory.ForConfigurationPane as
                // its visual factory, which matches the "checkBox" UIType set on every command.
                context.Add(ShowZoomInCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowZoomOutCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowZoomToOneHundredCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowZoomToFitCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowZoomRectangularSelectionCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowSelectionCommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowPanCommand, CheckBoxFactory.ForConfigurationPane);
                // The ROI toggles start here and run through Clear ROI, in the same order as the
                // delegate pairs above.
                context.Add(ShowPointROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowLineROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowRectangleROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowRotatedRectangleROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowPolylineROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowPolygonROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowFreehandROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowClosedFreehandROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowEllipseROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowAnnulusROICommand, CheckBoxFactory.ForConfigurationPane);
                context.Add(ShowClearROICommand, CheckBoxFactory.ForConfigurationPane);
                // Save Image is added last. A new toggle needs its own command field, a
                // can-execute and execute pair, a label string and an Add call inside this block.
                context.Add(ShowSaveImageCommand, CheckBoxFactory.ForConfigurationPane);
            }
        }
        #endregion

        #region strings
        /// <summary>
        /// The labels are static readonly strings, not constants, so they are assigned when this
        /// nested class is initialized. That happens before the outer command initializers read
        /// them through LabelTitle.
        /// </summary>
        public static class ToolbarCommandsStrings
        {
            /// <summary>
            /// Heading text for the group that AddToolbarControlContent opens.
            /// </summary>
            public static readonly string RightRail_ToolbarButtonVisibilityGroupLabel = "Toolbar Button Visibility";
            public static readonly string RightRail_Setting_ShowZoomInLabel = "Zoom In";
            public static readonly string RightRail_Setting_ShowZoomOutLabel = "Zoom Out";
            /// <summary>
            /// Label for the ShowZoomToOneHundred checkbox. The displayed text uses a percent value
            /// instead of the property's wording.
            /// </summary>
            public static readonly string RightRail_Setting_ShowZoomToOneHundredLabel = "Zoom to 100%";
            public static readonly string RightRail_Setting_ShowZoomToFitLabel = "Zoom to Fit";
            /// <summary>
            /// This key omits "Zoom", but its text includes it, and
            /// ShowZoomRectangularSelectionCommand is the command that uses it.
            /// </summary>
            public static readonly string RightRail_Setting_ShowRectangularSelectionLabel = "Zoom Rectangular Selection";
            public static readonly string RightRail_Setting_ShowSelectionLabel = "Selection";
            public static readonly string RightRail_Setting_ShowPanLabel = "Pan";
            /// <summary>
            /// The ROI tool labels follow, one per ROI command, in the same order the commands are
            /// added to the pane.
            /// </summary>
            public static readonly string RightRail_Setting_ShowPointROILabel = "Point ROI";
            public static readonly string RightRail_Setting_ShowLineROILabel = "Line ROI";
            public static readonly string RightRail_Setting_ShowRectangleROILabel = "Rectangle ROI";
            public static readonly string RightRail_Setting_ShowRotatedRectangleROILabel = "Rotated Rectangle ROI";
            public static readonly string RightRail_Setting_ShowPolylineROILabel = "Polyline ROI";
            public static readonly string RightRail_Setting_ShowPolygonROILabel = "Polygon ROI";
            public static readonly string RightRail_Setting_ShowFreehandROILabel = "Freehand ROI";
            public static readonly string RightRail_Setting_ShowClosedFreehandROILabel = "Closed Freehand ROI";
            public static readonly string RightRail_Setting_ShowEllipseROILabel = "Ellipse ROI";
            public static readonly string RightRail_Setting_ShowAnnulusROILabel = "Annulus ROI";
            /// <summary>
            /// Displayed text for the ShowClearROI checkbox. It reads "Delete All ROIs", unlike the
            /// ClearROI naming used in code.
            /// </summary>
            public static readonly string RightRail_Setting_ShowClearROILabel = "Delete All ROIs";
            /// <summary>
            /// Label for the final checkbox in the group, bound to ShowSaveImageCommand.
            /// </summary>
            public static readonly string RightRail_Setting_ShowSaveImageLabel = "Save Image";
        }
        #endregion
    }
}
