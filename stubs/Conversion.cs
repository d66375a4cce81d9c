// Stand-in for LabVIEW NXG's conversion of LabVIEW classic VIs (NationalInstruments.Conversion.Classic and its
// Converters, Heap, Reporting and Types namespaces); not the real SDK.
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;

namespace NationalInstruments.Conversion.Classic
{
    /// <summary>
    /// Turns an object of a classic front panel into a control of the new panel.
    /// </summary>
    public interface IBasicObjectConversionTransformer
    {
        /// <summary>
        /// The control made for the object, or null when this transformer does not convert it.
        /// </summary>
        Task<VisualModel> Transform(BasicObjectConversionContext context, BasicObject obj, IControlContext controlContext);
    }

    /// <summary>
    /// A transformer for plug-in objects (<see cref="PluginDDO"/>): it checks the object, creates the model, then configures it.
    /// </summary>
    public abstract class PluginDDOTransformer : IBasicObjectConversionTransformer
    {
        /// <inheritdoc />
        public async Task<VisualModel> Transform(BasicObjectConversionContext context, BasicObject obj, IControlContext controlContext)
        {
            var pluginDDO = obj as PluginDDO;
            if (pluginDDO == null || !ShouldTransformOfT(pluginDDO))
            {
                return null;
            }
            var model = await CreateModel(pluginDDO, controlContext);
            await ConfigureDDO(context, pluginDDO, model);
            return model;
        }

        protected abstract bool ShouldTransformOfT(PluginDDO obj);

        protected abstract Task<VisualModel> CreateModel(PluginDDO obj, IControlContext controlContext);

        protected abstract Task ConfigureDDO(BasicObjectConversionContext context, PluginDDO obj, VisualModel model);
    }

    /// <summary>
    /// What the conversion knows about the control being converted.
    /// </summary>
    public interface IControlContext
    {
        /// <summary>
        /// The converted data type of the control.
        /// </summary>
        NIType ControlDataType { get; }
    }

    /// <summary>
    /// Keeps the classic bounds of each converted panel item, by identifier, for the automatic layout after conversion.
    /// </summary>
    public class AutoLayoutContext
    {
        private readonly Dictionary<string, SMRect> _originalBounds = new Dictionary<string, SMRect>();

        public void AddOrUpdateOriginalBoundsMappingPanelItem(string identifier, SMRect originalBounds)
        {
            _originalBounds[identifier] = originalBounds;
        }
    }

    /// <summary>
    /// The state of one VI's conversion: the classic VI, the new VI, the layout and the messages for the user.
    /// </summary>
    public class BasicObjectConversionContext
    {
        public BasicObjectConversionContext(ClassicVirtualInstrument oldVirtualInstrument, VirtualInstrument virtualInstrument)
        {
            OldVirtualInstrument = oldVirtualInstrument;
            VirtualInstrument = virtualInstrument;
        }

        public ClassicVirtualInstrument OldVirtualInstrument { get; }

        public VirtualInstrument VirtualInstrument { get; }

        public AutoLayoutContext AutoLayoutContext { get; } = new AutoLayoutContext();

        public IMessageLog ErrorLog { get; } = new MessageLog();
    }
}

namespace NationalInstruments.Conversion.Classic.Converters
{
    /// <summary>
    /// Converts the classic refnums of some classes and types to types and values of the new VI.
    /// </summary>
    public interface IRefnumConverter
    {
        bool SupportsRefnumType(string className, string typeName);

        object ConvertRefnumValue(ValueConversionContext context, object value);

        Task<TypeConversionResult> ConvertRefnumTypeAsync(RefnumType refnumType, ITypeConverter typeConverter, IMessageLog errorLog);
    }

    /// <summary>
    /// The state of the conversion of one classic value.
    /// </summary>
    public class ValueConversionContext
    {
    }
}

