using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// One contour of the display's region of interest, drawn over the image in image coordinates.
    /// </summary>
    public class ROIElement : Shape
    {
        // The contour shapes of the classic ROI descriptor.
        internal const uint PointType = 0;
        /// <summary>
        /// These values are written as roiType into the descriptor, so they must keep their
        /// numbers.
        /// </summary>
        internal const uint LineType = 1;
        internal const uint RectangleType = 2;
        internal const uint OvalType = 3;
        internal const uint PolygonType = 4;
        internal const uint FreeType = 5;
        internal const uint AnnulusType = 6;
        internal const uint BrokenLineType = 7;
        internal const uint FreeLineType = 8;
        internal const uint RotatedRectangleType = 9;

        internal ROIElement(uint roiType, IEnumerable<Point> points, uint contourType = 0)
        {
            ROIType = roiType;
            ContourType = contourType;
            // The points are copied into a new list, which Offset then changes in place.
            Points = points.ToList();
        }

        /// <summary>
        /// Raised when the user has drawn or moved this contour.
        /// </summary>
        public event EventHandler<Legacy.LastEventArgs> LastROIDrawEvent;

        /// <summary>
        /// The contour's shape (the constants above).
        /// </summary>
        internal uint ROIType { get; }

        /// <summary>
        /// External (0) or internal (1) contour.
        /// </summary>
        internal uint ContourType { get; }

        /// <summary>
        /// The vertices: one for a point, the two corners of a rectangle or oval, the centre and a point on
        /// the inner and on the outer circle of an annulus, else the vertices in order.
        /// </summary>
        internal List<Point> Points { get; }

        /// <summary>
        /// The area the contour covers (a point's is the point).
        /// </summary>
        internal Rect Bounds
        {
            // A point's bounds are its own location with zero size, not the cross 4 units wide
            // drawn around it.
            get { return HasShapeVertices && ROIType == PointType ? new Rect(Points[0], Points[0]) : DefiningGeometry.Bounds; }
        }

        /// <summary>
        /// Whether there are enough vertices for the shape (a contour read from a file may lack some); if not, it is drawn as an outline.
        /// </summary>
        private bool HasShapeVertices
        {
            // For example, an annulus with only two vertices fails this check and is drawn as an
            // open outline through those two vertices.
            get { return Points.Count >= (ROIType == AnnulusType ? 3 : ROIType == PointType ? 1 : 2); }
        }

        internal static ROIElement FromContour(Legacy.Contour contour)
        {
            // An odd count drops the last value. For example, 10, 20, 30, 40, 50 gives (10,20) and
            // (30,40).
            var points = Enumerable.Range(0, contour.points.Count / 2).Select(i => new Point(contour.points[2 * i], contour.points[2 * i + 1]));
            return new ROIElement(contour.roiType, points, contour.contourType);
        }

        internal Legacy.Contour ToContour()
        {
            return new Legacy.Contour
            {
                contourType = ContourType,
                roiType = ROIType,
                points = Points.SelectMany(point => new[] { (int)point.X, (int)point.Y }).ToList()
            };
        }

        /// <summary>
        /// Moves the contour.
        /// </summary>
        internal void Offset(Vector offset)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] += offset;
            }
            InvalidateGeometry();
        }

        /// <summary>
        /// Redraws the contour after its vertices changed.
        /// </summary>
        internal void InvalidateGeometry()
        {
            // InvalidateMeasure is needed because the shape's size follows its geometry's bounds;
            // InvalidateVisual makes it redraw.
            InvalidateMeasure();
            InvalidateVisual();
        }

        /// <summary>
        /// Raises <see cref="LastROIDrawEvent"/> for a draw with the given tool (as the Get Last Event node numbers them):
        /// the coordinates are the vertices; the other parameters are length and angle of a line, width and height of a
        /// rectangle or oval, or the two radii of an annulus.
        /// </summary>
        internal void RaiseLastROIDrawEvent(uint tool)
        {
            var args = new Legacy.LastEventArgs
            {
                Tool = tool,
                Coordinates = ToContour().points.ToArray()
            };
            Rect bounds = Bounds;
            // A contour with too few vertices falls back to FreeType, which sets no other
            // parameters. Points, polygons and free shapes also leave the other parameters empty.
            switch (HasShapeVertices ? ROIType : FreeType)
            {
                case LineType:
                    Vector line = Points[1] - Points[0];
                    // Y is negated because WPF's y axis points down, which makes the angle
                    // counterclockwise from +x in degrees. For example, (0,0) to (10,-10) gives
                    // length 14.14 and angle 45.
                    args.OtherParameters = new[] { (float)line.Length, (float)(Math.Atan2(-line.Y, line.X) * 180 / Math.PI) };
                    break;
                case RectangleType:
                case OvalType:
                    // Rect normalises the corner order, so (40,30) and (10,10) give a width of 30
                    // and a height of 20.
                    args.OtherParameters = new[] { (float)bounds.Width, (float)bounds.Height };
                    break;
                case RotatedRectangleType:
                    // These are the two sides meeting at the first vertex. For (0,0), (4,0),
                    // (4,3), (0,3) this gives 4 and 3.
                    args.OtherParameters = new[] { (float)(Points[1] - Points[0]).Length, (float)(Points[Points.Count - 1] - Points[0]).Length };
                    break;
                case AnnulusType:
                    // The radii are the distances from the centre. For example, centre (0,0) with
                    // a point at (3,4) gives a radius of 5.
                    args.OtherParameters = new[] { (float)(Points[1] - Points[0]).Length, (float)(Points[2] - Points[0]).Length };
                    break;
            }
            LastROIDrawEvent?.Invoke(this, args);
        }

        /// <inheritdoc />
        protected override Geometry DefiningGeometry
        {
            get
            {
                switch (HasShapeVertices ? ROIType : FreeType)
                {
                    case PointType:
                        var cross = new GeometryGroup();
                        cross.Children.Add(new LineGeometry(Points[0] + new Vector(-2, 0), Points[0] + new Vector(2, 0)));
                        cross.Children.Add(new LineGeometry(Points[0] + new Vector(0, -2), Points[0] + new Vector(0, 2)));
                        return cross;
                    case RectangleType:
                        return new RectangleGeometry(new Rect(Points[0], Points[1]));
                    case OvalType:
                        return new EllipseGeometry(new Rect(Points[0], Points[1]));
                    case AnnulusType:
                        var rings = new GeometryGroup();
                        rings.Children.Add(new EllipseGeometry(Points[0], (Points[1] - Points[0]).Length, (Points[1] - Points[0]).Length));
                        rings.Children.Add(new EllipseGeometry(Points[0], (Points[2] - Points[0]).Length, (Points[2] - Points[0]).Length));
                        return rings;
                    default:
                        var outline = new StreamGeometry();
                        using (var context = outline.Open())
                        {
                            // Whether the figure is closed follows the stored type, even on this
                            // fallback path. An under-filled polygon still closes, while lines and
                            // broken lines stay open.
                            bool closed = ROIType == PolygonType || ROIType == FreeType || ROIType == RotatedRectangleType;
                            // With no vertices, the figure starts at (0,0).
                            context.BeginFigure(Points.FirstOrDefault(), false, closed);
                            context.PolyLineTo(Points.Skip(1).ToList(), true, false);
                        }
                        return outline;
                }
            }
        }
    }
}
