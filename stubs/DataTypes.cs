// Stand-in for LabVIEW NXG's NationalInstruments.DataTypes (LabVIEW data types, their builders and the .NET type import);
// not the real SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.Composition;

namespace NationalInstruments.DataTypes
{
    /// <summary>
    /// Describes the properties of a .NET type the way the host shows them.
    /// </summary>
    public class DefaultPropertyTypeDescriber
    {
        public static readonly DefaultPropertyTypeDescriber Instance = new DefaultPropertyTypeDescriber();
    }

    /// <summary>
    /// A dotted name: namespace parts, then the name.
    /// </summary>
    public class QualifiedName
    {
        public QualifiedName(IEnumerable<string> parts)
        {
            Parts = parts.ToList();
        }

        public IReadOnlyList<string> Parts { get; }

        public override string ToString() => string.Join(".", Parts);
    }

    /// <summary>
    /// A LabVIEW data type. Types are immutable and equal when they describe the same type.
    /// </summary>
    public sealed class NIType : IEquatable<NIType>
    {
        private readonly Kind _kind;
        private readonly NIType _inner;
        private readonly IReadOnlyList<NIType> _members;
        private readonly IReadOnlyList<string> _labels;
        private readonly IReadOnlyList<string> _attributes;
        private readonly string _text;

        private NIType(Kind kind, string name, NIType inner = null, IEnumerable<NIType> members = null, IEnumerable<string> labels = null, IEnumerable<string> attributes = null)
        {
            _kind = kind;
            Name = name;
            _inner = inner;
            _members = (members ?? Enumerable.Empty<NIType>()).ToList();
            _labels = (labels ?? Enumerable.Empty<string>()).ToList();
            _attributes = (attributes ?? Enumerable.Empty<string>()).ToList();
            _text = Describe();
        }

        private enum Kind
        {
            Unset, Primitive, Array, Cluster, Enumeration, Typedef, Class, Method, Parameter, Event
        }

        public static NIType Unset { get; } = new NIType(Kind.Unset, "Unset");

        /// <summary>
        /// The name of a primitive, typedef, class, method, parameter or event.
        /// </summary>
        internal string Name { get; }

        internal static NIType Primitive(string name) => new NIType(Kind.Primitive, name);

        internal static NIType Cluster(IEnumerable<NIType> fieldTypes, IEnumerable<string> fieldNames) => new NIType(Kind.Cluster, null, null, fieldTypes, fieldNames);

        internal static NIType Enumeration(NIType underlyingType, IEnumerable<string> items) => new NIType(Kind.Enumeration, null, underlyingType, null, items);

        internal static NIType Class(string name, NIType baseClass) => new NIType(Kind.Class, name, baseClass);

        internal static NIType Method(string name, NIType returnType, IEnumerable<NIType> parameters, IEnumerable<string> attributes) =>
            new NIType(Kind.Method, name, returnType, parameters, null, attributes);

        /// <summary>
        /// A method parameter, passed in, out or both (<paramref name="passing"/>).
        /// </summary>
        internal static NIType Parameter(NIType dataType, string name, IEnumerable<NIParameterPassingRule> passing) =>
            new NIType(Kind.Parameter, name, dataType, null, passing.Distinct().OrderBy(rule => rule).Select(rule => rule.ToString()));

        /// <summary>
        /// The data type of a parameter.
        /// </summary>
        internal NIType ParameterDataType => _inner;

        /// <summary>
        /// The return type of a method.
        /// </summary>
        internal NIType ReturnType => _inner;

        internal bool IsPassed(NIParameterPassingRule rule) => _kind == Kind.Parameter && _labels.Contains(rule.ToString());

        public bool IsUnset() => _kind == Kind.Unset;

        public NIType MakeArray(int rank = 1) => new NIType(Kind.Array, rank.ToString(), this);

        public NIType MakeTypedef(string name, bool isStub) => new NIType(Kind.Typedef, name, this, null, null, isStub ? new[] { "stub" } : null);

        /// <summary>
        /// The typedef placed in a namespace.
        /// </summary>
        public NIType AddNamespaceName(QualifiedName namespaceName)
        {
            if (_kind != Kind.Typedef)
            {
                throw new InvalidOperationException("Only a typedef has a namespace name: " + this);
            }
            return new NIType(_kind, Name, _inner, _members, namespaceName.Parts, _attributes);
        }

