using System;
using System.ComponentModel.Composition;
using NationalInstruments.DataManagement.Design;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Makes a probed image what the probe's display shows: a copy in NI Vision's image store under the probe's own name,
    /// and a counter that changes with each value.
    /// </summary>
    [Export(typeof(IDataValueProcessor))]
    public class ImaqDataValueProcessor : IDataValueProcessor
    {
        private readonly string _probeImageGuid = Guid.NewGuid().ToString("N").ToUpper();
        private uint _counter;

        /// <summary>
        /// Copies the probed image into the probe's image; null when NI Vision cannot.
        /// </summary>
        public PointerCounter ProcessValue(IntPtr image)
        {
            IntPtr probeImage;
            if (BitmapHelper.IDC_GetPrivateImageByName(_probeImageGuid, out probeImage) != IDC_FUNCTION_RESULT.IdcSuccess
                || BitmapHelper.IDC_CopyImage2(image, probeImage) != IDC_FUNCTION_RESULT.IdcSuccess)
            {
                return null;
            }
            return new PointerCounter(_probeImageGuid, probeImage, ++_counter);
        }

        object IDataValueProcessor.ProcessValue(object value) => ProcessValue((IntPtr)value);

        /// <summary>
        /// A processed probe value: the probe image's name and pointer, and the value's number.
        /// </summary>
        public class PointerCounter
        {
            public PointerCounter(string probeImageGuid, IntPtr ptr, uint counter)
            {
                ProbeImageGuid = probeImageGuid;
                Ptr = ptr;
                Counter = counter;
            }

            public string ProbeImageGuid { get; }

            public IntPtr Ptr { get; }

            public uint Counter { get; }
        }
    }
}
