// Stand-in for LabVIEW NXG's resource addresses in NationalInstruments.SourceModel; not the real SDK.
using System;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A resource of the assembly that holds a type, by its path in that assembly.
    /// </summary>
    public class ResourceUri
    {
        public ResourceUri(Type type, string path)
        {
            AssemblyName = type.Assembly.GetName().Name;
            Path = path;
        }

        public string AssemblyName { get; }

        public string Path { get; }

        /// <summary>
        /// The pack path: /assembly;component/path.
        /// </summary>
        public override string ToString()
        {
            return "/" + AssemblyName + ";component/" + Path;
        }
    }
}
