// Stand-in for LabVIEW NXG's NationalInstruments.Core commands, command parameters, view models, context menus and
// visual tree walking; not the real SDK.
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A command the shell shows: a relay command, or a command paired with its parameter.
    /// </summary>
    public interface ICommandEx
    {
    }

    /// <summary>
    /// The value a command's editor and the command exchange: can-execute writes it, execute reads it.
    /// </summary>
    public interface ICommandParameter
    {
    }

    public interface ICheckableCommandParameter : ICommandParameter
    {
        bool? IsChecked { get; set; }
    }

    /// <summary>
    /// The parameter of a check box command.
    /// </summary>
    public class CheckableCommandParameter : ICheckableCommandParameter
    {
        public bool? IsChecked { get; set; }

        /// <summary>
        /// Whether the parameter is checked; the default when it is not checkable or holds no value.
        /// </summary>
        public static bool IsCheckedOrDefault(ICommandParameter parameter, bool defaultValue = false)
        {
            return (parameter as ICheckableCommandParameter)?.IsChecked ?? defaultValue;
        }
    }

    /// <summary>
    /// The parameter of a command that picks one of its choices.
    /// </summary>
    public class ChoiceCommandParameter : ICommandParameter
    {
        public IList<ChoiceCommandParameterChoice> Choices { get; set; } = new ChoiceCommandParameterChoice[0];

        /// <summary>
        /// The value of the choice picked.
        /// </summary>
        public object Chosen { get; set; }
    }

    public class ChoiceCommandParameterChoice
    {
        public ChoiceCommandParameterChoice(object value, PlatformImage image, string label)
        {
            Value = value;
            Image = image;
            Label = label;
        }

        public object Value { get; }

        public PlatformImage Image { get; }

        public string Label { get; }
    }

    /// <summary>
    /// The parameter of a command that edits one value (a number, a color).
    /// </summary>
    public class ValueCommandParameter : ICommandParameter
    {
        public object Value { get; set; }
    }

    /// <summary>
    /// An image the shell shows beside a command or choice.
    /// </summary>
    public sealed class PlatformImage
    {
        /// <summary>
        /// No image.
        /// </summary>
        public static readonly PlatformImage NullImage = new PlatformImage();
    }

    /// <summary>
    /// What an editor shows for a model element.
    /// </summary>
    public interface IViewModel
    {
        Element Model { get; }
    }

    public static class CommandHelpers
    {
        /// <summary>
        /// A separator line between commands, in a pane or a context menu.
        /// </summary>
        public static readonly object SeparatorItem = new object();
    }

    /// <summary>
    /// The routed event the shell raises on a visual to build its context menu.
    /// </summary>
    public static class ContextMenuSupport
    {
        public static readonly RoutedEvent CreateContextMenuEvent = EventManager.RegisterRoutedEvent(
            "CreateContextMenu", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ContextMenuSupport));

        public static void AddCreateContextMenuHandler(UIElement element, RoutedEventHandler handler)
        {
            element.AddHandler(CreateContextMenuEvent, handler);
        }
    }

    /// <summary>
    /// Carries the items of the context menu being built; the shell shows <see cref="Items"/> in order.
    /// </summary>
    public class CreateContextMenuRoutedEventArgs : RoutedEventArgs
    {
        public List<object> Items { get; } = new List<object>();

        public void Clear()
        {
            Items.Clear();
        }

        public void Add(object item)
        {
            Items.Add(item);
        }
    }

    public static class VisualTreeWalker
    {
        /// <summary>
        /// The visuals of type <typeparamref name="T"/> among the roots and their descendants, depth first.
        /// </summary>
        public static IEnumerable<T> OfType<T>(IEnumerable roots)
        {
            foreach (var root in roots)
            {
                if (root is T match)
                {
                    yield return match;
                }
                if (root is Visual visual)
                {
                    var children = new List<DependencyObject>();
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
                    {
                        children.Add(VisualTreeHelper.GetChild(visual, i));
                    }
                    foreach (var descendant in OfType<T>(children))
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }
}