        /// <summary>
        /// The namespace parts, then the typedef's name.
        /// </summary>
        public QualifiedName GetQualifiedName() => new QualifiedName(_kind == Kind.Typedef ? _labels.Concat(new[] { Name }) : Enumerable.Empty<string>());

        public NIType MakeEvent(string name) => new NIType(Kind.Event, name, this);

        /// <summary>
        /// Whether a value of this type can be used where <paramref name="other"/> is expected: the same type, or a class derived from it.
        /// </summary>
        public bool IsOrImplements(NIType other)
        {
            for (var type = this; type != null; type = type._kind == Kind.Class ? type._inner : null)
            {
                if (type == other)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The method type marked as not implemented by the MOC compiler.
        /// </summary>
        public NIType AddDoesNotImplementMocCompilerAttribute() =>
            new NIType(_kind, Name, _inner, _members, _labels, _attributes.Concat(new[] { "DoesNotImplementMocCompiler" }));

        /// <summary>
        /// The parameters of a method type, in order.
        /// </summary>
        public IEnumerable<NIType> GetParameters() => _kind == Kind.Method ? _members : Enumerable.Empty<NIType>();

        public static bool operator ==(NIType left, NIType right) => Equals(left, right);

        public static bool operator !=(NIType left, NIType right) => !Equals(left, right);

        public bool Equals(NIType other) => other is object && other._text == _text;

        public override bool Equals(object obj) => Equals(obj as NIType);

        public override int GetHashCode() => _text.GetHashCode();

        public override string ToString() => _text;

        private string Describe()
        {
            var attributes = _attributes.Count == 0 ? string.Empty : " [" + string.Join(", ", _attributes) + "]";
            switch (_kind)
            {
                case Kind.Array:
                    return _inner + "[" + new string(',', int.Parse(Name) - 1) + "]";
                case Kind.Cluster:
                    return "Cluster(" + string.Join(", ", _members.Select((field, i) => field + " " + _labels[i])) + ")";
                case Kind.Enumeration:
                    return _inner + " Enum(" + string.Join(", ", _labels) + ")";
                case Kind.Typedef:
                    return "Typedef " + GetQualifiedName() + attributes + " of " + _inner;
                case Kind.Class:
                    return "Class " + Name;
                case Kind.Method:
                    return "Method " + Name + "(" + string.Join(", ", _members) + ") : " + _inner + attributes;
                case Kind.Parameter:
                    return string.Join("/", _labels) + " " + _inner + " " + Name;
                case Kind.Event:
                    return "Event " + Name + " of " + _inner;
                default:
                    return Name;
            }
        }
    }

    public static class NITypes
    {
        public static NIType Void { get; } = NIType.Primitive("Void");

        public static NIType String { get; } = NIType.Primitive("String");

        public static NIType Int32 { get; } = NIType.Primitive("Int32");

        public static NIType UInt32 { get; } = NIType.Primitive("UInt32");

        public static NIType UInt8 { get; } = NIType.Primitive("UInt8");

        public static NIType UIntPtr { get; } = NIType.Primitive("UIntPtr");

        /// <summary>
        /// The error cluster of error in and error out terminals.
        /// </summary>
        public static NIType Error { get; } = NIType.Primitive("Error");

        public static NIType Int32Array1D { get; } = Int32.MakeArray();

        public static NIType SingleArray1D { get; } = NIType.Primitive("Single").MakeArray();

        public static NITypeFactory Factory { get; } = new NITypeFactory();
    }

    public static class NITypeExtensions
    {
        /// <summary>
        /// An enumeration of <paramref name="underlyingType"/> with these items, valued 0, 1, ...
        /// </summary>
        public static NIType MakeEnumeration(this NIType underlyingType, params string[] items) => NIType.Enumeration(underlyingType, items);
    }

    public class NITypeFactory
    {
        public NIClusterBuilder DefineCluster() => new NIClusterBuilder();
    }

    public class NIClusterBuilder
    {
        private readonly List<NIType> _types = new List<NIType>();
        private readonly List<string> _names = new List<string>();

        public void DefineField(NIType fieldType, string name)
        {
            _types.Add(fieldType);
            _names.Add(name);
        }

        public NIType CreateType() => NIType.Cluster(_types, _names);
    }

    /// <summary>
    /// Whether a parameter is passed into the method, out of it, or (both given) both ways.
    /// </summary>
    public enum NIParameterPassingRule
    {
        In,
        Out
    }

    public enum NativeMethodThreadingRestriction
    {
        UITheadOnly
    }

    public enum NativeMethodParameterType
    {
        CString
    }

    /// <summary>
    /// Builds the method type of a function in a native library.
    /// </summary>
    public class NativeMethodTypeBuilder
    {
        private readonly string _name;
        private readonly string _library;
        private readonly List<NIType> _parameters = new List<NIType>();

        public NativeMethodTypeBuilder(string name, string library)
        {
            _name = name;
            _library = library;
        }

        public NativeMethodThreadingRestriction ThreadingRestriction { get; set; }

        public NIType ReturnType { get; set; } = NITypes.Void;

        public void AddParameter(NIType type, string name, params NIParameterPassingRule[] passing)
        {
            _parameters.Add(NIType.Parameter(type, name, passing));
        }

        public void AddParameter(NativeMethodParameterType type, string name, params NIParameterPassingRule[] passing)
        {
            AddParameter(NITypes.String, name, passing);
        }

        public NIType CreateType() => NIType.Method(_name, ReturnType, _parameters, new[] { _library, ThreadingRestriction.ToString() });
    }

    /// <summary>
    /// Makes LabVIEW types of .NET types and methods.
    /// </summary>
    public static class DotNetTypeParseHelperDeprecated
    {
        private static readonly Dictionary<Type, NIType> Primitives = new Dictionary<Type, NIType>
        {
            [typeof(void)] = NITypes.Void,
            [typeof(string)] = NITypes.String,
            [typeof(int)] = NITypes.Int32,
            [typeof(uint)] = NITypes.UInt32,
            [typeof(byte)] = NITypes.UInt8,
            [typeof(UIntPtr)] = NITypes.UIntPtr,
            [typeof(float)] = NIType.Primitive("Single"),
        };

        /// <summary>
        /// A primitive, an array, or for a class a class type that derived classes' types implement.
        /// </summary>
        public static NIType ConvertDotNetTypeToNITypeDeprecated(Type type, DefaultPropertyTypeDescriber describer, ICompositionHost host)
        {
            if (type.IsByRef)
            {
                type = type.GetElementType();
            }
            if (Primitives.TryGetValue(type, out var primitive))
            {
                return primitive;
            }
            if (type.IsArray)
            {
                return ConvertDotNetTypeToNITypeDeprecated(type.GetElementType(), describer, host).MakeArray(type.GetArrayRank());
            }
            var baseType = type.BaseType == null || type.BaseType == typeof(object) ? null : ConvertDotNetTypeToNITypeDeprecated(type.BaseType, describer, host);
            return NIType.Class(type.FullName, baseType);
        }

        /// <summary>
        /// The method type of <paramref name="method"/> called on a value of <paramref name="targetType"/>,
        /// or Unset when there is no method or the target type does not implement its declaring class.
        /// </summary>
        public static NIType ConvertDotNetMethodInfoToNITypeDeprecated(MethodInfo method, NIType targetType)
        {
            if (method == null || !targetType.IsOrImplements(ConvertDotNetTypeToNITypeDeprecated(method.DeclaringType, DefaultPropertyTypeDescriber.Instance, null)))
            {
                return NIType.Unset;
            }
            var parameters = method.GetParameters().Select(parameter => NIType.Parameter(
                ConvertDotNetTypeToNITypeDeprecated(parameter.ParameterType, DefaultPropertyTypeDescriber.Instance, null),
                parameter.Name,
                parameter.IsOut ? new[] { NIParameterPassingRule.Out } : parameter.ParameterType.IsByRef ? new[] { NIParameterPassingRule.In, NIParameterPassingRule.Out } : new[] { NIParameterPassingRule.In }));
            return NIType.Method(method.Name, ConvertDotNetTypeToNITypeDeprecated(method.ReturnType, DefaultPropertyTypeDescriber.Instance, null), parameters, null);
        }
    }

    /// <summary>
    /// Gives the data type a diagram type id names.
    /// </summary>
    public interface IDiagramTypeIdResolver
    {
        NIType ResolveType(string typeId);
    }

    /// <summary>
    /// Exports a type id resolver for one type id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportDiagramTypeIdResolverAttribute : Attribute
    {
        public ExportDiagramTypeIdResolverAttribute(string diagramTypeId)
        {
            DiagramTypeId = diagramTypeId;
        }

        public string DiagramTypeId { get; }
    }
}
