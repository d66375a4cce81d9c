/*
 * Defines how the display control behaves inside the editor and at code generation. Each instance
 * gets a new GUID at construction. That GUID is never saved, copied to the clipboard or
 * transferred, so every loaded or pasted control ends up with its own. Dataflow generation passes
 * the GUID to a native image-copy call and writes the result into a data item named VISION
 * followed by the GUID. XAML generation binds the runtime control's UpdateImage to the value of
 * that same data item, so both strings must stay in step. RefnumType is the single data type
 * offered through the type provider, moderator and data-type-owner members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Compiler;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel.Validation;
using NationalInstruments.Restricted;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.VisionCommon.Display.Models;
using NationalInstruments.DataManagement.SourceModel;
using NationalInstruments;
using NationalInstruments.DataValues;
using NationalInstruments.ExecutionFramework;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// SourceModel which describes an ImageDisplay
    /// </summary>
    /// <version>D9.0</version>
    public partial class DisplayControlModel : PanelControlModel, ILeaderControl, ICustomDataAccessorDfirProvider, IProvideDiagramEvents, IAdaptToType,
        IDataTypeReferenceOwner, ICaptureSettings, IProvidePropertyBindingBehavior
    {
        /// <summary>
        /// Holds the follower controls. XAML generation uses the first ImageInformationControlModel
        /// and the first ToolbarControlModel in this list. The list is handed out as-is through
        /// FollowerControls, so callers change it in place.
        /// </summary>
        private readonly List<IFollowerControl> _followerControls = new List<IFollowerControl>();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DisplayControlModel class.
        /// </summary>
        /// <version>D9.0</version>
        public DisplayControlModel()
        {
            // Format "N" gives 32 hex digits with no hyphens or braces, and ToUpper makes the
            // letters uppercase. The result is therefore always 32 characters, and it appears both
            // in the data item name and in the XAML binding path.
            IDCGUID = Guid.NewGuid().ToString("N").ToUpper();
        }

        #endregion

        /// <inheritdoc/>
        /// <version>D9.0</version>
        public override XamlGenerationHelper XamlGenerationHelper { get { return new DisplayControlXamlGenerationHelper(); } }

        /// <version>D9.0</version>
        public override XName XmlElementName { get { return XName.Get("DisplayControl", "http://www.ni.com/VisionCommon"); } }

        #region Custom Parse and Save Methods

        /// <summary>
        /// Method called by the platform to parse this model from XML.
        /// </summary>
        /// <param name="info">Class containing attributes parsed from the XML</param>
        /// <returns>Newly created DisplayControlModel</returns>
        /// <version>D9.0</version>
        [XmlParserFactoryMethod("DisplayControl", "http://www.ni.com/VisionCommon")]
        public static DisplayControlModel Create(IElementCreateInfo info)
        {
            // Construction assigns a fresh GUID before Initialize parses the XML. Because the GUID
            // is filtered out on save, parsing finds none and the fresh one remains.
            var model = new DisplayControlModel();
            // Initialize applies the attributes parsed from the XML to the new model.
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Returns all the properties as a KeyValuePair where the Key is the property symbol
        ///  and the Value is the property value. If the value was calculated, the current value 
        /// will be returned.
        /// </summary>
        /// <param name="options">Options determining what information is required to generate
        /// the property data.</param>
        /// <returns>A sequence containing all the properties as the key and the calculated value.</returns>
        /// <version>D9.0</version>
        public override IEnumerable<KeyValuePair<PropertySymbol, object>> PropertiesForGenerate(
            ElementGenerationOptions options)
        {
            //The Display Control Base GUID cannot be persisted across save/load
            //This is because the dfir representing the data accessors will be 
            //copied and the constant needs to have the new GUID.
            if (options.GenerationReason == GenerationReason.Save ||
                options.GenerationReason == GenerationReason.ClipboardCopy)
            {
                // For Save and ClipboardCopy, returns the base sequence with the GUID entry
                // removed. Every other generation reason keeps it.
                return base.PropertiesForGenerate(options).Where(kvp => kvp.Key != DisplayControlGUIDSymbol);
            }
            // Any other generation reason returns the base sequence unchanged, GUID included.
            return base.PropertiesForGenerate(options);
        }
        #endregion

        /// <summary>
        /// Returns a bool that determines whether to transfer a property
        /// </summary>
        /// <param name="symbol">PropertySymbol that identifies the property to query</param>
        /// <param name="valueToTransfer">The value to transfer (isn't actually transferred here)</param>
        /// <param name="fromControl">The control from which the property is being transferred.</param>
        public override bool ShouldTransferProperty(PropertySymbol symbol, PropertyExpression valueToTransfer, UIModel fromControl)
        {
            //The Display Control Base GUID cannot be persisted across save/load
            if (ReferenceEquals(symbol, DisplayControlGUIDSymbol))
            {
                // The comparison is by reference to the static symbol instance, so only that exact
                // symbol is refused. All other properties follow the base rule.
                return false;
            }
            return base.ShouldTransferProperty(symbol, valueToTransfer, fromControl);
        }

        /// <summary>
        /// Used to suppress this property that was written by the 1.0 source model.
        /// </summary>
        public override SMFont Font
        {
            // Always returns null. The setter discards any value, so font data written by the
            // older model is dropped on load.
            get { return null; }
            set { }
        }

        #region Custom Dfir Generation

        /// <inheritdoc/>
        /// <version>D9.0</version>
        public ICustomDataAccessorDfirGenerator GetCustomDataAccessorDfirGenerator()
        {
            // Each call creates a new generator holding the GUID as it is at this moment.
            return new CustomDfirGeneratorClass(this);
        }

        /// <version>D9.0</version>
        public class CustomDfirGeneratorClass : ICustomDataAccessorDfirGenerator
        {
            /// <summary>
            /// A snapshot taken in the public constructor. A later change to IDCGUID does not
            /// affect a generator that already exists.
            /// </summary>
            private string _guidCache;

            /// <summary>
            /// Being private, this constructor cannot be used by code outside the nested class.
            /// </summary>
            private CustomDfirGeneratorClass()
            {
            }

            /// <version>D9.0</version>
            public CustomDfirGeneratorClass(DisplayControlModel dcModel)
            {
                _guidCache = dcModel.IDCGUID;
            }

            /// <version>D9.0</version>
            public bool IsBeingOnConnectorPaneAllowed(DataAccessorInformation dataAccessorInformation)
            {
                // Returns true for every accessor, so connector-pane placement is never refused.
                return true;
            }

            /// <version>D9.0</version>
            public bool IsDataAccessorDirectionAllowed(DataAccessorInformation dataAccessorInformation)
            {
                // Returns true for every accessor, so both input and output directions are
                // accepted.
                return true;
            }

            CustomDataAccessorDfirGenerationLocation ICustomDataAccessorDfirGenerator.GetDfirGenerationLocation(DataAccessorInformation dataAccessorInformation)
            {
                // Only a wired input is generated at the border node. Outputs, and inputs that are
                // not wired, are generated at the property node. For example, an input with
                // IsWired false goes to PropertyNodeOnly.
                if (dataAccessorInformation.DataAccessorDirection == Direction.Input && dataAccessorInformation.IsWired)
                    return CustomDataAccessorDfirGenerationLocation.BorderNodeOnly;
                else
                    return CustomDataAccessorDfirGenerationLocation.PropertyNodeOnly;
            }

            /// <version>D9.0</version>
            public Terminal GenerateCustomDfir(Diagram dfirDiagram, DataAccessorInformation dataAccessorInformation)
            {
                // A string constant holding the cached GUID; it is later wired into the native
                // call's GUID parameter.
                Constant stringNode = Constant.Create(dfirDiagram, _guidCache,NITypes.String);
                // Describes a native method, IDC_CopyImageByRefnum2, that is restricted to the UI
                // thread and returns UInt32.
                var guidToImageType = new NativeMethodTypeBuilder("IDC_CopyImageByRefnum2", "nivissvc.dll")
                {
                    ThreadingRestriction = NativeMethodThreadingRestriction.UITheadOnly,
                    ReturnType = NITypes.UInt32
                };
                // The first parameter, srcImage, is a pointer-sized unsigned integer. Its terminal
                // is what this method returns.
                guidToImageType.AddParameter(NITypes.UIntPtr,
                    "srcImage",
                    NIParameterPassingRule.Out,
                    NIParameterPassingRule.In);

                // The second parameter is a C string named after DisplayControlGUIDPropertyName.
                // GetTerminal below looks it up by that same name, so the two must stay equal.
                guidToImageType.AddParameter(NativeMethodParameterType.CString,
                    DisplayControlModel.DisplayControlGUIDPropertyName,
                    NIParameterPassingRule.Out,
                    NIParameterPassingRule.In);

                NIType guidToImageNIType = guidToImageType.CreateType();

                // Creates the call node with error terminals from the built type, using an empty
                // definition name.
                MethodCall guidToImage = MethodCall.CreateWithErrorTerminals(
                    dfirDiagram, 
                    guidToImageNIType,
                    CompilableDefinitionName.Empty);
                // Builds the node's terminals from its type; the GetTerminal lookups below need
                // them.
                guidToImage.UpdateTerminals();

                Terminal borderNodeTerminal = guidToImage.GetTerminal("srcImage");
                Terminal propertyNodeTerminal = guidToImage.GetTerminal(DisplayControlModel.DisplayControlGUIDPropertyName);
                // The value written to the data item is taken by position, as output index 1.
                // Which output sits there depends on how the node orders its output terminals.
                Terminal constructedImageOutputTerminal = guidToImage.OutputTerminals[1];

                // Feeds the GUID constant into the native call's GUID input.
                WiringHelpers.WireTogether(
                    propertyNodeTerminal,
                    stringNode.OutputTerminal,
                    SourceModelIdSource.ModelBacked);

                // Names the data item VISION followed by the GUID. The XAML binding path
                // [VISION<guid>].Value targets this same item. For example, a 32-character GUID
                // gives a 38-character name.
                DataItem constructedImageDataItem = dfirDiagram.DfirRoot.CreateDataItem("VISION" + _guidCache, NITypes.UInt32);
                // An Input-direction accessor on the data item acts as its write side.
                Terminal constructedImageWriteTerminal = DataAccessor.Create(dfirDiagram, constructedImageDataItem, Direction.Input).Terminal;

                // Wires the call's output at index 1 into the data item.
                WiringHelpers.WireTogether(
                    constructedImageWriteTerminal,
                    constructedImageOutputTerminal,
                    SourceModelIdSource.ModelBacked);

                // Returns the srcImage terminal. Together with GetDfirGenerationLocation, this is
                // where the wired input attaches at the border node.
                return borderNodeTerminal;
            }

        }
        #endregion

        /// <version>D9.0</version>
        public override Type GetPropertyType(PropertySymbol identifier)
        {
            // Matches by symbol name. ImageName reports TagRefnum even though its symbol was
            // registered with a string default, and RefnumType reports NIType. Every other name is
            // left to the base class.
            switch (identifier.Name)
            {
                case ImageNamePropertyName:
                    return typeof(TagRefnum);
                case RefnumTypeName:
                    return typeof(NIType);
                default:
                    return base.GetPropertyType(identifier);
            }
        }

        /// <version>D9.0</version>
        public override object DefaultValue(PropertySymbol identifier)
        {
            // Kept in step with GetPropertyType: default(TagRefnum) for ImageName, NITypes.Void
            // for RefnumType, and the base default for everything else.
            switch (identifier.Name)
            {
                case ImageNamePropertyName:
                    return default(TagRefnum);
                case RefnumTypeName:
                    return NITypes.Void;
                default:
                    return base.DefaultValue(identifier);
            }
        }
        #region IProvideDiagramEvents members

        /// <version>D9.0</version>
        public List<IFollowerControl> FollowerControls
        {
            // Returns the backing list itself, not a copy.
            get { return _followerControls; }
        }

        string IProvideDiagramEvents.EventSourceName
        {
            // Takes the event source name from the bindable wrapper's Name.
            get { return this.ToBindable().Name; }
        }

        // This becomes vestigial when we remove pylon-based events
        bool IProvideDiagramEvents.CanDescendantsProvideDiagramEvents
        {
            // Always false, so descendants are never asked for diagram events.
            get { return false; }
        }

        // Display Control has only one interesting diagram event.
        /// <inheritdoc />
        /// <version>D9.0</version>
        protected override IList<IDiagramEvent> SetupDiagramEvents()
        {
            // Keeps whatever the base class sets up and appends one ROIValueChangedDiagramEvent
            // bound to this model.
            var events = base.SetupDiagramEvents();
            events.Add(new ROIValueChangedDiagramEvent(this));
            return events;
        }

        #endregion

        /// <version>D9.0</version>
        protected override IDocumentation CreateDocumentation()
        {
            // Wraps the base documentation and overrides only its Name, using the localized image
            // display name.
            return new Documentation(base.CreateDocumentation()) { Name = LocalizedStrings.ImageDisplayName };
        }

        #region IPanelControlDataProvider

        /// <inheritdoc />
        /// <version>D9.0</version>
        public NIType RepresentationType
        {
            // Reads and writes go straight to RefnumType, so setting a different type here also
            // raises TypeChanged.
            get { return RefnumType; }
            set { RefnumType = value; }
        }

        
        /// <inheritdoc />
        /// <version>D9.0</version>
        public event TypeChangeEventHandler TypeChanged;

        /// <version>D9.0</version>
        protected virtual void OnTypeChanged(NIType oldType, NIType newType)
        {
            // Copies the delegate into a local before the null check, so a handler removed between
            // the check and the call cannot cause a null invocation.
            TypeChangeEventHandler handler = TypeChanged;
            if (handler != null)
                handler(this, new TypeChangeEventArgs(oldType, newType));
        }

        #endregion

        /// <version>D9.0</version>
        public override QueryResult<T> QueryService<T>()
        {
            // Both recognized services are created fresh on every query, and the "as T" cast
            // relies on the type test just before it. Any other service type falls through to the
            // base class.
            if (typeof(T) == typeof(IControlModelTypeProvider))
            {
                return new QueryResult<T>(new DisplayControlModelTypeProvider() as T);
            }
            if (typeof(T) == typeof(IDescribePropertyTypeProvider))
            {
                // Describes the bound property type through a BoundPropertyTypeDescriber keyed by
                // RefnumTypeName.
                return new QueryResult<T>(
                    new PropertyTypeDescriberProvider(
                        this,
                        dataType => new BoundPropertyTypeDescriber(RefnumTypeName, dataType)) as T);
            }
            return base.QueryService<T>();
        }

        #region IDataTypeReferenceOwner

        /// <inheritdoc />
        /// <version>D9.0</version>
        public void SetOwnedDataType(NIType dataType, PropertySymbol symbol)
        {
            // The symbol argument is ignored; every owned data type is stored as RefnumType.
            RefnumType = dataType;
        }

        /// <inheritdoc />
        /// <version>D9.0</version>
        public NIType GetOwnedDataType(PropertySymbol symbol)
        {
            // Returns RefnumType whatever symbol is passed.
            return RefnumType;
        }

        #endregion

        #region ICaptureSettings

        /// <inheritdoc />
        /// <version>D9.0</version>
        public bool CanBeCapturedAsSpecificItem
        {
            // Always false, so this control is never offered as a capture item of its own.
            get { return false; }
        }

        bool ICaptureSettings.IncludeInCapture
        {
            // Forwards to the inherited IncludeInCapture property, whose metadata this type
            // overrides in the static constructor.
            get { return IncludeInCapture; }
            set
            {
                IncludeInCapture = value;
            }
        }
        #endregion

        #region IProvidePropertyTypeModerator
        /// <version>D9.0</version>
        public PropertyTypeModerator CreateModerator()
        {
            // Each call creates a moderator that snapshots RefnumType at that moment.
            return new DisplayControlPropertyTypeModerator(this);
        }

        /// <version>D9.0</version>
        private class DisplayControlPropertyTypeModerator : PropertyTypeModerator
        {
            private readonly NIType _refnumType;
            #region Constructors

            /// <version>D9.0</version>
            public DisplayControlPropertyTypeModerator(DisplayControlModel controlModel)
                : base(controlModel)
            {
                // Copied once here, so a later change to the model's RefnumType is not seen by
                // this moderator.
                _refnumType = controlModel.RefnumType;
            }
            #endregion

            /// <inheritdoc />
            /// <version>D9.0</version>
            public override string DefaultProperty { get { return ImageNamePropertyName; } }

            /// <inheritdoc />
            /// <version>D9.0</version>
            protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior)
            {
                // Only the default property, ImageName, is compatible. A binding to any other
                // property name gets TypeMismatch, whatever the requested behavior.
                if (propertyName == DefaultProperty)
                {
                    // New binding is to the ImageName so it should be type compatible.
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
                }
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.TypeMismatch);
            }
            /// <version>D9.0</version>
            protected override PropertyBindingBehavior DefaultPropertyBindingBehavior
            {
                get
                {
                    // Builds the default binding behavior from the RefnumType copied at
                    // construction.
                    return new PropertyBindingBehavior(_refnumType);
                }
            }
        }
        #endregion

        #region XAML Generation

        /// <version>D9.0</version>
        private class DisplayControlXamlGenerationHelper : XamlGenerationHelper
        {
            public override Type ControlType
            {
                // Generated XAML instantiates DisplayControl.
                get { return typeof(DisplayControl); }
            }

            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                // ROIColor is renamed to ROINormalBrush, and the listed names keep their default
                // attribute names. Unlisted names, such as the two scrollbar visibilities and the
                // ROI and palette data, fall to the base mapping and are then written explicitly
                // in VisitProperty.
                switch (propertyName.Name)
                {
                    case DisplayControlModel.ROIColorName: //Converted to use with WPF
                        return new NameWithNamespace("ROINormalBrush", String.Empty);
                    case DisplayControlModel.ImageNamePropertyName:
                    case DisplayControlModel.ImageUpdateCounterPropertyName:
                    case DisplayControlModel.PaletteName:
                    case DisplayControlModel.ROIGridSizeXName:
                    case DisplayControlModel.ROIGridSizeYName:
                    case DisplayControlModel.MaxContourCountName:
                    case DisplayControlModel.DisplayMappingConversionMethodName:
                    case DisplayControlModel.DisplayMappingApplyWhenBitDepthZeroName:
                    case DisplayControlModel.DisplayMappingGivenRangeMapToZeroName:
                    case DisplayControlModel.DisplayMappingGivenRangeMapTo255Name:
                    case DisplayControlModel.DisplayMappingGivenPercentageMapToZeroName:
                    case DisplayControlModel.DisplayMappingGivenPercentageMapTo255Name:
                    case DisplayControlModel.DisplayMappingDownshiftMSBName:
                    case DisplayControlModel.DisplayMappingDownshiftLSBName:
                    case DisplayControlModel.BackgroundFillStyleName:
                    case DisplayControlModel.BackgroundHatchStyleName:
                    case DisplayControlModel.BackgroundSolidFillColorName:
                    case DisplayControlModel.BackgroundHatchForegroundColorName:
                    case DisplayControlModel.BackgroundHatchBackgroundColorName:
                    case DisplayControlModel.ZoomToFitModeActiveName:
                    case DisplayControlModel.ZoomLevelName:
                    case DisplayControlModel.HorizontalScrollBarOffsetName:
                    case DisplayControlModel.VerticalScrollBarOffsetName:
                        return DefaultAttributeName(propertyName);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            public override void VisitProperty(UIModel model,
                PropertySymbol propertyName,
                PropertyExpression propertyValue,
                TypelessXamlElement xaml,
                XamlGenerationContext context)
            {
                // Takes the evaluated current value of the property expression.
                var value = propertyValue.CurrentValue;
                switch (propertyName.Name)
                {
                    case DisplayControlModel.HorizontalScrollbarVisiblityName:
                        // The cast assumes a bool value. True becomes Visible and false becomes
                        // Hidden.
                        xaml.AttributePropertyValues.Add("HorizontalScrollBarVisibility", (bool)value ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden);
                        break;
                    case DisplayControlModel.VerticalScrollbarVisibilityName:
                        xaml.AttributePropertyValues.Add("VerticalScrollBarVisibility", (bool)value ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden);
                        break;
                    //Custom serialization of ROIDescriptor, userDefinedPalette8bit and userDefinedPalette16bit (the only Legacy Models that are not converted) to VM and XAML.
                    case DisplayControlModel.ROIDescriptorName:
                        // The ROI descriptor and both palettes are written as serialized strings
                        // on updater attributes. Return and break behave the same here, because
                        // nothing follows the switch.
                        xaml.AttributePropertyValues.Add("ROIDataUpdater", Legacy.SerializeROIDescriptor((Legacy.ROIDescriptor)value));
                        return;
                    case DisplayControlModel.UserDefinedPalette8BitName:
                        xaml.AttributePropertyValues.Add("UserDefinedPalette8bitUpdater", Serialize.SerializeUserDefinedPalette((RGB[])value));
                        return;
                    case DisplayControlModel.UserDefinedPalette16BitName:
                        xaml.AttributePropertyValues.Add("UserDefinedPalette16bitUpdater", Serialize.SerializeUserDefinedPalette((RGB[])value));
                        return;
                   default:
                        // Every other property is written by the base logic.
                        base.VisitProperty(model, propertyName, propertyValue, xaml, context);
                        break;
                }
            }


            public override void GenerateAdditionalData(UIModel model, TypelessXamlElement xaml, XamlGenerationContext context)
            {
                // Lets the base class add its data first; this method only appends more
                // attributes.
                base.GenerateAdditionalData(model, xaml, context);
                var controlModel = (DisplayControlModel)model;

                // Writes the GUID so the runtime control receives the same value used in the data
                // item name.
                xaml.AttributePropertyValues.Add(new NameWithNamespace("DisplayControlGUID", String.Empty), controlModel.IDCGUID);

                var updateImageExtension = new MarkupExtension()
                {
                    Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                };
                // Builds the path [VISION<guid>].Value, which must match the data item name
                // created during dataflow generation. The binding is OneWay, so updates flow only
                // from the data item to the control.
                String imageName = "[VISION" + controlModel.IDCGUID + "].Value";
                updateImageExtension.Properties.Add(new NameWithNamespace("Path", String.Empty), imageName);
                updateImageExtension.Properties.Add(new NameWithNamespace("Mode", String.Empty), "OneWay");
                xaml.AttributePropertyValues.Add(
                    XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(DisplayControl.UpdateImageProperty,
                        "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Controls"),
                    updateImageExtension);

                // Sets the attached context-menu property to true on every generated display.
                xaml.AttributePropertyValues.Add(
                    XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(DisplayControlContextMenu.AttachContextMenuProperty,
                        "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Runtime.Plugin"),
                    true);

                // If no image information follower is present, no reference binding is written.
                ImageInformationControlModel imageInformationModel = controlModel.FollowerControls.OfType<ImageInformationControlModel>().FirstOrDefault();
                if (imageInformationModel != null)
                {
                    var imageInformationBinding = new MarkupExtension()
                    {
                        Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    };
                    // Binds by element name, computed by the generation context for the follower
                    // model.
                    imageInformationBinding.Properties.Add(new NameWithNamespace("ElementName", string.Empty), context.ComputeElementName(imageInformationModel));

                    xaml.AttributePropertyValues.Add(
                        new NameWithNamespace(DisplayControl.ImageInformationReferenceProperty.Name,
                            "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Controls"),
                        imageInformationBinding);
                }

                // The same toolbar follower feeds two bindings: one to the toolbar element and one
                // to its SelectedTool.
                ToolbarControlModel toolbarControlModel = controlModel.FollowerControls.OfType<ToolbarControlModel>().FirstOrDefault();
                if (toolbarControlModel != null)
                {
                    var toolbarBinding = new MarkupExtension()
                    {
                        Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    };
                    toolbarBinding.Properties.Add(new NameWithNamespace("ElementName", string.Empty), context.ComputeElementName(toolbarControlModel));

                    xaml.AttributePropertyValues.Add(
                        new NameWithNamespace(DisplayControl.ToolbarReferenceProperty.Name,
                            "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Controls"),
                        toolbarBinding);
                }

                if (toolbarControlModel != null)
                {
                    var selectedToolBinding = new MarkupExtension()
                    {
                        Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                    };
                    // Binds to the toolbar's SelectedTool property by element name and path.
                    selectedToolBinding.Properties.Add(new NameWithNamespace("ElementName", string.Empty), context.ComputeElementName(toolbarControlModel));
                    selectedToolBinding.Properties.Add(new NameWithNamespace("Path", string.Empty), ToolbarControl.SelectedToolProperty.Name);

                    xaml.AttributePropertyValues.Add(
                        new NameWithNamespace(DisplayControl.SelectedToolProperty.Name,
                            "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Controls"),
                        selectedToolBinding);
                }
               
                string typeDesc;
                // Serializes five fixed cluster types as runtime type strings. These are ROI data,
                // ROI color, ROI grid, user palette and 16-bit display mapping. Each string is
                // written to an attached descriptor property.
                typeDesc = context.TypeSerializer.CreateRuntimeTypeString(roiDataType, "ROIDataTypeDescriptor");
                xaml.AttributePropertyValues.Add(
                    XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(DisplayControlRuntimeAttachedProperties.ROIDataTypeDescriptorProperty,
                        "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Runtime.Plugin"),
                    typeDesc);
                typeDesc = context.TypeSerializer.CreateRuntimeTypeString(roiColorType, "ROIColorTypeDescriptor");
                xaml.AttributePropertyValues.Add(
                    XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(DisplayControlRuntimeAttachedProperties.ROIColorTypeDescriptorProperty,
                        "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Runtime.Plugin"),
                    typeDesc);
                typeDesc = context.TypeSerializer.CreateRuntimeTypeString(roiGridSizeType, "ROIGridTypeDescriptor");
                xaml.AttributePropertyValues.Add(
                    XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(DisplayControlRuntimeAttachedProperties.ROIGridTypeDescriptorProperty,
                        "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Runtime.Plugin"),
                    typeDesc);
                typeDesc = context.TypeSerializer.CreateRuntimeTypeString(userDefinedPaletteType, "UserDefinedPaletteTypeDescriptor");
                xaml.AttributePropertyValues.Add(
                    XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(DisplayControlRuntimeAttachedProperties.UserDefinedPaletteTypeDescriptorProperty,
                        "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Runtime.Plugin"),
                    typeDesc);
                typeDesc = context.TypeSerializer.CreateRuntimeTypeString(displayMapping16BitType, "DisplayMapping16BitTypeDescriptor");
                xaml.AttributePropertyValues.Add(
                    XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(DisplayControlRuntimeAttachedProperties.DisplayMapping16BitTypeDescriptorProperty,
                        "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Runtime.Plugin"),
                    typeDesc);

                // The UDR descriptor is emitted only when the representation type is not unset.
                if (!controlModel.RepresentationType.IsUnset())
                {
                    typeDesc = context.TypeSerializer.CreateRuntimeTypeString(controlModel.RepresentationType, "UDRTypeDescriptor");
                    xaml.AttributePropertyValues.Add(
                        XamlGenerationHelper.GetAttachedPropertyNameWithNamespace(DisplayControlRuntimeAttachedProperties.UDRTypeDescriptorProperty,
                            "clr-namespace:NationalInstruments.VisionCommon;assembly=NationalInstruments.VisionCommon.Display.Runtime.Plugin"),
                        typeDesc);
                }
            }

            public override bool HasSkins
            {
                // Always false, so no skins are offered for this control.
                get { return false; }
            }
        }
        #endregion

        #region ModelPropertyInfo
        /// <version>D9.0</version>
        [ExportModelPropertyInfo(typeof(DisplayControlModel))]
        public class DisplayControlModelInfo : IModelPropertyInfo
        {
            /// <inheritdoc />
            /// <version>D9.0</version>
            public PropertySymbol DefaultBindableProperty
            {
                // ImageName is the property bound by default.
                get { return ImageNameSymbol; }
            }

            /// <inheritdoc />
            /// <version>D9.0</version>
            public IEnumerable<PropertySymbol> NonBindableProperties
            {
                // Returns an empty sequence, so no property is excluded from binding.
                get { return Enumerable.Empty<PropertySymbol>(); }
            }
        }
        #endregion

        #region Data Accessor Type id resolvers
        /// <summary>
        /// Type resolver for a ROI Data
        /// </summary>
        /// <version>D8.3</version>
        [ExportDiagramTypeIdResolver("ROIDataResolver")]
        [ExportDiagramTypeIdResolver("ROIColorResolver")]
        [ExportDiagramTypeIdResolver("ROIGridSizeResolver")]
        [ExportDiagramTypeIdResolver("UserPaletteResolver")]
        [ExportDiagramTypeIdResolver("DisplayControlPositionResolver")]
        [ExportDiagramTypeIdResolver("DisplayControlSizeResolver")]
        [ExportDiagramTypeIdResolver("DisplayMapping16BitResolver")]
        public class PropertyNodeDataTypeResolver : IDiagramTypeIdResolver
        {
            /// <version>D8.3</version>
            public NIType ResolveType(string typeId)
            {
                // Each exported id maps to one static cluster type built in the static
                // constructor. An unknown id returns NIType.Unset.
                switch (typeId)
                {
                    case "ROIDataResolver":
                        return DisplayControlModel.roiDataType;
                    case "ROIColorResolver":
                        return DisplayControlModel.roiColorType;
                    case "ROIGridSizeResolver":
                        return DisplayControlModel.roiGridSizeType;
                    case "UserPaletteResolver":
                        return DisplayControlModel.userDefinedPaletteType;
                    case "DisplayControlPositionResolver":
                        return DisplayControlModel.idcPositionType;
                    case "DisplayControlSizeResolver":
                        return DisplayControlModel.idcSizeType;
                    case "DisplayMapping16BitResolver":
                        return DisplayControlModel.displayMapping16BitType;
                }
                return NIType.Unset;
            }
        }
        #endregion

        /// <version>D9.0</version>
        private class DisplayControlModelTypeProvider : IControlModelTypeProvider
        {
            public NIType GetControlType(UIModel controlModel)
            {
                // The direct cast throws InvalidCastException if given a model that is not a
                // DisplayControlModel.
                return ((DisplayControlModel)controlModel).RefnumType;
            }
        }
    }
}
