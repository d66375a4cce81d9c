/*
 * A WPF toggle-button toolbar whose checked button follows the SelectedTool dependency property.
 * The constructor creates one ToggleButton per tool and records it in a dictionary, which the
 * visibility properties and the check-state refresh look up by tool. A click runs SelectTool,
 * which sets SelectedTool; for the four action tools it then puts the previous tool back, so that
 * anything watching the property sees the action arrive and then the previous tool return.
 * ShowSelectedTool re-derives every button's check state from SelectedTool after each change.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The display's toolbar: one button per tool; a button selects its tool, and the four action buttons
    /// (zoom to 100%, zoom to fit, clear ROI, save image) select theirs for the moment the display acts on it.
    /// </summary>
    public class ToolbarControl : UserControl
    {
        /// <summary>
        /// The selected tool.
        /// </summary>
        public static readonly DependencyProperty SelectedToolProperty = DependencyProperty.Register(
            nameof(SelectedTool), typeof(ToolbarTool), typeof(ToolbarControl),
            new PropertyMetadata(ToolbarTool.Selection, (d, e) => ((ToolbarControl)d).ShowSelectedTool()));

        /// <summary>
        /// These tools are selected only for a moment: SelectTool restores the previous tool after
        /// setting one of these.
        /// </summary>
        private static readonly ToolbarTool[] ActionTools = { ToolbarTool.ZoomToOneHundred, ToolbarTool.ZoomToFit, ToolbarTool.ClearROI, ToolbarTool.SaveImage };

        /// <summary>
        /// Keyed by tool; Dictionary.Add throws on a duplicate tool, so each tool gets exactly one
        /// button.
        /// </summary>
        private readonly Dictionary<ToolbarTool, ToggleButton> _buttons = new Dictionary<ToolbarTool, ToggleButton>();

        /// <summary>
        /// Creates the toolbar with every button shown but the rectangular zoom.
        /// </summary>
        public ToolbarControl()
        {
            // The buttons stack in the order they are added below, which is the order the user
            // sees; a StackPanel lays them out vertically by default.
            var panel = new StackPanel();
            AddButton(panel, ToolbarTool.ZoomIn, "+", "Zoom in");
            AddButton(panel, ToolbarTool.ZoomOut, "\u2212", "Zoom out");
            AddButton(panel, ToolbarTool.ZoomToOneHundred, "1:1", "Zoom to 100%");
            AddButton(panel, ToolbarTool.ZoomToFit, "\u2922", "Zoom to fit");
            // Placed after zoom to fit even though its enum value comes last; the order here is
            // the order shown.
            AddButton(panel, ToolbarTool.ZoomRectangularSelection, "\u2295", "Zoom to rectangle");
            AddButton(panel, ToolbarTool.Selection, "\u2196", "Selection");
            AddButton(panel, ToolbarTool.Pan, "\u2725", "Pan");
            AddButton(panel, ToolbarTool.PointROI, "\u00B7", "Point");
            AddButton(panel, ToolbarTool.LineROI, "/", "Line");
            AddButton(panel, ToolbarTool.RectangleROI, "\u25AD", "Rectangle");
            AddButton(panel, ToolbarTool.RotatedRectangleROI, "\u25C7", "Rotated rectangle");
            AddButton(panel, ToolbarTool.PolylineROI, "\u2227", "Polyline");
            AddButton(panel, ToolbarTool.ClosedPolylineROI, "\u25B3", "Polygon");
            AddButton(panel, ToolbarTool.FreehandROI, "~", "Freehand line");
            AddButton(panel, ToolbarTool.ClosedFreehandROI, "\u25CC", "Closed freehand");
            AddButton(panel, ToolbarTool.EllipseROI, "\u25EF", "Oval");
            AddButton(panel, ToolbarTool.AnnulusROI, "\u25CE", "Annulus");
            AddButton(panel, ToolbarTool.ClearROI, "\u2715", "Clear ROI");
            AddButton(panel, ToolbarTool.SaveImage, "S", "Save image");
            // Must come after the AddButton calls, because the property indexes the dictionary and
            // would throw KeyNotFoundException before the button exists.
            ZoomRectangularSelectionVisibility = Visibility.Collapsed;
            Content = panel;
            // The property callback only runs when the value changes, so this call checks the
            // default Selection button at startup.
            ShowSelectedTool();
        }

        /// <summary>
        /// Gets or sets the selected tool.
        /// </summary>
        public ToolbarTool SelectedTool
        {
            // Reads the dependency-property value, so a binding or style can drive the selection
            // as well as clicks.
            get { return (ToolbarTool)GetValue(SelectedToolProperty); }
            set { SetValue(SelectedToolProperty, value); }
        }

        /// <summary>Zoom in button visibility.</summary>
        public Visibility ZoomInVisibility
        {
            // Every visibility property indexes the dictionary filled in the constructor, so none
            // of them can throw once construction is done.
            get { return _buttons[ToolbarTool.ZoomIn].Visibility; }
            set { _buttons[ToolbarTool.ZoomIn].Visibility = value; }
        }

        /// <summary>Zoom out button visibility.</summary>
        public Visibility ZoomOutVisibility
        {
            get { return _buttons[ToolbarTool.ZoomOut].Visibility; }
            set { _buttons[ToolbarTool.ZoomOut].Visibility = value; }
        }

        /// <summary>Zoom to 100% button visibility.</summary>
        public Visibility ZoomToOneHundredVisibility
        {
            get { return _buttons[ToolbarTool.ZoomToOneHundred].Visibility; }
            set { _buttons[ToolbarTool.ZoomToOneHundred].Visibility = value; }
        }

        /// <summary>Zoom to fit button visibility.</summary>
        public Visibility ZoomToFitVisibility
        {
            get { return _buttons[ToolbarTool.ZoomToFit].Visibility; }
            set { _buttons[ToolbarTool.ZoomToFit].Visibility = value; }
        }

        /// <summary>Zoom to rectangle button visibility.</summary>
        public Visibility ZoomRectangularSelectionVisibility
        {
            // The only button the constructor collapses; setting this to Visible shows it again.
            get { return _buttons[ToolbarTool.ZoomRectangularSelection].Visibility; }
            set { _buttons[ToolbarTool.ZoomRectangularSelection].Visibility = value; }
        }

        /// <summary>Selection button visibility.</summary>
        public Visibility SelectionVisibility
        {
            get { return _buttons[ToolbarTool.Selection].Visibility; }
            set { _buttons[ToolbarTool.Selection].Visibility = value; }
        }

        /// <summary>Pan button visibility.</summary>
        public Visibility PanVisibility
        {
            get { return _buttons[ToolbarTool.Pan].Visibility; }
            set { _buttons[ToolbarTool.Pan].Visibility = value; }
        }

        /// <summary>Point ROI button visibility.</summary>
        public Visibility PointROIVisibility
        {
            get { return _buttons[ToolbarTool.PointROI].Visibility; }
            set { _buttons[ToolbarTool.PointROI].Visibility = value; }
        }

        /// <summary>Line ROI button visibility.</summary>
        public Visibility LineROIVisibility
        {
            get { return _buttons[ToolbarTool.LineROI].Visibility; }
            set { _buttons[ToolbarTool.LineROI].Visibility = value; }
        }

        /// <summary>Rectangle ROI button visibility.</summary>
        public Visibility RectangleROIVisibility
        {
            get { return _buttons[ToolbarTool.RectangleROI].Visibility; }
            set { _buttons[ToolbarTool.RectangleROI].Visibility = value; }
        }

        /// <summary>Rotated rectangle ROI button visibility.</summary>
        public Visibility RotatedRectangleROIVisibility
        {
            get { return _buttons[ToolbarTool.RotatedRectangleROI].Visibility; }
            set { _buttons[ToolbarTool.RotatedRectangleROI].Visibility = value; }
        }

        /// <summary>Polyline ROI button visibility.</summary>
        public Visibility PolylineROIVisibility
        {
            get { return _buttons[ToolbarTool.PolylineROI].Visibility; }
            set { _buttons[ToolbarTool.PolylineROI].Visibility = value; }
        }

        /// <summary>Polygon (closed polyline) ROI button visibility.</summary>
        public Visibility PolygonROIVisibility
        {
            // Maps to the ClosedPolylineROI button even though the property is named for a
            // polygon.
            get { return _buttons[ToolbarTool.ClosedPolylineROI].Visibility; }
            set { _buttons[ToolbarTool.ClosedPolylineROI].Visibility = value; }
        }

        /// <summary>Freehand line ROI button visibility.</summary>
        public Visibility FreehandROIVisibility
        {
            get { return _buttons[ToolbarTool.FreehandROI].Visibility; }
            set { _buttons[ToolbarTool.FreehandROI].Visibility = value; }
        }

        /// <summary>Closed freehand ROI button visibility.</summary>
        public Visibility ClosedFreehandROIVisibility
        {
            get { return _buttons[ToolbarTool.ClosedFreehandROI].Visibility; }
            set { _buttons[ToolbarTool.ClosedFreehandROI].Visibility = value; }
        }

        /// <summary>Oval ROI button visibility.</summary>
        public Visibility EllipseROIVisibility
        {
            // Maps to the EllipseROI button, whose tooltip reads "Oval".
            get { return _buttons[ToolbarTool.EllipseROI].Visibility; }
            set { _buttons[ToolbarTool.EllipseROI].Visibility = value; }
        }

        /// <summary>Annulus ROI button visibility.</summary>
        public Visibility AnnulusROIVisibility
        {
            get { return _buttons[ToolbarTool.AnnulusROI].Visibility; }
            set { _buttons[ToolbarTool.AnnulusROI].Visibility = value; }
        }

        /// <summary>Clear ROI button visibility.</summary>
        public Visibility ClearROIVisibility
        {
            get { return _buttons[ToolbarTool.ClearROI].Visibility; }
            set { _buttons[ToolbarTool.ClearROI].Visibility = value; }
        }

        /// <summary>Save image button visibility.</summary>
        public Visibility SaveImageVisibility
        {
            get { return _buttons[ToolbarTool.SaveImage].Visibility; }
            set { _buttons[ToolbarTool.SaveImage].Visibility = value; }
        }

        private void AddButton(Panel panel, ToolbarTool tool, string glyph, string name)
        {
            var button = new ToggleButton { Content = glyph, ToolTip = name, Height = 24, Margin = new Thickness(1) };
            // The lambda captures this call's tool, so each button selects its own tool.
            button.Click += (sender, e) => SelectTool(tool);
            _buttons.Add(tool, button);
            panel.Children.Add(button);
        }

        private void SelectTool(ToolbarTool tool)
        {
            // Saved before the change so that an action tool can hand the selection back.
            ToolbarTool previous = SelectedTool;
            // Setting the value fires the change callback and any bindings, so observers see the
            // action tool; clicking Clear ROI while Pan is selected gives the sequence ClearROI,
            // then Pan.
            SelectedTool = tool;
            if (Array.IndexOf(ActionTools, tool) >= 0)
            {
                SelectedTool = previous;
            }
            // A ToggleButton flips its own check state before Click runs, and setting the same
            // tool again fires no change callback, so without this call, clicking the selected
            // button would leave it unchecked.
            ShowSelectedTool();
        }

        private void ShowSelectedTool()
        {
            foreach (var button in _buttons)
            {
                // Only the button whose key equals SelectedTool is checked; None has no button, so
                // selecting it leaves every button unchecked.
                button.Value.IsChecked = button.Key == SelectedTool;
            }
        }
    }
}
