// Stand-in for LabVIEW NXG's panel source model (NationalInstruments.PanelCommon.SourceModel): panel controls,
// leader and follower parts, grouped controls and labels; not the real SDK.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A model that follows another one on the panel.
    /// </summary>
    public interface IFollowerModel
    {
        Element Leader { get; }
    }
}

namespace NationalInstruments.PanelCommon.SourceModel
{
    /// <summary>
    /// A part that moves with the control it follows.
    /// </summary>
    public interface IFollowerControl
    {
        UIModel Model { get; }
    }

    /// <summary>
    /// A control that parts follow.
    /// </summary>
    public interface ILeaderControl
    {
        List<IFollowerControl> FollowerControls { get; }
    }

    /// <summary>
    /// A control grouped with its owner: locked to it and placed at an offset from it.
    /// </summary>
    public interface IGroupedControl
    {
        IViewElement GroupedControlOwner { get; }

        bool IsLocked { get; set; }

        float OffsetX { get; set; }

        float OffsetY { get; set; }

        void Initialize(IViewElement element);

        void Reparent(IViewElement oldOwner, IViewElement newOwner);
    }

    /// <summary>
    /// A control that owns grouped controls.
    /// </summary>
    public interface IHasGroupedControls
    {
        IEnumerable<IViewElement> Controls { get; }

        void Initialize(IViewElement element);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportGroupedControlAttribute : ExportAttribute
    {
        public ExportGroupedControlAttribute(Type modelType)
            : base(typeof(IGroupedControl))
        {
            ModelType = modelType;
        }

        public Type ModelType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportHasGroupedControlsAttribute : ExportAttribute
    {
        public ExportHasGroupedControlsAttribute(Type modelType)
            : base(typeof(IHasGroupedControls))
        {
            ModelType = modelType;
        }

        public Type ModelType { get; }
    }

    /// <summary>
    /// Whether a control gets a label when it is placed on a panel.
    /// </summary>
    public static class PanelLabel
    {
        private static readonly ConditionalWeakTable<UIModel, object> NoLabel = new ConditionalWeakTable<UIModel, object>();

        public static void SetShouldGetLabel(UIModel model, bool shouldGetLabel)
        {
            NoLabel.Remove(model);
            if (!shouldGetLabel)
            {
                NoLabel.Add(model, null);
            }
        }
    }

    /// <summary>
    /// A control of a panel, with its label and the diagram events it provides.
    /// </summary>
    public abstract class PanelControlModel : VisualModel
    {
        /// <summary>
        /// The control's label, or null.
        /// </summary>
        public UIModel Label { get; set; }

        protected virtual IList<IDiagramEvent> SetupDiagramEvents()
        {
            return new List<IDiagramEvent>();
        }
    }

    public static class PanelControlExtensions
    {
        public static PanelControlModel ToPanelControl(this UIModel model)
        {
            return model as PanelControlModel;
        }

        /// <summary>
        /// The control as it is bound to on the diagram: named as it is documented.
        /// </summary>
        public static IDocumentation ToBindable(this UIModel model)
        {
            return model.Documentation;
        }
    }
}
