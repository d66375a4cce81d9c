/*
 * Defines the design-time diagram event raised when a display control's ROI value changes,
 * together with the NI types that describe its data. Two cluster types are built lazily. The event
 * type starts with a UInt32 "Ref Id" naming the control that fired. The marshal type holds the
 * same remaining five fields in the same order, without Ref Id. The constructor hands both types
 * to the DiagramEvent base. AddToXaml connects the event to a runtime behavior by name, and the
 * overrides hide Ref Id and make New Value the default data property.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.Serialization;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The diagram event when the ROI value of a display control changed
    /// </summary>
    public class ROIValueChangedDiagramEvent : DiagramEvent, IXamlEventGeneratorProvider
    {
        /// <summary>
        /// XAML namespace mapping that points at the runtime plugin assembly, where the behavior
        /// named in AddToXaml is resolved.
        /// </summary>
        private const string DisplayControlRuntimeNamespace = "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Runtime.Plugin";

        /// <summary>
        /// Taken from DisplayControlModel so that the old and new ROI fields carry the same type as
        /// the control's ROI data.
        /// </summary>
        private static NIType ROIDescriptorType => DisplayControlModel.roiDataType;

        /// <summary>
        /// These two identifiers are passed to the base constructor together with the event name.
        /// </summary>
        public static readonly string ROIValueChangedEventId = "{45CB190F-4B5A-41D6-8FC3-ED51A92201F5}";
        public static readonly uint ROIValueChangedEventIndexId = 2;

        private static readonly string ROIValueChangedEventName = "ROI Value Changed";
        public static readonly string NewROIValueFieldName = "New Value";
        public static readonly string OldROIValueFieldName = "Old Value";
        private static readonly NIType ROIValueFieldType = ROIDescriptorType;

        public static readonly string ToolFieldName = "Tool";
        private static readonly NIType ToolFieldType = NITypes.Int32;

        public static readonly string CoordsFieldName = "Coordinates";
        private static readonly NIType CoordsFieldType = NITypes.Int32Array1D;

        public static readonly string OtherFieldName = "Other Parameters";
        private static readonly NIType OtherFieldType = NITypes.SingleArray1D;

        /// <summary>
        /// Sets up a ROI value changed diagram event
        /// </summary>
        /// <param name="eventSource"></param>
        public ROIValueChangedDiagramEvent(Content eventSource)
            : base(EventSourceType.CurrentVI, eventSource, ROIValueChangedEventId, ROIValueChangedEventIndexId, ROIValueChangedEventName,
                  ROIValueChangedEventType,
                  ROIValueChangedEventMarshalType)
        {
        }

        /// <summary>
        /// Gets the NIType of the event 
        /// </summary>
        public static NIType ROIValueChangedEventType => _ROIValueChangedEventType.Value;

        /// <summary>
        /// The field order here must line up with the marshal type below after Ref Id: New Value,
        /// Old Value, Tool, Coordinates, Other Parameters. The Lazy factory runs on first access,
        /// after all static field initializers have set the names and types it reads.
        /// </summary>
        private static Lazy<NIType> _ROIValueChangedEventType = new Lazy<NIType>(() =>
        {
            var eventData = NITypes.Factory.DefineCluster();
            //Ref Id means which display control event triggered
            eventData.DefineField(NITypes.UInt32,"Ref Id");
            eventData.DefineField(ROIValueFieldType, NewROIValueFieldName);
            eventData.DefineField(ROIValueFieldType, OldROIValueFieldName);
            eventData.DefineField(ToolFieldType, ToolFieldName);
            eventData.DefineField(CoordsFieldType, CoordsFieldName);
            eventData.DefineField(OtherFieldType, OtherFieldName);
            // MakeEvent wraps the cluster as an event type under the event name; the marshal type
            // below stays a plain cluster.
            return eventData.CreateType().MakeEvent(ROIValueChangedEventName);
        });

        /// <summary>
        /// Gets the property NIType of the diagram event that is used internally
        /// </summary>
        public static NIType ROIValueChangedEventMarshalType => _ROIValueChangedEventMarshalType.Value;

        private static Lazy<NIType> _ROIValueChangedEventMarshalType = new Lazy<NIType>(() =>
        {
            // Same fields as the event type without Ref Id, so the internal data carries only the
            // ROI values and tool details.
            var eventData = NITypes.Factory.DefineCluster();
            eventData.DefineField(ROIValueFieldType,NewROIValueFieldName);
            eventData.DefineField(ROIValueFieldType, OldROIValueFieldName);
            eventData.DefineField(ToolFieldType, ToolFieldName);
            eventData.DefineField(CoordsFieldType, CoordsFieldName);
            eventData.DefineField(OtherFieldType, OtherFieldName);
            return eventData.CreateType();
        });

        public void AddToXaml(TypelessXamlElement xaml, XamlGenerationContext context)
        {
            // Links this event to the runtime behavior class named here, which is looked up in the
            // runtime namespace above.
            XamlEventGenerator.AddToXaml(
                this,
                xaml,
                context,
                "ROIValueChangedEventBehavior",
                DisplayControlRuntimeNamespace);
        }
        
        /// <summary>
        /// We dont want to expose unique identifier id
        /// </summary>
        public override bool ShouldExposeProperty(string fieldName)
        {
            // The string must match the field name defined in the event type, or Ref Id would be
            // exposed again.
            if (fieldName == "Ref Id")
            {
                return false;
            }
            return base.ShouldExposeProperty(fieldName);
        }

        /// <summary>
        /// Different with normal display events
        /// </summary>
        public override IEnumerable<string> DefaultEventDataNodeProperties => new string[] { NewROIValueFieldName };
    }
}
