/*
 * Gives a DisplayControl its context menu through an attached bool property. Setting the property
 * true builds a Palette submenu with one command per palette entry, followed by Save Image and
 * Zoom to Fit. Each item is bound to a command object that holds the display. Setting the property
 * false clears the menu, and elements that are not a DisplayControl are ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The image display's context menu: the palettes, save image and zoom to fit.
    /// </summary>
    public static class DisplayControlContextMenu
    {
        /// <summary>
        /// Whether the display has the context menu.
        /// </summary>
        public static readonly DependencyProperty AttachContextMenuProperty = DependencyProperty.RegisterAttached(
            "AttachContextMenu", typeof(bool), typeof(DisplayControlContextMenu), new PropertyMetadata(false, OnAttachContextMenuChanged));

        /// <summary>
        /// Label and palette for each submenu entry, in menu order. Grayscale, Gradient and
        /// UserDefined are aliases with the same values as Gray, Spectral and User.
        /// </summary>
        private static readonly Tuple<string, PaletteType>[] Palettes =
        {
            Tuple.Create("Grayscale", PaletteType.Grayscale),
            Tuple.Create("Binary", PaletteType.Binary),
            Tuple.Create("Gradient", PaletteType.Gradient),
            Tuple.Create("Rainbow", PaletteType.Rainbow),
            Tuple.Create("Temperature", PaletteType.Temperature),
            Tuple.Create("User Defined", PaletteType.UserDefined),
            Tuple.Create("Binary 16 Bit", PaletteType.Binary16Bit),
            Tuple.Create("Gradient 16 Bit", PaletteType.Gradient16Bit),
            Tuple.Create("Rainbow 16 Bit", PaletteType.Rainbow16Bit),
            Tuple.Create("Temperature 16 Bit", PaletteType.Temperature16Bit),
            Tuple.Create("User Defined 16 Bit", PaletteType.UserDefined16Bit)
        };

        /// <summary>
        /// Gives the display the context menu, or takes it away.
        /// </summary>
        public static void SetAttachContextMenu(DependencyObject element, bool value)
        {
            element.SetValue(AttachContextMenuProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the effective value changes, so setting true twice in a row
        /// builds the menu once.
        /// </summary>
        private static void OnAttachContextMenuChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var display = element as DisplayControl;
            if (display == null)
            {
                return;
            }
            if (!(bool)e.NewValue)
            {
                // ClearValue, unlike assigning null, lets the property fall back to any value a
                // style or inherited setting would give it.
                display.ClearValue(FrameworkElement.ContextMenuProperty);
                return;
            }
            // A fresh menu and fresh commands are built each time the property turns true, so no
            // menu object is shared between displays.
            var paletteMenu = new MenuItem { Header = "Palette" };
            foreach (var entry in Palettes)
            {
                paletteMenu.Items.Add(Item(new GenericPaletteContextMenuCommand(display, entry.Item1, entry.Item2)));
            }
            var menu = new ContextMenu();
            menu.Items.Add(paletteMenu);
            menu.Items.Add(Item(new SaveImageContextMenuCommand(display)));
            menu.Items.Add(Item(new ZoomToFitContextMenuCommand(display)));
            display.ContextMenu = menu;
        }

        private static MenuItem Item(DisplayContextMenuCommand command)
        {
            // The item shows the command's Header, and stays enabled because the command's
            // CanExecute always returns true.
            return new MenuItem { Header = command.Header, Command = command };
        }
    }
}
