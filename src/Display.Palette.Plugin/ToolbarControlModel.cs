using System;
using System.Xml.Linq;
using System.Windows;
using NationalInstruments.DynamicProperties;
using NationalInstruments.VI;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.VisionCommon.Display.Models;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The ToolbarControlModel class is the backend representation of a front panel Toolbar Control.
    /// </summary>
    public class ToolbarControlModel : VisualModel, IFollowerControl, IFollowerModel
    {
        #region Member variables
        /// <summary>
        /// The default width for a ToolbarControlModel.
        /// </summary>
        public const int DefaultWidth = 28;

        /// <summary>
        /// The default height for a ToolbarControlModel.
        /// </summary>
        public const int DefaultHeight = 496;

        /// <summary>
        /// The serialized name of this Toolbar's DisplayControlModel.
        /// </summary>
        public const string DisplayControlModelName = "DisplayControlModel";

        /// <summary>
        /// The property symbol for the <see cref="DisplayControlModel"/> property.
        /// </summary>
        public static readonly PropertySymbol DisplayControlModelSymbol = ExposePropertySymbol<ToolbarControlModel>(DisplayControlModelName, null);

        /// <summary>
        /// The serialized name of this Toolbar's SelectedTool value.
        /// </summary>
        public const string SelectedToolName = "SelectedTool";

        /// <summary>
        /// The property symbol for the <see cref="SelectedTool"/> property.
        /// </summary>
        public static readonly PropertySymbol SelectedToolSymbol = ExposePropertySymbol<ToolbarControlModel>(SelectedToolName, ToolbarTool.Selection);

        /// <summary>
        /// The serialized name of this Toolbar's ShowZoomIn value.
        /// </summary>
        public const string ShowZoomInName = "ShowZoomIn";

        /// <summary>
        /// The property symbol for the <see cref="ShowZoomIn"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowZoomInSymbol = ExposePropertySymbol<ToolbarControlModel>(ShowZoomInName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowZoomOut value.
        /// </summary>
        public const string ShowZoomOutName = "ShowZoomOut";

        /// <summary>
        /// The property symbol for the <see cref="ShowZoomOut"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowZoomOutSymbol = ExposePropertySymbol<ToolbarControlModel>(ShowZoomOutName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowZoomToOneHundred value.
        /// </summary>
        public const string ShowZoomToOneHundredName = "ShowZoomToOneHundred";

        /// <summary>
        /// The property symbol for the <see cref="ShowZoomToOneHundred"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowZoomToOneHundredSymbol = ExposePropertySymbol<ToolbarControlModel>(ShowZoomToOneHundredName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowZoomToFit value.
        /// </summary>
        public const string ShowZoomToFitName = "ShowZoomToFit";

        /// <summary>
        /// The property symbol for the <see cref="ShowZoomToFit"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowZoomToFitSymbol = ExposePropertySymbol<ToolbarControlModel>(ShowZoomToFitName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowZoomRectangularSelection value.
        /// </summary>
        public const string ShowZoomRectangularSelectionName = "ShowZoomRectangularSelection";

        /// <summary>
        /// The property symbol for the <see cref="ShowZoomRectangularSelection"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowZoomRectangularSelectionSymbol = ExposePropertySymbol<ToolbarControlModel>(ShowZoomRectangularSelectionName, false);

        /// <summary>
        /// The serialized name of this Toolbar's ShowSelection value.
        /// </summary>
        public const string ShowSelectionName = "ShowSelection";

        /// <summary>
        /// The property symbol for the <see cref="ShowSelection"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowSelectionSymbol = ExposePropertySymbol<ToolbarControlModel>(ShowSelectionName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowPan value.
        /// </summary>
        public const string ShowPanName = "ShowPan";

        /// <summary>
        /// The property symbol for the <see cref="ShowPan"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowPanSymbol = ExposePropertySymbol<ToolbarControlModel>(ShowPanName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowPointROI value.
        /// </summary>
        public const string ShowPointROIName = "ShowPointROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowPointROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowPointROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowPointROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowLineROI value.
        /// </summary>
        public const string ShowLineROIName = "ShowLineROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowLineROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowLineROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowLineROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowRectangleROI value.
        /// </summary>
        public const string ShowRectangleROIName = "ShowRectangleROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowRectangleROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowRectangleROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowRectangleROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowRotatedRectangleROI value.
        /// </summary>
        public const string ShowRotatedRectangleROIName = "ShowRotatedRectangleROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowRotatedRectangleROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowRotatedRectangleROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowRotatedRectangleROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowPolylineROI value.
        /// </summary>
        public const string ShowPolylineROIName = "ShowPolylineROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowPolylineROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowPolylineROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowPolylineROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowPolygonROI value.
        /// </summary>
        public const string ShowPolygonROIName = "ShowPolygonROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowPolygonROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowPolygonROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowPolygonROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowFreehandROI value.
        /// </summary>
        public const string ShowFreehandROIName = "ShowFreehandROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowFreehandROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowFreehandROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowFreehandROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowClosedFreehandROI value.
        /// </summary>
        public const string ShowClosedFreehandROIName = "ShowClosedFreehandROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowClosedFreehandROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowClosedFreehandROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowClosedFreehandROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowEllipseROI value.
        /// </summary>
        public const string ShowEllipseROIName = "ShowEllipseROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowEllipseROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowEllipseROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowEllipseROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowAnnulusROI value.
        /// </summary>
        public const string ShowAnnulusROIName = "ShowAnnulusROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowAnnulusROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowAnnulusROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowAnnulusROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowClearROI value.
        /// </summary>
        public const string ShowClearROIName = "ShowClearROI";

        /// <summary>
        /// The property symbol for the <see cref="ShowClearROI"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowClearROISymbol = ExposePropertySymbol<ToolbarControlModel>(ShowClearROIName, true);

        /// <summary>
        /// The serialized name of this Toolbar's ShowSaveImage value.
        /// </summary>
        public const string ShowSaveImageName = "ShowSaveImage";

        /// <summary>
        /// The property symbol for the <see cref="ShowSaveImage"/> property.
        /// </summary>
        public static readonly PropertySymbol ShowSaveImageSymbol = ExposePropertySymbol<ToolbarControlModel>(ShowSaveImageName, true);

        /// <summary>
        /// The serialized name of OffsetX.
        /// </summary>
        public static readonly String OffsetXName = "OffsetX";

        /// <summary>
        /// The serialized name of OffsetY.
        /// </summary>
        public static readonly String OffsetYName = "OffsetY";

        /// <summary>
        /// The serialized name of Locked.
        /// </summary>
        public static readonly String LockedName = "Locked";

        /// <summary>
        /// The property symbol for the <see cref="OffsetX"/> property.
        /// </summary>
        public static readonly PropertySymbol OffsetXSymbol = ExposeNonPersistedPropertySymbol<ToolbarControlModel>(OffsetXName, 0f);

        /// <summary>
        /// The property symbol for the <see cref="OffsetY"/> property.
        /// </summary>
        public static readonly PropertySymbol OffsetYSymbol = ExposeNonPersistedPropertySymbol<ToolbarControlModel>(OffsetYName, 0f);

        /// <summary>
        /// The property symbol for the <see cref="Locked"/> property.
        /// </summary>
        public static readonly PropertySymbol LockedSymbol = ExposePropertySymbol<ToolbarControlModel>(LockedName, false);
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets/Sets the DisplayControlModel associated with this toolbar.
        /// </summary>
        public DisplayControlModel DisplayControlModel
        {
            // This is set as a model value rather than an immediate value; the offset fixup is
            // ordered against the resolution of these model expressions.
            get => ModelValueOrDefault<DisplayControlModel>(DisplayControlModelSymbol);
            set => SetModelValue(DisplayControlModelSymbol, value);
        }

        /// <summary>
        /// Gets/Sets the Selected Tool for the Toolbar.
        /// </summary>
        public ToolbarTool SelectedTool
        {
            // With no stored value, the default from SelectedToolSymbol is returned, which is
            // ToolbarTool.Selection.
            get => ImmediateValueOrDefault<ToolbarTool>(SelectedToolSymbol);
            set => SetOrReplaceImmediateValue(SelectedToolSymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Zoom In button is shown.
        /// </summary>
        public bool ShowZoomIn
        {
            // Every Show flag defaults to true except ShowZoomRectangularSelection. Each one maps
            // to a Visibility attribute in the XAML helper below.
            get => ImmediateValueOrDefault<bool>(ShowZoomInSymbol);
            set => SetOrReplaceImmediateValue(ShowZoomInSymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Zoom Out button is shown.
        /// </summary>
        public bool ShowZoomOut
        {
            get => ImmediateValueOrDefault<bool>(ShowZoomOutSymbol);
            set => SetOrReplaceImmediateValue(ShowZoomOutSymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Zoom To Fit button is shown.
        /// </summary>
        public bool ShowZoomToFit
        {
            get => ImmediateValueOrDefault<bool>(ShowZoomToFitSymbol);
            set => SetOrReplaceImmediateValue(ShowZoomToFitSymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Zoom To 100% button is shown.
        /// </summary>
        public bool ShowZoomToOneHundred
        {
            get => ImmediateValueOrDefault<bool>(ShowZoomToOneHundredSymbol);
            set => SetOrReplaceImmediateValue(ShowZoomToOneHundredSymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Zoom Rectangular Selection button is shown.
        /// </summary>
        public bool ShowZoomRectangularSelection
        {
            // Unlike the other Show flags, this one defaults to false, so the button stays hidden
            // until it is turned on.
            get => ImmediateValueOrDefault<bool>(ShowZoomRectangularSelectionSymbol);
            set => SetOrReplaceImmediateValue(ShowZoomRectangularSelectionSymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Selection button is shown.
        /// </summary>
        public bool ShowSelection
        {
            get => ImmediateValueOrDefault<bool>(ShowSelectionSymbol);
            set => SetOrReplaceImmediateValue(ShowSelectionSymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Pan button is shown.
        /// </summary>
        public bool ShowPan
        {
            get => ImmediateValueOrDefault<bool>(ShowPanSymbol);
            set => SetOrReplaceImmediateValue(ShowPanSymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Point ROI button is shown.
        /// </summary>
        public bool ShowPointROI
        {
            get => ImmediateValueOrDefault<bool>(ShowPointROISymbol);
            set => SetOrReplaceImmediateValue(ShowPointROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Line ROI button is shown.
        /// </summary>
        public bool ShowLineROI
        {
            get => ImmediateValueOrDefault<bool>(ShowLineROISymbol);
            set => SetOrReplaceImmediateValue(ShowLineROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Rectangle ROI button is shown.
        /// </summary>
        public bool ShowRectangleROI
        {
            get => ImmediateValueOrDefault<bool>(ShowRectangleROISymbol);
            set => SetOrReplaceImmediateValue(ShowRectangleROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Rotated Rectangle ROI button is shown.
        /// </summary>
        public bool ShowRotatedRectangleROI
        {
            get => ImmediateValueOrDefault<bool>(ShowRotatedRectangleROISymbol);
            set => SetOrReplaceImmediateValue(ShowRotatedRectangleROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Polyline ROI button is shown.
        /// </summary>
        public bool ShowPolylineROI
        {
            get => ImmediateValueOrDefault<bool>(ShowPolylineROISymbol);
            set => SetOrReplaceImmediateValue(ShowPolylineROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Polygon ROI button is shown.
        /// </summary>
        public bool ShowPolygonROI
        {
            get => ImmediateValueOrDefault<bool>(ShowPolygonROISymbol);
            set => SetOrReplaceImmediateValue(ShowPolygonROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Freehand ROI button is shown.
        /// </summary>
        public bool ShowFreehandROI
        {
            get => ImmediateValueOrDefault<bool>(ShowFreehandROISymbol);
            set => SetOrReplaceImmediateValue(ShowFreehandROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Closed Freehand ROI button is shown.
        /// </summary>
        public bool ShowClosedFreehandROI
        {
            get => ImmediateValueOrDefault<bool>(ShowClosedFreehandROISymbol);
            set => SetOrReplaceImmediateValue(ShowClosedFreehandROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Ellipse ROI button is shown.
        /// </summary>
        public bool ShowEllipseROI
        {
            get => ImmediateValueOrDefault<bool>(ShowEllipseROISymbol);
            set => SetOrReplaceImmediateValue(ShowEllipseROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Annulus ROI button is shown.
        /// </summary>
        public bool ShowAnnulusROI
        {
            get => ImmediateValueOrDefault<bool>(ShowAnnulusROISymbol);
            set => SetOrReplaceImmediateValue(ShowAnnulusROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Clear ROI button is shown.
        /// </summary>
        public bool ShowClearROI
        {
            get => ImmediateValueOrDefault<bool>(ShowClearROISymbol);
            set => SetOrReplaceImmediateValue(ShowClearROISymbol, value);
        }

        /// <summary>
        /// Gets/Sets whether or not the Save Image button is shown.
        /// </summary>
        public bool ShowSaveImage
        {
            get => ImmediateValueOrDefault<bool>(ShowSaveImageSymbol);
            set => SetOrReplaceImmediateValue(ShowSaveImageSymbol, value);
        }

        /// <summary>
        /// The horizontal offset from the <see cref="DisplayControlModel"/>
        /// </summary>
        public float OffsetX
        {
            // This value is not persisted. It is recomputed by FixupOffsetValue after load, and it
            // stays 0 until then or when no display is linked.
            get => ImmediateValueOrDefault<float>(OffsetXSymbol);
            set => SetOrReplaceImmediateValue(OffsetXSymbol, value);
        }

        /// <summary>
        /// The vertical offset from the <see cref="DisplayControlModel"/>
        /// </summary>
        public float OffsetY
        {
            // The same rule as OffsetX applies here, but the value is derived from the Top
            // positions.
            get => ImmediateValueOrDefault<float>(OffsetYSymbol);
            set => SetOrReplaceImmediateValue(OffsetYSymbol, value);
        }
       
        /// <summary>
        /// Gets/Sets whether or not the Toolbar should be locked to the
        /// parent DisplayControlModel.
        /// </summary>
        public bool Locked
        {
            // Unlike the offsets, this value is persisted; it defaults to false.
            get => ImmediateValueOrDefault<bool>(LockedSymbol);
            set => SetOrReplaceImmediateValue(LockedSymbol, value);
        }
        #endregion

        #region Protected Member functions

        /// <summary>
        /// Register expression fixups.
        /// This is for serialization and hence, no code is needed to register expressions for other usages.
        /// </summary>
        protected override void RegisterPropertyExpressionFixupForSymbol(IElementPropertyParser parser, PropertySymbol symbol)
        {
            // The base fixups are registered first for every symbol.
            base.RegisterPropertyExpressionFixupForSymbol(parser, symbol);

            // The offset fixup is registered only while the DisplayControlModel symbol is
            // processed, so it is added once per model rather than once per property.
            if (Object.ReferenceEquals(symbol, DisplayControlModelSymbol))
            {
                // register and order fixup
                parser.FixupRegistrar.RegisterPostParseFixup(this, (element, services) => FixupOffsetValue(element, services), "ComputeOffsets");
                // FixupOffsetValue reads DisplayControlModel, so ComputeOffsets is ordered against
                // the fixup that resolves model expressions so that the reference is resolved
                // first. The name must match the one registered just above.
                parser.FixupRegistrar.AddPostParseFixupOrder(PropertyExpressionSerializer.ResolveModelExpressionFixupName, "ComputeOffsets");
            }
        }
        #endregion

        #region Handlers
        /// <summary>
        /// OffsetX and OffsetY use non-persisted symbols, so they are never read from the file;
        /// this post-parse fixup rebuilds them from the saved positions of the toolbar and its
        /// display.
        /// </summary>
        private static void FixupOffsetValue(Element element, IElementServices services)
        {
            ToolbarControlModel model = (ToolbarControlModel)element;

            // With no linked display the offsets keep their default of 0.
            if (model.DisplayControlModel == null)
                return;

            // The offset is the toolbar position relative to the display. For example, a toolbar
            // at Left 310 and a display at Left 10 give OffsetX 300. A toolbar left of or above
            // the display gets a negative offset.
            model.OffsetX = model.Left - model.DisplayControlModel.Left;
            model.OffsetY = model.Top - model.DisplayControlModel.Top;
        }
        #endregion

        #region Leader-Follower functions

        /// <inheritdoc />
        public UIModel Model
        {
            // The toolbar acts as its own follower model.
            get { return this; }
        }

        /// <inheritdoc />
        public Element Leader
        {
            // The leader is the linked display; it is null when no display is set.
            get { return DisplayControlModel; }
        }

        #endregion

        #region Overrides

        /// <inheritdoc />
        protected override void Initialize(IElementCreateInfo info)
        {
            base.Initialize(info);
            // The toolbar is created without a panel label.
            PanelLabel.SetShouldGetLabel(this, false);
        }

        /// <inheritdoc />
        public override void SetPropertyExpression(PropertySymbol identifier, PropertyExpression expression)
        {
            // The base call runs first so that Leader already reflects the new expression when it
            // is checked below.
            base.SetPropertyExpression(identifier, expression);

            // Only a change to the DisplayControlModel expression that leaves a non-null leader
            // registers this toolbar as a follower. The leader must implement ILeaderControl, or
            // the cast throws InvalidCastException.
            if (identifier.Name == DisplayControlModelName && Leader != null)
            {
                ((ILeaderControl)Leader).FollowerControls.Add(this);
            }
        }

        /// <inheritdoc />
        public override XamlGenerationHelper XamlGenerationHelper
        {
            // A new helper is returned on each access; the helper holds no fields.
            get { return new ToolbarControlXamlGenerationHelper(); }
        }

        /// <inheritdoc />
        public override XName XmlElementName
        {
            get
            {
                // This must match the name in the XmlParserFactoryMethod attribute on Create, or
                // saved toolbars would not be parsed back into this type.
                return XName.Get("ToolbarControl", "http://www.ni.com/VisionCommon");
            }
        }

        /// <inheritdoc />
        [XmlParserFactoryMethod("ToolbarControl", "http://www.ni.com/VisionCommon")]
        public new static ToolbarControlModel Create(IElementCreateInfo info)
        {
            // This hides the base Create and is the parser factory for ToolbarControl elements.
            // Initialize must run before the model is returned.
            ToolbarControlModel model = new ToolbarControlModel();
            model.Initialize(info);
            return model;
        }

        /// <inheritdoc />
        protected override IDocumentation CreateDocumentation()
        {
            // Only the Name is overridden; everything else comes from the base documentation.
            return new Documentation(base.CreateDocumentation()) { Name = LocalizedStrings.ToolbarControlName };
        }
        #endregion

        #region XamlGenerationHelper class
        /// <summary>
        /// Translates toolbar model properties into attributes on the generated ToolbarControl XAML
        /// element.
        /// </summary>
        private class ToolbarControlXamlGenerationHelper : XamlGenerationHelper
        {
            public override Type ControlType
            {
                get { return typeof(ToolbarControl); }
            }

            public override void VisitProperty(UIModel model, PropertySymbol propertyName,
                PropertyExpression propertyValue, TypelessXamlElement xaml,
                XamlGenerationContext context)
            {
                // Cases are keyed on the serialized property names, so renaming one of those
                // constants changes which branch a property takes. Names not listed fall through
                // to the base visitor.
                switch (propertyName.Name)
                {
                    // ShowZoomIn
                    case ToolbarControlModel.ShowZoomInName:
                        // Each Show flag becomes a Visibility attribute: true gives Visible and
                        // false gives Collapsed, so a hidden button takes no space in the layout.
                        // CurrentValue must be a boxed bool; unboxing anything else, including
                        // null, throws.
                        xaml.AttributePropertyValues.Add("ZoomInVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowZoomOut
                    case ToolbarControlModel.ShowZoomOutName:
                        // Attribute names in this switch must match the properties exposed by
                        // ToolbarControl, since they are written into the generated XAML as they
                        // stand.
                        xaml.AttributePropertyValues.Add("ZoomOutVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowZoomToOneHundred
                    case ToolbarControlModel.ShowZoomToOneHundredName:
                        xaml.AttributePropertyValues.Add("ZoomToOneHundredVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowZoomToFit
                    case ToolbarControlModel.ShowZoomToFitName:
                        xaml.AttributePropertyValues.Add("ZoomToFitVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowZoomRectangularSelection
                    case ToolbarControlModel.ShowZoomRectangularSelectionName:
                        // This button is hidden by default because its symbol defaults to false.
                        xaml.AttributePropertyValues.Add("ZoomRectangularSelectionVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowSelection
                    case ToolbarControlModel.ShowSelectionName:
                        xaml.AttributePropertyValues.Add("SelectionVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowPan
                    case ToolbarControlModel.ShowPanName:
                        xaml.AttributePropertyValues.Add("PanVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowPointROI
                    case ToolbarControlModel.ShowPointROIName:
                        xaml.AttributePropertyValues.Add("PointROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowLineROI
                    case ToolbarControlModel.ShowLineROIName:
                        xaml.AttributePropertyValues.Add("LineROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowRectangleROI
                    case ToolbarControlModel.ShowRectangleROIName:
                        xaml.AttributePropertyValues.Add("RectangleROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowRotatedRectangleROI
                    case ToolbarControlModel.ShowRotatedRectangleROIName:
                        xaml.AttributePropertyValues.Add("RotatedRectangleROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowPolylineROI
                    case ToolbarControlModel.ShowPolylineROIName:
                        xaml.AttributePropertyValues.Add("PolylineROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowPolygonROI
                    case ToolbarControlModel.ShowPolygonROIName:
                        xaml.AttributePropertyValues.Add("PolygonROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowFreehandROI
                    case ToolbarControlModel.ShowFreehandROIName:
                        xaml.AttributePropertyValues.Add("FreehandROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowClosedFreehandROI
                    case ToolbarControlModel.ShowClosedFreehandROIName:
                        xaml.AttributePropertyValues.Add("ClosedFreehandROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowEllipseROI
                    case ToolbarControlModel.ShowEllipseROIName:
                        xaml.AttributePropertyValues.Add("EllipseROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowAnnulusROI
                    case ToolbarControlModel.ShowAnnulusROIName:
                        xaml.AttributePropertyValues.Add("AnnulusROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowClearROI
                    case ToolbarControlModel.ShowClearROIName:
                        xaml.AttributePropertyValues.Add("ClearROIVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // ShowSaveImage
                    case ToolbarControlModel.ShowSaveImageName:
                        xaml.AttributePropertyValues.Add("SaveImageVisibility", (bool)propertyValue.CurrentValue ? Visibility.Visible : Visibility.Collapsed);
                        break;

                    // SelectedTool
                    case ToolbarControlModel.SelectedToolName:
                        // The enum value is written under the same name as the model property, so
                        // ToolbarControl must expose a SelectedTool property that accepts a
                        // ToolbarTool. CurrentValue must be a boxed ToolbarTool, or the cast
                        // throws.
                        xaml.AttributePropertyValues.Add(ToolbarControlModel.SelectedToolName, (ToolbarTool)propertyValue.CurrentValue);
                        break;

                    default:
                        // Every property not handled above, including inherited ones, gets the
                        // base handling.
                        base.VisitProperty(model, propertyName, propertyValue, xaml, context);
                        break;
                }
            }
        }
        #endregion
    }
}
