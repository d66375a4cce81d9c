using System;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.VisionCommon.Display.Models;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Indicates whether image information should be displayed over an image display.
    /// </summary>
    public class ImageInformationControlModel : VisualModel, IFollowerControl, IFollowerModel
    {
        // Default width and height in property node panel.
        public const int DefaultWidth = 470;
        public const int DefaultHeight = 22;

        /// <summary>
        /// Gets the property name of DisplayControlModel
        /// </summary>
        public const string DisplayControlModelName = "DisplayControlModel";

        /// <summary>
        /// Gets the property name of ShowImageSize
        /// </summary>
        public const string ShowImageSizeName = "ShowImageSize";

        /// <summary>
        /// Gets the property name of ShowImageType
        /// </summary>
        public const string ShowImageTypeName = "ShowImageType";

        /// <summary>
        /// Gets the property name of ShowPixelValue
        /// </summary>
        public const string ShowPixelValueName = "ShowPixelValue";

        /// <summary>
        /// Gets the property name of ShowROIInfo
        /// </summary>
        public const string ShowROIInfoName = "ShowROIInfo";

        /// <summary>
        /// Gets the property name of ShowZoomValue
        /// </summary>
        public const string ShowZoomValueName = "ShowZoomValue";

        #region Symbols

        /// <summary>
        /// Describes an <see cref="PropertySymbol"/> (tag) that represents the
        /// <see cref="DisplayControlModel"/> that this promotion lives on top of.
        /// </summary>
        public static readonly PropertySymbol DisplayControlModelSymbol = ExposePropertySymbol<ImageInformationControlModel>(DisplayControlModelName, null);

        /// <summary>
        /// Gets ShowImageSize.
        /// </summary>
        public static readonly PropertySymbol ShowImageSizeSymbol = ExposePropertySymbol<ImageInformationControlModel>(ShowImageSizeName, true);

        /// <summary>
        /// Gets ShowImageType.
        /// </summary>
        public static readonly PropertySymbol ShowImageTypeSymbol = ExposePropertySymbol<ImageInformationControlModel>(ShowImageTypeName, true);

        /// <summary>
        /// Gets ShowPixelValue.
        /// </summary>
        public static readonly PropertySymbol ShowPixelValueSymbol = ExposePropertySymbol<ImageInformationControlModel>(ShowPixelValueName, true);

        /// <summary>
        /// Gets ShowROIInfo.
        /// </summary>
        public static readonly PropertySymbol ShowROIInfoSymbol = ExposePropertySymbol<ImageInformationControlModel>(ShowROIInfoName, true);

        /// <summary>
        /// Gets ShowZoomValue.
        /// </summary>
        public static readonly PropertySymbol ShowZoomValueSymbol = ExposePropertySymbol<ImageInformationControlModel>(ShowZoomValueName, true);
        
        /// <summary>
        /// Gets the property name of OffsetX
        /// </summary>
        public static readonly string OffsetXName = "OffsetX";

        /// <summary>
        /// Gets the property name of OffsetY
        /// </summary>
        public static readonly string OffsetYName = "OffsetY";

        /// <summary>
        /// Gets the property name of Locked
        /// </summary>
        public static readonly string LockedName = "Locked";

        /// <summary>
        /// This represents the OffsetX property of ImageInformationControl
        /// </summary>
        public static readonly PropertySymbol OffsetXSymbol = ExposeNonPersistedPropertySymbol<ImageInformationControlModel>(OffsetXName, 0f);

        /// <summary>
        /// This represents the OffsetY property of ImageInformationControl
        /// </summary>
        public static readonly PropertySymbol OffsetYSymbol = ExposeNonPersistedPropertySymbol<ImageInformationControlModel>(OffsetYName, 0f);

        /// <summary>
        /// Gets the property symbol Locked
        /// </summary>
        public static readonly PropertySymbol LockedSymbol = ExposePropertySymbol<ImageInformationControlModel>(LockedName, false);

        #endregion

        #region Exposed Properties

        /// <summary>
        /// Gets or sets the DisplayControlModel that the ImageInformationControl is associated with.
        /// </summary>
        public DisplayControlModel DisplayControlModel
        {
            // This is stored as a model reference rather than an immediate value. In parsed source
            // it is filled in by model-expression resolution and reads as null until then.
            get { return ModelValueOrDefault<DisplayControlModel>(DisplayControlModelSymbol); }
            set { SetModelValue(DisplayControlModelSymbol, value); }
        }

        /// <summary>
        /// Gets or sets ShowImageSize in ImageInformationControlModel
        /// </summary>
        public bool ShowImageSize
        {
            // An unset flag reads as true, the default given to its symbol; the same holds for the
            // other four Show flags.
            get { return ImmediateValueOrDefault<bool>(ShowImageSizeSymbol); }
            set { SetOrReplaceImmediateValue(ShowImageSizeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets ShowImageType in ImageInformationControlModel
        /// </summary>
        public bool ShowImageType
        {
            get { return ImmediateValueOrDefault<bool>(ShowImageTypeSymbol); }
            set { SetOrReplaceImmediateValue(ShowImageTypeSymbol, value); }
        }

        /// <summary>
        /// Gets or sets ShowPixelValue in ImageInformationControlModel
        /// </summary>
        public bool ShowPixelValue
        {
            get { return ImmediateValueOrDefault<bool>(ShowPixelValueSymbol); }
            set { SetOrReplaceImmediateValue(ShowPixelValueSymbol, value); }
        }

        /// <summary>
        /// Gets or sets ShowROIInfo in ImageInformationControlModel
        /// </summary>
        public bool ShowROIInfo
        {
            get { return ImmediateValueOrDefault<bool>(ShowROIInfoSymbol); }
            set { SetOrReplaceImmediateValue(ShowROIInfoSymbol, value); }
        }

        /// <summary>
        /// Gets or sets ShowZoomValue in ImageInformationControlModel
        /// </summary>
        public bool ShowZoomValue
        {
            get { return ImmediateValueOrDefault<bool>(ShowZoomValueSymbol); }
            set { SetOrReplaceImmediateValue(ShowZoomValueSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the OffsetX value
        /// </summary>
        public float OffsetX
        {
            // OffsetX and OffsetY are not persisted. After loading they are rebuilt by
            // FixupOffsetValue, and otherwise they read as 0.
            get { return ImmediateValueOrDefault<float>(OffsetXSymbol); }
            set { SetOrReplaceImmediateValue(OffsetXSymbol, value); }
        }

        /// <summary>
        /// Gets or sets the OffsetY value
        /// </summary>
        public float OffsetY
        {
            get { return ImmediateValueOrDefault<float>(OffsetYSymbol); }
            set { SetOrReplaceImmediateValue(OffsetYSymbol, value); }
        }

        /// <summary>
        /// Gets or sets Locked value
        /// </summary>
        public bool Locked
        {
            // Unlike the offsets, Locked is persisted; it defaults to false.
            get { return ImmediateValueOrDefault<bool>(LockedSymbol); }
            set { SetOrReplaceImmediateValue(LockedSymbol, value); }
        }

        #endregion Exposed Properties

        /// <summary>
        /// Registers a fixup that computes the offsets once the display control has been resolved.
        /// </summary>
        /// <param name="parser">The property parser.</param>
        /// <param name="symbol">Property Symbol being serialized.</param>
        protected override void RegisterPropertyExpressionFixupForSymbol(IElementPropertyParser parser, PropertySymbol symbol)
        {
            base.RegisterPropertyExpressionFixupForSymbol(parser, symbol);

            // The offsets are computed after the model expressions are resolved, so that
            // the display control is available when the position values are set up.
            if (symbol == DisplayControlModelSymbol)
            {
                // The offset fixup is registered only when the DisplayControlModel symbol is
                // parsed. It is ordered after model-expression resolution so the display control
                // reference is resolved before offsets are computed from it.
                parser.FixupRegistrar.RegisterPostParseFixup(this, FixupOffsetValue, "ComputeOffsets");
                parser.FixupRegistrar.AddPostParseFixupOrder(PropertyExpressionSerializer.ResolveModelExpressionFixupName, "ComputeOffsets");
            }
        }

        /// <summary>
        /// Offsets are stored relative to the display control. For example, a control at Left 120,
        /// Top 40 over a display at Left 100, Top 30 gives OffsetX 20, OffsetY 10. With no display
        /// control the offsets keep their default of 0.
        /// </summary>
        private static void FixupOffsetValue(Element element, IElementServices services)
        {
            var model = (ImageInformationControlModel)element;

            if (model.DisplayControlModel != null)
            {
                model.OffsetX = model.Left - model.DisplayControlModel.Left;
                model.OffsetY = model.Top - model.DisplayControlModel.Top;
            }
        }

        #region IFollower Members

        /// <summary>
        /// Gets the model instance associated with a view-model instance.
        /// </summary>
        public UIModel Model
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the model instance that this model must follow. 
        /// </summary>
        public Element Leader
        {
            // This is null until DisplayControlModel is set, so the model has no leader before
            // then.
            get { return DisplayControlModel; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageInformationControlModel"/> class.
        /// </summary>
        /// <param name="info">ElementCreateInfo instance.</param>
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);

            // The control is created without a panel label.
            PanelLabel.SetShouldGetLabel(this, false);
        }

        /// <summary>
        /// Sets a property expression and registers this model as a follower of its display control.
        /// </summary>
        /// <param name="identifier">UIModel property symbol.</param>
        /// <param name="expression">PropertyExpression.</param>
        /// <seealso cref="NationalInstruments.SourceModel.UIModel.SetPropertyExpression(NationalInstruments.DynamicProperties.PropertySymbol, NationalInstruments.SourceModel.PropertyExpression)"/>
        public override void SetPropertyExpression(PropertySymbol identifier, PropertyExpression expression)
        {
            base.SetPropertyExpression(identifier, expression);
            // Follower registration happens only when the DisplayControlModel expression is set
            // and resolves to a leader. The leader is cast to ILeaderControl, so the display
            // control has to implement it.
            if (identifier.Name == DisplayControlModelName && Leader != null)
            {
                // Add the model to Leader's follower list
                ((ILeaderControl)Leader).FollowerControls.Add(this);
            }
        }

        #region Overrides of VisualModel

        /// <summary>
        /// Gets model initialization with parser.
        /// </summary>
        [XmlParserFactoryMethod("ImageInformationControl", "http://www.ni.com/VisionCommon")]
        public static ImageInformationControlModel Create(IElementCreateInfo info)
        {
            // This is the parser factory for the same element name and namespace that
            // XmlElementName reports, so saved source maps back to this type.
            var model = new ImageInformationControlModel();
            model.Initialize(info);
            return model;
        }

        /// <summary>
        /// Gets the Xaml generation helper.
        /// </summary>
        /// <returns>XamlGenerationHelper.</returns>
        public override XamlGenerationHelper XamlGenerationHelper
        {
            get
            {
                // A new helper is returned on each access.
                return new ImageInformationControlXamlGenerationHelper();
            }
        }

        /// <summary>
        /// Gets the qualified name of the XML element used to describe this model in source code.
        /// </summary>
        public override XName XmlElementName
        {
            get
            {
                // This has to stay equal to the name and namespace in the XmlParserFactoryMethod
                // attribute on Create.
                return XName.Get("ImageInformationControl", "http://www.ni.com/VisionCommon");
            }
        }

        /// <summary>
        ///  Creates documentation.
        /// </summary>
        /// <returns>IDocumentation instance.</returns>
        protected override NationalInstruments.SourceModel.IDocumentation CreateDocumentation()
        {
            return new Documentation(base.CreateDocumentation())
            {
                Name = LocalizedStrings.ImageInformationControlName,
            };
        }

        private class ImageInformationControlXamlGenerationHelper : XamlGenerationHelper
        {
            /// <summary>
            /// Gets the Type of XAML-based user control to instantiate when generating a view of the VisualModel object.
            /// </summary>
            public override Type ControlType
            {
                get
                {
                    return typeof(ImageInformationControl);
                }
            }

            /// <summary>
            /// Gets the name for the XAML attribute that is used to initialize a specified property of the view.
            /// </summary>
            /// <param name="model">The model object whose internal property will be converted into a XAML attribute while generating the new XAML view.</param>
            /// <param name="propertyName">The symbol corresponding to the property that will be generated as a XAML attribute.</param>
            /// <returns>Name for the XAML attribute corresponding with the specified property.</returns>
            public override NameWithNamespace AttributeName(UIModel model, PropertySymbol propertyName)
            {
                switch (propertyName.Name)
                {
                    // The five Show flags are written as unqualified attributes named exactly like
                    // the property, so the view property with the same name receives the value.
                    case ImageInformationControlModel.ShowImageSizeName:
                        return new NameWithNamespace(propertyName.Name, string.Empty);
                    case ImageInformationControlModel.ShowImageTypeName:
                        return new NameWithNamespace(propertyName.Name, string.Empty);
                    case ImageInformationControlModel.ShowPixelValueName:
                        return new NameWithNamespace(propertyName.Name, string.Empty);
                    case ImageInformationControlModel.ShowROIInfoName:
                        return new NameWithNamespace(propertyName.Name, string.Empty);
                    case ImageInformationControlModel.ShowZoomValueName:
                        return new NameWithNamespace(propertyName.Name, string.Empty);
                    default:
                        return base.AttributeName(model, propertyName);
                }
            }

            /// <summary>
            /// Visits the property and emits element property value.
            /// </summary>
            /// <param name="model">UIModel instance.</param>
            /// <param name="propertyName">PropertySymbol instance.</param>
            /// <param name="propertyValue">PropertyExpression instance.</param>
            /// <param name="xaml">TypelessXamlElement instance.</param>
            /// <param name="context">XamlGenerationContext instance.</param>
            /// <seealso cref="NationalInstruments.SourceModel.XamlGenerationHelper.VisitProperty(NationalInstruments.SourceModel.UIModel, NationalInstruments.DynamicProperties.PropertySymbol, NationalInstruments.SourceModel.PropertyExpression, NationalInstruments.SourceModel.TypelessXamlElement, NationalInstruments.SourceModel.XamlGenerationContext)"/>
            public override void VisitProperty(UIModel model, PropertySymbol propertyName, PropertyExpression propertyValue, TypelessXamlElement xaml, XamlGenerationContext context)
            {
                // Base handling runs first; the display control link then also produces the
                // InfoPieces binding.
                base.VisitProperty(model, propertyName, propertyValue, xaml, context);
                switch (propertyName.Name)
                {
                    case ImageInformationControlModel.DisplayControlModelName:
                        // This binds the view's InfoPieces to the InfoPieces of the display
                        // control, found by its generated element name.
                        var displayControlModel = (DisplayControlModel)propertyValue.CurrentValue;
                        xaml.AttributePropertyValues.Add(new NameWithNamespace("InfoPieces", string.Empty), GetPropertyBinding(displayControlModel, "InfoPieces", context));
                        break;
                    default:
                        break;
                }
            }

            private MarkupExtension GetPropertyBinding(UIModel model, string bindingPath, XamlGenerationContext context)
            {
                // This builds a WPF Binding with ElementName and Path. When bindingPath is null,
                // Path is left out and the binding targets the named element itself.
                var markupExtension = new MarkupExtension { Name = new NameWithNamespace("Binding", "http://schemas.microsoft.com/winfx/2006/xaml/presentation") };
                markupExtension.Properties["ElementName"] = context.ComputeElementName(model);
                if (bindingPath != null)
                {
                    markupExtension.Properties["Path"] = bindingPath;
                }
                return markupExtension;
            }
        }
        #endregion
    }
}
