/*
 * Holds one string constant whose value equals its own name.
 */
namespace NationalInstruments.VisionCommon
{
    internal static class VisionConversionMessageId
    {
        public const string DisplayControlNotSupported = "DisplayControlNotSupported";
    }
}
