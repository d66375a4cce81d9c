namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// One entry of a user-defined palette.
    /// </summary>
    public struct RGB
    {
        public byte Red;
        public byte Green;
        public byte Blue;
    }
}
