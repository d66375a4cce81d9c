/*
 * Builds frozen tiling brushes for hatched backgrounds. Create draws one 8-unit square tile filled
 * with the background colour and strokes the style's lines over it in the foreground colour. A
 * DrawingBrush then repeats that tile across whatever it fills. GetDefaultHatch calls Create with
 * fixed colours.
 */
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Hatched brushes for the area around the image.
    /// </summary>
    public static class HatchBrushes
    {
        /// <summary>
        /// Side of one tile in device-independent units. Lines cross the tile's centre or run
        /// corner to corner; for example, Horizontal runs from (0,4) to (8,4).
        /// </summary>
        private const double TileSize = 8;

        /// <summary>
        /// The hatch shown when nothing else is chosen: a light grey diagonal cross on white.
        /// </summary>
        public static Brush GetDefaultHatch()
        {
            return Create(BackgroundHatchStyle.DiagonalCross, Colors.LightGray, Colors.White);
        }

        /// <summary>
        /// A hatch of the given style drawn in the foreground colour over the background colour.
        /// </summary>
        internal static Brush Create(BackgroundHatchStyle style, Color foreground, Color background)
        {
            var lines = new GeometryGroup();
            // Cross adds both the horizontal and the vertical line, and DiagonalCross adds both
            // diagonals. Every other named style adds exactly one line, and a value outside the
            // enum adds none, leaving only the background.
            if (style == BackgroundHatchStyle.Horizontal || style == BackgroundHatchStyle.Cross)
            {
                lines.Children.Add(new LineGeometry(new Point(0, TileSize / 2), new Point(TileSize, TileSize / 2)));
            }
            if (style == BackgroundHatchStyle.Vertical || style == BackgroundHatchStyle.Cross)
            {
                lines.Children.Add(new LineGeometry(new Point(TileSize / 2, 0), new Point(TileSize / 2, TileSize)));
            }
            if (style == BackgroundHatchStyle.ForwardDiagonal || style == BackgroundHatchStyle.DiagonalCross)
            {
                lines.Children.Add(new LineGeometry(new Point(0, 0), new Point(TileSize, TileSize)));
            }
            if (style == BackgroundHatchStyle.BackwardDiagonal || style == BackgroundHatchStyle.DiagonalCross)
            {
                lines.Children.Add(new LineGeometry(new Point(TileSize, 0), new Point(0, TileSize)));
            }
            var tile = new Rect(0, 0, TileSize, TileSize);
            var drawing = new DrawingGroup();
            // The background square is added first so the lines are painted over it.
            drawing.Children.Add(new GeometryDrawing(new SolidColorBrush(background), null, new RectangleGeometry(tile)));
            drawing.Children.Add(new GeometryDrawing(null, new Pen(new SolidColorBrush(foreground), 1), lines));
            // An absolute viewport and viewbox equal to the tile keep each repeat 8 units square,
            // whatever the size of the filled area.
            var brush = new DrawingBrush(drawing)
            {
                TileMode = TileMode.Tile,
                Viewport = tile,
                ViewportUnits = BrushMappingMode.Absolute,
                Viewbox = tile,
                ViewboxUnits = BrushMappingMode.Absolute
            };
            // Freezing makes the brush unmodifiable and lets it be used from threads other than
            // the one that made it.
            brush.Freeze();
            return brush;
        }
    }
}
