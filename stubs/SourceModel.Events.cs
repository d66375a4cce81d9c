// Stand-in for LabVIEW NXG's diagram events (NationalInstruments.SourceModel, NationalInstruments.Serialization); not the real SDK.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SourceModel
{
    public enum EventSourceType
    {
        CurrentVI
    }

    /// <summary>
    /// An event a control provides to event structures on the diagram.
    /// </summary>
    public interface IDiagramEvent
    {
        string EventId { get; }

        uint EventIndexId { get; }

        string Name { get; }

        Content EventSource { get; }

        NIType EventType { get; }

        NIType MarshalType { get; }
    }

    /// <summary>
    /// A model whose controls provide diagram events.
    /// </summary>
    public interface IProvideDiagramEvents
    {
        string EventSourceName { get; }

        bool CanDescendantsProvideDiagramEvents { get; }
    }

    public class DiagramEvent : IDiagramEvent
    {
        public DiagramEvent(EventSourceType sourceType, Content eventSource, string eventId, uint eventIndexId, string name, NIType eventType, NIType marshalType)
        {
            SourceType = sourceType;
            EventSource = eventSource;
            EventId = eventId;
            EventIndexId = eventIndexId;
            Name = name;
            EventType = eventType;
            MarshalType = marshalType;
        }

        public EventSourceType SourceType { get; }

        public Content EventSource { get; }

        public string EventId { get; }

        public uint EventIndexId { get; }

        public string Name { get; }

        public NIType EventType { get; }

        public NIType MarshalType { get; }

        /// <summary>
        /// Whether the event data node shows the field of this name.
        /// </summary>
        public virtual bool ShouldExposeProperty(string fieldName)
        {
            return true;
        }

        /// <summary>
        /// The fields an event data node shows when it is created.
        /// </summary>
        public virtual IEnumerable<string> DefaultEventDataNodeProperties => Enumerable.Empty<string>();
    }
}

namespace NationalInstruments.Serialization
{
    /// <summary>
    /// A diagram event that writes itself into the run-time XAML of its control.
    /// </summary>
    public interface IXamlEventGeneratorProvider
    {
        void AddToXaml(TypelessXamlElement xaml, XamlGenerationContext context);
    }

    public static class XamlEventGenerator
    {
        /// <summary>
        /// Attaches the behaviour that raises the event at run time to the control's XAML.
        /// </summary>
        public static void AddToXaml(IDiagramEvent diagramEvent, TypelessXamlElement xaml, XamlGenerationContext context, string behaviorName, string behaviorNamespace)
        {
            xaml.AttributePropertyValues[new NameWithNamespace(behaviorName + ".EventId", behaviorNamespace)] = diagramEvent.EventId;
            xaml.AttributePropertyValues[new NameWithNamespace(behaviorName + ".EventIndexId", behaviorNamespace)] = diagramEvent.EventIndexId;
        }
    }
}
