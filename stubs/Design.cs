// Stand-in for LabVIEW NXG's NationalInstruments.Design: the command presentation of the configuration pane and the
// design-time view models of panel controls and diagram nodes; not the real SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Design
{
    /// <summary>
    /// Where a view model puts the commands the editor shows for the selection, in groups.
    /// </summary>
    public interface ICommandPresentationContext
    {
        /// <summary>
        /// The commands added so far, groups included.
        /// </summary>
        IEnumerable<ICommandEx> CurrentCommands { get; }

        /// <summary>
        /// Opens a group headed by the command; what is added until the result is disposed goes into the group.
        /// </summary>
        IDisposable AddGroup(ICommandEx groupCommand, ICommandVisualLayoutFactory layoutFactory = null);

        /// <summary>
        /// Adds a command (or <see cref="CommandHelpers.SeparatorItem"/>), shown by the visual factory when one is given.
        /// </summary>
        void Add(object item, object visualFactory = null);

        /// <summary>
        /// Opens the content of the configuration pane; it ends when the result is disposed.
        /// </summary>
        IDisposable AddConfigurationPaneContent();
    }

    /// <summary>
    /// A command presentation that keeps what is added, in order, so the host can lay it out.
    /// </summary>
    public class CommandPresentationContext : ICommandPresentationContext
    {
        private readonly Stack<List<PresentedItem>> _open = new Stack<List<PresentedItem>>();

        public CommandPresentationContext()
        {
            _open.Push(Items);
        }

        public List<PresentedItem> Items { get; } = new List<PresentedItem>();

        public IEnumerable<ICommandEx> CurrentCommands => Flatten(Items).Select(item => item.Item).OfType<ICommandEx>();

        public IDisposable AddGroup(ICommandEx groupCommand, ICommandVisualLayoutFactory layoutFactory = null)
        {
            return Open(groupCommand, layoutFactory);
        }

        public void Add(object item, object visualFactory = null)
        {
            _open.Peek().Add(new PresentedItem(item, visualFactory, null));
        }

        public IDisposable AddConfigurationPaneContent()
        {
            return Open(null, null);
        }

        private IDisposable Open(object item, object factory)
        {
            var group = new PresentedItem(item, factory, new List<PresentedItem>());
            _open.Peek().Add(group);
            _open.Push(group.Content);
            return new Scope(() => _open.Pop());
        }

        private static IEnumerable<PresentedItem> Flatten(IEnumerable<PresentedItem> items)
        {
            return items.SelectMany(item => new[] { item }.Concat(Flatten(item.Content ?? Enumerable.Empty<PresentedItem>())));
        }

        private sealed class Scope : IDisposable
        {
            private Action _close;

            public Scope(Action close)
            {
                _close = close;
            }

            public void Dispose()
            {
                _close?.Invoke();
                _close = null;
            }
        }
    }

    /// <summary>
    /// One entry of a command presentation. A group, or the configuration pane (whose <see cref="Item"/> is null),
    /// also holds its <see cref="Content"/>.
    /// </summary>
    public class PresentedItem
    {
        public PresentedItem(object item, object factory, List<PresentedItem> content)
        {
            Item = item;
            Factory = factory;
            Content = content;
        }

        public object Item { get; }

        /// <summary>
        /// The visual or layout factory given with the item, or null.
        /// </summary>
        public object Factory { get; }

        public List<PresentedItem> Content { get; }
    }

    /// <summary>
    /// Shows a checkable command as a check box.
    /// </summary>
    public class CheckBoxFactory
    {
        public static CheckBoxFactory ForConfigurationPane { get; } = new CheckBoxFactory();

        public SMThickness Margin { get; set; }

        /// <summary>
        /// Whether a label is shown beside the check box.
        /// </summary>
        public bool CreateLabel { get; set; } = true;
    }

    /// <summary>
    /// The groups every control's configuration pane has.
    /// </summary>
    public static class ConfigurationPaneCommands
    {
        public static readonly ICommandEx VisualStyleGroupCommand = new ShellRelayCommand { UniqueId = "NI.Design:VisualStyleGroupCommand", LabelTitle = "Visual Style" };

        public static readonly ICommandEx LayoutGroupCommand = new ShellRelayCommand { UniqueId = "NI.Design:LayoutGroupCommand", LabelTitle = "Layout" };

        public static readonly ICommandEx BehaviorGroupCommand = new ShellRelayCommand { UniqueId = "NI.Design:BehaviorGroupCommand", LabelTitle = "Behavior" };

        public static readonly ICommandEx DocumentationGroupCommand = new ShellRelayCommand { UniqueId = "NI.Design:DocumentationGroupCommand", LabelTitle = "Documentation" };

        public static readonly ICommandEx ProgrammingAssistanceGroupCommand = new ShellRelayCommand { UniqueId = "NI.Design:ProgrammingAssistanceGroupCommand", LabelTitle = "Programming Assistance" };
    }

    public static class SizeEditorHelpers
    {
        private static readonly ICommandEx SizeCommand = new ShellRelayCommand { UniqueId = "NI.Design:SizeCommand", LabelTitle = "Size" };

        /// <summary>
        /// Adds the editor of the selection's width and height.
        /// </summary>
        public static void AddSizeEditor(ICommandPresentationContext context)
        {
            context.Add(SizeCommand);
        }
    }

    /// <summary>
    /// The design-time view model of a panel control: it makes the control's view and passes model property changes on to it.
    /// </summary>
    public abstract class VisualViewModel : IViewModel
    {
        /// <summary>
        /// The host's command for the control's state (enabled, disabled, disabled and grayed out).
        /// </summary>
        public static readonly ICommandEx ControlStateCommand = new ShellRelayCommand { UniqueId = "NI.Design:ControlStateCommand", LabelTitle = "Control State" };

        protected VisualViewModel(Element model)
        {
            Model = model;
        }

        public Element Model { get; }

        /// <summary>
        /// The view <see cref="CreateView"/> made, or null before it is made.
        /// </summary>
        public object ProxiedElement { get; private set; }

        /// <summary>
        /// The edit control that made this view model, or null.
        /// </summary>
        public DocumentEditControl EditControl { get; internal set; }

        public virtual bool CanDelete => true;

        public virtual bool CanCopy => true;

        public virtual bool Reparentable => true;

        public virtual bool Moveable => true;

        public virtual IEnumerable<NineGridData> IconData => Enumerable.Empty<NineGridData>();

        public abstract object CreateView();

        public virtual void CreateCommandContent(ICommandPresentationContext context)
        {
        }

        /// <summary>
        /// Called when the model is removed from the document.
        /// </summary>
        public virtual void Removed()
        {
            EditControl?.Forget(Model);
        }

        /// <summary>
        /// Passes a model property value on to the view; the host handles none itself.
        /// </summary>
        protected virtual void SetProperty(PropertySymbol identifier, object value)
        {
        }

        /// <summary>
        /// Makes the view once, passes it the model's properties that are set, and then each property the model sets.
        /// </summary>
        internal void EnsureViewCreated()
        {
            if (ProxiedElement != null)
            {
                return;
            }
            ProxiedElement = CreateView();
            Model.PropertyExpressionChanged += symbol => SetProperty(symbol, Model.GetPropertyExpression(symbol).CurrentValue);
            foreach (var symbol in Model.Symbols)
            {
                var expression = Model.GetPropertyExpression(symbol);
                if (expression != null)
                {
                    SetProperty(symbol, expression.CurrentValue);
                }
            }
        }
    }

    public static class UIViewModelHelpers
    {
        public static void EnsureViewCreated(VisualViewModel viewModel)
        {
            viewModel.EnsureViewCreated();
        }
    }

    /// <summary>
    /// A view model whose view is shown where a VI runs and that takes back the view's state when the run ends.
    /// </summary>
    public interface IRunnableUIViewModel
    {
        void OnRunFinished(PlatformVisual runtimeVisual);
    }

    /// <summary>
    /// Whether a control can be placed in a cluster.
    /// </summary>
    public interface IClusterable
    {
        bool IsClusterable { get; }
    }

    /// <summary>
    /// The design-time view model of a diagram node.
    /// </summary>
    public class NodeViewModel : IViewModel
    {
        public NodeViewModel(Element model)
        {
            Model = model;
        }

        public Element Model { get; }

        /// <summary>
        /// What the diagram draws for the node.
        /// </summary>
        public virtual IEnumerable<RenderData> RenderData => Enumerable.Empty<RenderData>();
    }

    /// <summary>
    /// Something the diagram draws for a view model.
    /// </summary>
    public abstract class RenderData
    {
        protected RenderData(IViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IViewModel ViewModel { get; }
    }

    /// <summary>
    /// An image the diagram draws for a view model.
    /// </summary>
    public class ViewModelImageData : RenderData
    {
        public ViewModelImageData(IViewModel viewModel)
            : base(viewModel)
        {
        }

        public ResourceUri ImageUri { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }
    }

    /// <summary>
    /// A nine-grid image (corners kept, edges and middle stretched), named by its resource path.
    /// </summary>
    public class NineGridData
    {
        public NineGridData(string resourcePath)
        {
            ResourcePath = resourcePath;
        }

        public string ResourcePath { get; }
    }

    public static class NodeConfigurationHelper
    {
        /// <summary>
        /// The nine-grid image at the resource path, for the view model's icon.
        /// </summary>
        public static NineGridData GetImageData(string resourcePath, IViewModel viewModel)
        {
            return new NineGridData(resourcePath);
        }
    }
}
