// Stand-in for LabVIEW NXG's NationalInstruments.Controls; not the real SDK.
namespace NationalInstruments.Controls
{
    /// <summary>
    /// The values a numeric editor accepts, from Minimum to Maximum.
    /// </summary>
    public struct Range<T>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }

        public T Maximum { get; }
    }
}
