// Stand-in for LabVIEW NXG's NationalInstruments.DataValues; not the real SDK.
namespace NationalInstruments.DataValues
{
    /// <summary>
    /// The value of a tag-like refnum; a new one refers to nothing.
    /// </summary>
    public struct TagRefnum
    {
    }

    /// <summary>
    /// A classic refnum type to be converted.
    /// </summary>
    public class RefnumType
    {
    }
}
