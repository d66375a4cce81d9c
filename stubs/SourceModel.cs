// Stand-in for LabVIEW NXG's source model (NationalInstruments.SourceModel): elements, their properties,
// documentation and transactions; not the real SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Something that is shown in an editor.
    /// </summary>
    public interface IViewElement
    {
    }

    /// <summary>
    /// What an element is created from: the host, and for a parsed element the XML it is read from.
    /// </summary>
    public interface IElementCreateInfo
    {
        ICompositionHost Host { get; }

        /// <summary>
        /// The element's XML and the parse it is part of, or null for a new element.
        /// </summary>
        ElementParseInfo ParseInfo { get; }
    }

    public class ElementCreateInfo : IElementCreateInfo
    {
        public ElementCreateInfo(ICompositionHost host, ElementParseInfo parseInfo = null)
        {
            Host = host;
            ParseInfo = parseInfo;
        }

        /// <summary>
        /// Create info for a new element that is not parsed from a file.
        /// </summary>
        public static IElementCreateInfo ForNew => new ElementCreateInfo(null);

        public ICompositionHost Host { get; }

        public ElementParseInfo ParseInfo { get; }
    }

    /// <summary>
    /// Marks the static method that creates an element parsed from an XML element of this name and namespace.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class XmlParserFactoryMethodAttribute : Attribute
    {
        public XmlParserFactoryMethodAttribute(string elementName, string namespaceName)
        {
            ElementName = elementName;
            NamespaceName = namespaceName;
        }

        public string ElementName { get; }

        public string NamespaceName { get; }
    }

    public interface IDocumentation
    {
        string Name { get; set; }

        string InstanceName { get; set; }

        string Description { get; set; }
    }

    public class Documentation : IDocumentation
    {
        public Documentation()
        {
        }

        /// <summary>
        /// Starts from the values of another documentation.
        /// </summary>
        public Documentation(IDocumentation basis)
        {
            if (basis != null)
            {
                Name = basis.Name;
                InstanceName = basis.InstanceName;
                Description = basis.Description;
            }
        }

        public string Name { get; set; }

        public string InstanceName { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// Services an element gets while a parse is finished off.
    /// </summary>
    public interface IElementServices
    {
        /// <summary>
        /// The element of the parsed file with this identifier, or null.
        /// </summary>
        Element FindElement(string identifier);
    }

    /// <summary>
    /// The base of everything in a source file. Its properties are held as expressions by symbol.
    /// </summary>
    public abstract class Element : IViewElement
    {
        private static readonly Dictionary<Type, List<PropertySymbol>> ExposedSymbols = new Dictionary<Type, List<PropertySymbol>>();
        private readonly Dictionary<PropertySymbol, PropertyExpression> _expressions = new Dictionary<PropertySymbol, PropertyExpression>();
        private IDocumentation _documentation;
        private TransactionManager _transactionManager;

        public string Identifier { get; internal set; } = Guid.NewGuid().ToString("N");

        public ICompositionHost Host { get; private set; }

        /// <summary>
        /// The element this one is a component of.
        /// </summary>
        public Element Owner { get; private set; }

        public TransactionManager TransactionManager => Owner?.TransactionManager ?? (_transactionManager ?? (_transactionManager = new TransactionManager()));

        public abstract XName XmlElementName { get; }

        public virtual IEnumerable<Element> Components => Enumerable.Empty<Element>();

        public IDocumentation Documentation => _documentation ?? (_documentation = CreateDocumentation());

        public static SerializablePropertySymbol ExposePropertySymbol<T>(string name, object defaultValue)
        {
            return ExposePropertySymbol<T>(name, defaultValue, null);
        }

        public static SerializablePropertySymbol ExposePropertySymbol<T>(string name, object defaultValue, PropertyExpressionSerializer serializer)
        {
            var symbol = new SerializablePropertySymbol(name, typeof(T), defaultValue, serializer);
            Expose(typeof(T), symbol);
            return symbol;
        }

        public static PropertySymbol ExposeNonPersistedPropertySymbol<T>(string name, object defaultValue)
        {
            return Expose(typeof(T), new PropertySymbol(name, typeof(T), defaultValue));
        }

        private static PropertySymbol Expose(Type owner, PropertySymbol symbol)
        {
            lock (ExposedSymbols)
            {
                if (!ExposedSymbols.TryGetValue(owner, out var symbols))
                {
                    ExposedSymbols[owner] = symbols = new List<PropertySymbol>();
                }
                symbols.Add(symbol);
            }
            return symbol;
        }

        /// <summary>
        /// The symbols exposed by an element type and its base types, base types first.
        /// </summary>
        public static IEnumerable<PropertySymbol> SymbolsOf(Type elementType)
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(elementType.TypeHandle);
            var chain = new List<Type>();
            for (var type = elementType; type != null; type = type.BaseType)
            {
                chain.Insert(0, type);
            }
            lock (ExposedSymbols)
            {
                return chain.SelectMany(type => ExposedSymbols.TryGetValue(type, out var symbols) ? symbols : Enumerable.Empty<PropertySymbol>()).ToList();
            }
        }

        public IEnumerable<PropertySymbol> Symbols => SymbolsOf(GetType());

        protected virtual void Initialize(IElementCreateInfo info)
        {
            Host = info?.Host;
            info?.ParseInfo?.ParseProperties(this);
        }

        /// <summary>
        /// Sets one property of a parsed element from its attribute; the parse that <see cref="Initialize"/> runs calls it for each one.
        /// </summary>
        internal void ParseProperty(PropertySymbol symbol, AttributePropertyParser parser)
        {
            if (parser.ReferencedElementIdentifier != null)
            {
                RegisterPropertyExpressionFixupForSymbol(parser, symbol);
                return;
            }
            var serializer = (symbol as SerializablePropertySymbol)?.Serializer;
            if (serializer != null)
            {
                if (serializer.TryParse((SerializablePropertySymbol)symbol, parser, out var parsed))
                {
                    SetPropertyExpression(symbol, parsed as PropertyExpression ?? new ValueExpression(parsed));
                }
                return;
            }
            var type = GetPropertyType(symbol);
            if (parser.PropertyValue.Length > 0 || type == typeof(string))
            {
                SetPropertyExpression(symbol, new ValueExpression(ValueText.Parse(parser.PropertyValue, type)));
            }
        }

        /// <summary>
        /// Registers the fix-ups a parsed property needs; for a reference to another element, the fix-up that resolves it.
        /// </summary>
        protected virtual void RegisterPropertyExpressionFixupForSymbol(IElementPropertyParser parser, PropertySymbol symbol)
        {
            var identifier = (parser as AttributePropertyParser)?.ReferencedElementIdentifier;
            if (identifier != null)
            {
                parser.FixupRegistrar.RegisterPostParseFixup(
                    this,
                    (element, services) => element.SetPropertyExpression(symbol, new ValueExpression(services.FindElement(identifier))),
                    PropertyExpressionSerializer.ResolveModelExpressionFixupName);
            }
        }

        protected void OnComponentInserted(Element component)
        {
            component.Owner = this;
        }

        protected virtual IDocumentation CreateDocumentation()
        {
            return new Documentation { Name = GetType().Name };
        }

        public PropertyExpression GetPropertyExpression(PropertySymbol identifier)
        {
            return _expressions.TryGetValue(identifier, out var expression) ? expression : null;
        }

        /// <summary>
        /// Raised when a property's expression is set, with the property's symbol.
        /// </summary>
        public event Action<PropertySymbol> PropertyExpressionChanged;

        public virtual void SetPropertyExpression(PropertySymbol identifier, PropertyExpression expression)
        {
            _expressions[identifier] = expression;
            PropertyExpressionChanged?.Invoke(identifier);
        }

        public virtual Type GetPropertyType(PropertySymbol identifier)
        {
            return DefaultValue(identifier)?.GetType() ?? typeof(object);
        }

        public virtual object DefaultValue(PropertySymbol identifier)
        {
            return identifier.DefaultValueFor(GetType());
        }

        public T ImmediateValueOrDefault<T>(PropertySymbol identifier)
        {
            var expression = GetPropertyExpression(identifier);
            return (T)(expression != null ? expression.CurrentValue : DefaultValue(identifier));
        }

        public void SetOrReplaceImmediateValue(PropertySymbol identifier, object value)
        {
            SetPropertyExpression(identifier, new ValueExpression(value));
        }

        public T ModelValueOrDefault<T>(PropertySymbol identifier) where T : class
        {
            return (GetPropertyExpression(identifier)?.CurrentValue ?? DefaultValue(identifier)) as T;
        }

        public void SetModelValue(PropertySymbol identifier, Element model)
        {
            SetPropertyExpression(identifier, new ValueExpression(model));
        }

        /// <summary>
        /// The persisted properties that are set, with their expressions, in the order they were exposed.
        /// </summary>
        public virtual IEnumerable<KeyValuePair<PropertySymbol, object>> PropertiesForGenerate(ElementGenerationOptions options)
        {
            return Symbols.Where(symbol => symbol.IsPersisted && _expressions.ContainsKey(symbol))
                .Select(symbol => new KeyValuePair<PropertySymbol, object>(symbol, _expressions[symbol]))
                .ToList();
        }

        public virtual QueryResult<T> QueryService<T>() where T : class
        {
            return new QueryResult<T>(this as T);
        }
    }

    public enum GenerationReason
    {
        Save,
        ClipboardCopy
    }

    public class ElementGenerationOptions
    {
        public ElementGenerationOptions(GenerationReason generationReason)
        {
            GenerationReason = generationReason;
        }

        public GenerationReason GenerationReason { get; }
    }

    /// <summary>
    /// An element with content that can be shown and source events.
    /// </summary>
    public abstract class Content : Element
    {
    }

    /// <summary>
    /// An element with a place and size on a panel.
    /// </summary>
    public abstract class UIModel : Content
    {
        public static readonly PropertySymbol LeftSymbol = ExposePropertySymbol<UIModel>("Left", 0f);
        public static readonly PropertySymbol TopSymbol = ExposePropertySymbol<UIModel>("Top", 0f);
        public static readonly PropertySymbol WidthSymbol = ExposePropertySymbol<UIModel>("Width", 0f);
        public static readonly PropertySymbol HeightSymbol = ExposePropertySymbol<UIModel>("Height", 0f);
        public static readonly PropertySymbol VisibleSymbol = ExposePropertySymbol<UIModel>("Visible", true);

        public float Left
        {
            get => ImmediateValueOrDefault<float>(LeftSymbol);
            set => SetOrReplaceImmediateValue(LeftSymbol, value);
        }

        public float Top
        {
            get => ImmediateValueOrDefault<float>(TopSymbol);
            set => SetOrReplaceImmediateValue(TopSymbol, value);
        }

        public float Width
        {
            get => ImmediateValueOrDefault<float>(WidthSymbol);
            set => SetOrReplaceImmediateValue(WidthSymbol, value);
        }

        public float Height
        {
            get => ImmediateValueOrDefault<float>(HeightSymbol);
            set => SetOrReplaceImmediateValue(HeightSymbol, value);
        }

        public bool Visible
        {
            get => ImmediateValueOrDefault<bool>(VisibleSymbol);
            set => SetOrReplaceImmediateValue(VisibleSymbol, value);
        }

        public SMRect Bounds
        {
            get => new SMRect(Left, Top, Width, Height);
            set
            {
                Left = value.Left;
                Top = value.Top;
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// The font of the control's text; null where the control has none.
        /// </summary>
        public virtual SMFont Font { get; set; }

        public virtual XamlGenerationHelper XamlGenerationHelper => new XamlGenerationHelper();

        /// <summary>
        /// Whether a property of another control is taken over when this control replaces it.
        /// </summary>
        public virtual bool ShouldTransferProperty(PropertySymbol symbol, PropertyExpression valueToTransfer, UIModel fromControl)
        {
            return symbol.IsPersisted;
        }
    }

    /// <summary>
    /// A control drawn on a panel.
    /// </summary>
    public abstract class VisualModel : UIModel
    {
        public static readonly SerializablePropertySymbol IncludeInCaptureSymbol = ExposePropertySymbol<VisualModel>("IncludeInCapture", true);

        public bool IncludeInCapture
        {
            get => ImmediateValueOrDefault<bool>(IncludeInCaptureSymbol);
            set => SetOrReplaceImmediateValue(IncludeInCaptureSymbol, value);
        }
    }

    public enum BeginTransactionState
    {
        NotInTransaction,
        InTransaction,
        RequiresExplicitTransaction
    }

    public enum TransactionPurpose
    {
        User,
        NonUser
    }

    public interface ITransaction : IDisposable
    {
        string Name { get; }

        void Commit();
    }

    /// <summary>
    /// Runs changes as named transactions and keeps the names of those committed, latest last.
    /// </summary>
    public class TransactionManager
    {
        private readonly List<string> _committed = new List<string>();
        private int _depth;

        public IReadOnlyList<string> CommittedTransactions => _committed;

        public BeginTransactionState ShouldBeginTransaction()
        {
            return _depth == 0 ? BeginTransactionState.NotInTransaction : BeginTransactionState.InTransaction;
        }

        public ITransaction BeginTransaction(string name, TransactionPurpose purpose)
        {
            _depth++;
            return new Transaction(this, name);
        }

        public void TransactTopLevel(string name, TransactionPurpose purpose, Action change)
        {
            using (var transaction = BeginTransaction(name, purpose))
            {
                change();
                transaction.Commit();
            }
        }

        /// <summary>
        /// Runs the change in a transaction of its own, or in the one already open.
        /// </summary>
        public void TransactWhenPossible(string name, TransactionPurpose purpose, Action change)
        {
            if (_depth > 0)
            {
                change();
                return;
            }
            TransactTopLevel(name, purpose, change);
        }

        private sealed class Transaction : ITransaction
        {
            private readonly TransactionManager _manager;
            private bool _done;

            public Transaction(TransactionManager manager, string name)
            {
                _manager = manager;
                Name = name;
            }

            public string Name { get; }

            public void Commit()
            {
                _manager._committed.Add(Name);
            }

            public void Dispose()
            {
                if (!_done)
                {
                    _done = true;
                    _manager._depth--;
                }
            }
        }
    }

    public static class TransactionHelpers
    {
        /// <summary>
        /// Runs the change on each element in a transaction of that name.
        /// </summary>
        public static void TransactOnElements<T>(this IEnumerable<T> elements, string transactionName, Action<T> change) where T : Element
        {
            foreach (var element in elements)
            {
                element.TransactionManager.TransactTopLevel(transactionName, TransactionPurpose.User, () => change(element));
            }
        }
    }
}
