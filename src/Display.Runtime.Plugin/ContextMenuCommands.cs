using System;
using System.Windows.Input;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// A command of the display's context menu, with the label the menu shows.
    /// </summary>
    public abstract class DisplayContextMenuCommand : ICommand
    {
        protected DisplayContextMenuCommand(DisplayControl display, string header)
        {
            Display = display;
            Header = header;
        }

        /// <summary>
        /// Gets the label the menu shows.
        /// </summary>
        public string Header { get; }

        protected DisplayControl Display { get; }

        /// <summary>
        /// The commands can always run.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);
    }

    /// <summary>
    /// Draws the display's image with a palette.
    /// </summary>
    public class GenericPaletteContextMenuCommand : DisplayContextMenuCommand
    {
        private readonly PaletteType _palette;

        public GenericPaletteContextMenuCommand(DisplayControl display, string header, PaletteType palette)
            : base(display, header)
        {
            _palette = palette;
        }

        public override void Execute(object parameter)
        {
            Display.Palette = _palette;
        }
    }

    /// <summary>
    /// Saves the display's image to a file.
    /// </summary>
    public class SaveImageContextMenuCommand : DisplayContextMenuCommand
    {
        public SaveImageContextMenuCommand(DisplayControl display)
            : base(display, "Save Image")
        {
        }

        public override void Execute(object parameter)
        {
            Display.SaveImage();
        }
    }

    /// <summary>
    /// Zooms the display so the whole image shows, and keeps it so.
    /// </summary>
    public class ZoomToFitContextMenuCommand : DisplayContextMenuCommand
    {
        public ZoomToFitContextMenuCommand(DisplayControl display)
            : base(display, "Zoom to Fit")
        {
        }

        public override void Execute(object parameter)
        {
            Display.ZoomToFitModeActive = true;
        }
    }
}
