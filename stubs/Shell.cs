// Stand-in for LabVIEW NXG's NationalInstruments.Shell: relay commands, the edit site, view-model providers and the
// document edit control; not the real SDK.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Shell
{
    /// <summary>
    /// A command that runs its delegates with the command parameter, the host and the edit site.
    /// Made without delegates it is the header of a group of commands.
    /// </summary>
    public class ShellRelayCommand : ICommandEx
    {
        private readonly Action<ICommandParameter, ICompositionHost, DocumentEditSite> _execute;
        private readonly Func<ICommandParameter, ICompositionHost, DocumentEditSite, bool> _canExecute;

        public ShellRelayCommand()
        {
        }

        public ShellRelayCommand(Action<ICommandParameter, ICompositionHost, DocumentEditSite> execute)
        {
            _execute = execute;
        }

        public ShellRelayCommand(
            Action<ICommandParameter, ICompositionHost, DocumentEditSite> execute,
            Func<ICommandParameter, ICompositionHost, DocumentEditSite, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public string UniqueId { get; set; }

        public string LabelTitle { get; set; }

        /// <summary>
        /// The kind of editor the command gets in a command bar ("checkBox", "button").
        /// </summary>
        public string UIType { get; set; }

        /// <summary>
        /// Whether the command can run; a can-execute delegate also fills the parameter with the current value.
        /// </summary>
        public bool CanExecute(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            return _canExecute?.Invoke(parameter, host, site) ?? true;
        }

        public void Execute(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
        {
            _execute?.Invoke(parameter, host, site);
        }
    }

    /// <summary>
    /// A command with the parameter its editor uses.
    /// </summary>
    public class ShellCommandInstance : ICommandEx
    {
        public ShellCommandInstance(ICommandEx command, ICommandParameter parameter)
        {
            Command = command;
            Parameter = parameter;
        }

        public ICommandEx Command { get; }

        public ICommandParameter Parameter { get; }
    }

    /// <summary>
    /// The editor a command runs in.
    /// </summary>
    public class DocumentEditSite
    {
        /// <summary>
        /// The view models of the selected elements.
        /// </summary>
        public IEnumerable<IViewModel> ActiveSelection { get; set; } = Enumerable.Empty<IViewModel>();
    }

    /// <summary>
    /// Exports a view-model provider for the edit controls of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportProvideViewModelsAttribute : ExportAttribute
    {
        public ExportProvideViewModelsAttribute(Type editControlType)
            : base(typeof(ViewModelProvider))
        {
            EditControlType = editControlType;
        }

        public Type EditControlType { get; }
    }

    /// <summary>
    /// Creates the view models of the model types it supports.
    /// </summary>
    public abstract class ViewModelProvider
    {
        private readonly List<KeyValuePair<Type, Func<Element, IViewModel>>> _supported = new List<KeyValuePair<Type, Func<Element, IViewModel>>>();

        protected abstract void AddSupportedModels();

        protected void AddSupportedModel<T>(Func<T, IViewModel> createViewModel) where T : Element
        {
            _supported.Add(new KeyValuePair<Type, Func<Element, IViewModel>>(typeof(T), model => createViewModel((T)model)));
        }

        /// <summary>
        /// The view model for the model, or null when the model's type is not supported.
        /// </summary>
        public IViewModel CreateViewModel(Element model)
        {
            if (_supported.Count == 0)
            {
                AddSupportedModels();
            }
            return _supported.FirstOrDefault(pair => pair.Key.IsInstanceOfType(model)).Value?.Invoke(model);
        }
    }

    /// <summary>
    /// An editor of a document: it keeps one view model per model, made by its view-model providers.
    /// </summary>
    public class DocumentEditControl
    {
        private readonly IEnumerable<ViewModelProvider> _providers;
        private readonly Dictionary<Element, IViewModel> _viewModels = new Dictionary<Element, IViewModel>();

        public DocumentEditControl(IEnumerable<ViewModelProvider> providers)
        {
            _providers = providers;
        }

        /// <summary>
        /// The view model of the model, made on first request (one per model, whatever the parent); null when no provider supports it.
        /// </summary>
        public IViewModel FindOrCreateViewModelForModel(IViewModel parent, Element model)
        {
            if (!_viewModels.TryGetValue(model, out var viewModel))
            {
                viewModel = _providers.Select(provider => provider.CreateViewModel(model)).FirstOrDefault(created => created != null);
                if (viewModel == null)
                {
                    return null;
                }
                _viewModels[model] = viewModel;
                if (viewModel is VisualViewModel visual)
                {
                    visual.EditControl = this;
                }
            }
            return viewModel;
        }

        internal void Forget(Element model)
        {
            _viewModels.Remove(model);
        }
    }
}
