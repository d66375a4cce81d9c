// Stand-in for LabVIEW NXG's typed-control contracts (NationalInstruments.PanelCommon.SourceModel,
// .PanelCommon.SourceModel.Validation, .Restricted, NationalInstruments.SourceModel): control data types,
// property binding and capture settings; not the real SDK.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.DataTypes;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;

namespace NationalInstruments.PanelCommon.SourceModel
{
    public delegate void TypeChangeEventHandler(object sender, TypeChangeEventArgs e);

    public class TypeChangeEventArgs : EventArgs
    {
        public TypeChangeEventArgs(NIType oldType, NIType newType)
        {
            OldType = oldType;
            NewType = newType;
        }

        public NIType OldType { get; }

        public NIType NewType { get; }
    }

    /// <summary>
    /// A control whose data type follows what it is bound or wired to.
    /// </summary>
    public interface IAdaptToType
    {
        NIType RepresentationType { get; set; }

        event TypeChangeEventHandler TypeChanged;
    }

    /// <summary>
    /// An element that owns the data type kept in one of its properties.
    /// </summary>
    public interface IDataTypeReferenceOwner
    {
        void SetOwnedDataType(NIType dataType, PropertySymbol symbol);

        NIType GetOwnedDataType(PropertySymbol symbol);
    }

    /// <summary>
    /// Gives the data type of a control.
    /// </summary>
    public interface IControlModelTypeProvider
    {
        NIType GetControlType(UIModel controlModel);
    }
}

namespace NationalInstruments.PanelCommon.SourceModel.Validation
{
    public enum PropertyTypeCompatibility
    {
        Compatible,
        TypeMismatch
    }

    public class PropertyTypeCompatibilityResult
    {
        public PropertyTypeCompatibilityResult(PropertyTypeCompatibility compatibility)
        {
            Compatibility = compatibility;
        }

        public PropertyTypeCompatibility Compatibility { get; }
    }

    /// <summary>
    /// How a property of a control is bound: the data type of the binding.
    /// </summary>
    public class PropertyBindingBehavior
    {
        public PropertyBindingBehavior(NIType dataType)
        {
            DataType = dataType;
        }

        public NIType DataType { get; }
    }

    /// <summary>
    /// Decides whether a binding of a control's property fits the control's type.
    /// </summary>
    public abstract class PropertyTypeModerator
    {
        protected PropertyTypeModerator(UIModel controlModel)
        {
            ControlModel = controlModel;
        }

        public UIModel ControlModel { get; }

        public abstract string DefaultProperty { get; }

        protected abstract PropertyBindingBehavior DefaultPropertyBindingBehavior { get; }

        protected abstract PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName, PropertyBindingBehavior newBehavior);
    }

    public interface IProvidePropertyBindingBehavior
    {
        PropertyTypeModerator CreateModerator();
    }

    /// <summary>
    /// Describes the type a bound property has.
    /// </summary>
    public interface IDescribePropertyTypeProvider
    {
    }

    public class BoundPropertyTypeDescriber
    {
        public BoundPropertyTypeDescriber(string propertyName, NIType dataType)
        {
            PropertyName = propertyName;
            DataType = dataType;
        }

        public string PropertyName { get; }

        public NIType DataType { get; }
    }

    public class PropertyTypeDescriberProvider : IDescribePropertyTypeProvider
    {
        public PropertyTypeDescriberProvider(UIModel controlModel, Func<NIType, BoundPropertyTypeDescriber> createDescriber)
        {
            ControlModel = controlModel;
        }

        public UIModel ControlModel { get; }
    }
}

namespace NationalInstruments.Restricted
{
    /// <summary>
    /// Whether a control is part of a panel capture.
    /// </summary>
    public interface ICaptureSettings
    {
        bool CanBeCapturedAsSpecificItem { get; }

        bool IncludeInCapture { get; set; }
    }
}

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Which properties of a model can be bound on the diagram.
    /// </summary>
    public interface IModelPropertyInfo
    {
        PropertySymbol DefaultBindableProperty { get; }

        IEnumerable<PropertySymbol> NonBindableProperties { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportModelPropertyInfoAttribute : ExportAttribute
    {
        public ExportModelPropertyInfoAttribute(Type modelType)
            : base(typeof(IModelPropertyInfo))
        {
            ModelType = modelType;
        }

        public Type ModelType { get; }
    }
}