namespace NationalInstruments.Conversion.Classic.Heap
{
    /// <summary>
    /// The parts of a classic plug-in object and its controls, as the classic heap numbers them.
    /// </summary>
    public enum PartID
    {
        CGCosmetic,
        VScrollInPanel,
        HScrollInPanel,
        Cosmetic8020 = 8020,
        Cosmetic8021 = 8021
    }

    /// <summary>
    /// An object of a classic VI's front-panel heap.
    /// </summary>
    public class BasicObject
    {
        /// <summary>
        /// The object that holds this one: the front panel, a cluster's pane, an array, ...
        /// </summary>
        public BasicObject Owner { get; set; }

        public PartID PartID { get; set; }

        public bool Hidden { get; set; }

        /// <summary>
        /// The bounds, relative to the owner for a part.
        /// </summary>
        public Rectangle Bounds { get; set; }
    }

    /// <summary>
    /// An object made of parts.
    /// </summary>
    public class Grouper : BasicObject
    {
        public List<BasicObject> Parts { get; } = new List<BasicObject>();
    }

    /// <summary>
    /// A control implemented by a classic plug-in, with its settings in a string resource of the VI.
    /// </summary>
    public class PluginDDO : Grouper
    {
        public string ClassName { get; set; }

        /// <summary>
        /// The key of the control's settings in <see cref="ClassicVirtualInstrument.StringResources"/>.
        /// </summary>
        public int StringResourceIndex { get; set; }
    }

    /// <summary>
    /// A cluster part, with the displays it holds.
    /// </summary>
    public class StdCluster : BasicObject
    {
        public List<BasicObject> DataDisplays { get; } = new List<BasicObject>();
    }

    /// <summary>
    /// A decoration part.
    /// </summary>
    public class Cosmetic : BasicObject
    {
    }

    /// <summary>
    /// The front panel: the owner of the panel's top-level controls.
    /// </summary>
    public class FrontPanelController : BasicObject
    {
    }

    /// <summary>
    /// A pane: the owner of a cluster's controls.
    /// </summary>
    public class Pane : BasicObject
    {
    }

    /// <summary>
    /// The classic VI being converted.
    /// </summary>
    public class ClassicVirtualInstrument
    {
        /// <summary>
        /// The VI's string resources by index.
        /// </summary>
        public Dictionary<int, byte[]> StringResources { get; } = new Dictionary<int, byte[]>();
    }
}

namespace NationalInstruments.Conversion.Classic.Reporting
{
    public enum MessageLevel
    {
        Message
    }

    /// <summary>
    /// A tag that groups conversion messages.
    /// </summary>
    public class MessageTag
    {
    }

    /// <summary>
    /// A message to the user about the conversion.
    /// </summary>
    public class ConversionMessage
    {
        public ConversionMessage(string messageId, string messageText, MessageLevel level, params MessageTag[] messageTags)
        {
            MessageId = messageId;
            MessageText = messageText;
            Level = level;
            MessageTags = messageTags;
        }

        public string MessageId { get; }

        public string MessageText { get; }

        public MessageLevel Level { get; }

        public IReadOnlyList<MessageTag> MessageTags { get; }
    }

    /// <summary>
    /// The messages of a conversion, in the order they were logged.
    /// </summary>
    public interface IMessageLog
    {
        IReadOnlyList<ConversionMessage> Messages { get; }

        void LogMessage(ConversionMessage message);
    }

    public class MessageLog : IMessageLog
    {
        private readonly List<ConversionMessage> _messages = new List<ConversionMessage>();

        public IReadOnlyList<ConversionMessage> Messages => _messages;

        public void LogMessage(ConversionMessage message)
        {
            _messages.Add(message);
        }
    }
}

namespace NationalInstruments.Conversion.Classic.Types
{
    /// <summary>
    /// Converts classic data types.
    /// </summary>
    public interface ITypeConverter
    {
    }

    /// <summary>
    /// The result of converting a classic data type.
    /// </summary>
    public class TypeConversionResult
    {
        public TypeConversionResult(NIType type)
        {
            Type = type;
        }

        public NIType Type { get; }
    }
}
