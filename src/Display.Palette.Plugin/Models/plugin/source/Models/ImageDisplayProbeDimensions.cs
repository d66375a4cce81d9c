/*
 * Holds fixed sizes for an image display probe: the default and maximum display extents, a toolbar
 * width and an info row height.
 */
using System.ComponentModel.Composition;
using System.Windows;
using NationalInstruments.VI;

namespace NationalInstruments.VisionCommon.Models.plugin.source.Models
{
    /// <summary>
    /// Only constants live here, so instances carry no data and callers read the values through the
    /// type name.
    /// </summary>
    internal struct ImageDisplayProbeDimensions
    {
    	internal const double ImageDisplayWidth = 256;
    	internal const double ImageDisplayHeight = 256;
    	internal const double ImageDisplayMaxWidth = 500;
    	internal const double ImageDisplayMaxHeight = 500;
    	internal const double ToolbarWidth = 28;
    	internal const double InfoHeight = 20;
    }
}
