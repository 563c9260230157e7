using System;
using System.Drawing;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Segment in integer coordinates. ClippedLine holds the result of the last IntersectWith that
    /// returned true.
    /// </summary>
    public class MapLine
    {
        public Point Start { get; set; }
        public Point Finish { get; set; }
        public Pen Pen { get; set; }
        public MapLine ClippedLine { get; set; }
        public bool HasClippedStart { get; private set; }
        public bool HasClippedFinish { get; private set; }


        public MapLine() : this(Point.Empty, Point.Empty, Pens.Black)
        {
        }

        public MapLine(Point start, Point finish) : this(start, finish, Pens.Black)
        {
        }

        /// <summary>
        /// Both clipped flags start true until IntersectWith decides otherwise.
        /// </summary>
        public MapLine(Point start, Point finish, Pen pen)
        {
            HasClippedFinish = true;
            HasClippedStart  = true;
            Start            = start;
            Finish           = finish;
            Pen              = pen;
        }

        /// <summary>
        /// Clips the segment to rect. Endpoints inside come first, then edge crossings in the order
        /// top, left, right, bottom, until two points are found. On false, ClippedLine keeps its
        /// previous value, but the flags are still updated.
        /// </summary>
        public bool IntersectWith(Rectangle rect)
        {
            Int32 x = rect.X;
            Int32 y = rect.Y;
            Int32 width = rect.Width;
            Int32 height = rect.Height;

            Point[] arr = new Point[2];
            int index = -1;
            HasClippedStart = HasClippedFinish = true;

            // Rectangle.Contains excludes the right and bottom edges, so an endpoint lying on them
            // is treated as outside.
            if (rect.Contains(Start))
            {
                arr[++index]    = Start;
                HasClippedStart = false;
            }

            if (rect.Contains(Finish))
            {
                arr[++index]     = Finish;
                HasClippedFinish = false;
            }



            Point intersectionPoint;

            if (index < 1)
            {
                intersectionPoint = GetIntersectionPoint(x, y, x + width, y);

                // A crossing equal to the point already found is not taken twice, as at a corner
                // where two edges meet.
                if (intersectionPoint != Point.Empty && (index < 0 || intersectionPoint != arr[0]))
                {
                    arr[++index] = intersectionPoint;
                }
            }

            if (index < 1)
            {
                intersectionPoint = GetIntersectionPoint(x, y, x, y + height);

                if (intersectionPoint != Point.Empty && (index < 0 || intersectionPoint != arr[0]))
                {
                    arr[++index] = intersectionPoint;
                }
            }

            if (index < 1)
            {
                intersectionPoint = GetIntersectionPoint(x + width, y + height, x + width, y);

                if (intersectionPoint != Point.Empty && (index < 0 || intersectionPoint != arr[0]))
                {
                    arr[++index] = intersectionPoint;
                }
            }

            if (index < 1)
            {
                intersectionPoint = GetIntersectionPoint(x + width, y + height, x, y + height);

                if (intersectionPoint != Point.Empty && (index < 0 || intersectionPoint != arr[0]))
                {
                    arr[++index] = intersectionPoint;
                }
            }

            if (index < 1)
            {
                return false;
            }

            // Orders the two points in the direction Start to Finish. For example, Start (10,0)
            // and Finish (0,0) with found points (2,0) and (8,0) give a ClippedLine from (8,0) to
            // (2,0).
            if (Start.X > Finish.X && arr[0].X < arr[1].X)
            {
                ClippedLine = new MapLine(arr[1], arr[0]);
            }
            else if (Start.Y > Finish.Y && arr[0].Y < arr[1].Y)
            {
                ClippedLine = new MapLine(arr[1], arr[0]);
            }
            else if (Start.X < Finish.X && arr[0].X > arr[1].X)
            {
                ClippedLine = new MapLine(arr[1], arr[0]);
            }
            else if (Start.Y < Finish.Y && arr[0].Y > arr[1].Y)
            {
                ClippedLine = new MapLine(arr[1], arr[0]);
            }
            else
            {
                ClippedLine = new MapLine(arr[0], arr[1]);
            }

            return true;
        }

        public Point GetIntersectionPoint(MapLine newLine)
        {
            return GetIntersectionPoint(newLine.Start.X, newLine.Start.Y, newLine.Finish.X, newLine.Finish.Y);
        }

        public Point GetIntersectionPoint(Point p1, Point p2)
        {
            return GetIntersectionPoint(p1.X, p1.Y, p2.X, p2.Y);
        }

        public Point GetIntersectionPoint(Int32 p1X, Int32 p1Y, Int32 p2X, Int32 p2Y)
        {
            if (!IsLinesCrossD(Start.X, Start.Y, Finish.X, Finish.Y, p1X, p1Y, p2X, p2Y, out Double ix1, out Double iy1))
                return Point.Empty;
            // The cast truncates toward zero: 3.7 becomes 3 and -3.7 becomes -3.
            return new Point((Int32)ix1, (Int32)iy1);
        }

        /// <summary>
        /// Returns the crossing on the first edge in the order top, left, right, bottom, or
        /// Point.Empty.
        /// </summary>
        public Point GetFirstIntersectionPoint(Rectangle rect)
        {
            Int32 x = rect.X;
            Int32 y = rect.Y;
            Int32 width = rect.Width;
            Int32 height = rect.Height;

            Point p = GetIntersectionPoint(x, y, x + width, y);

            if (p != Point.Empty)
            {
                return p;
            }

            p = GetIntersectionPoint(x, y, x, y + height);

            if (p != Point.Empty)
            {
                return p;
            }

            p = GetIntersectionPoint(x + width, y + height, x + width, y);

            if (p != Point.Empty)
            {
                return p;
            }

            p = GetIntersectionPoint(x + width, y + height, x, y + height);

            return p;
        }

        public static bool IsIntersecting(Point p1, Point p2, Point p3, Point p4)
        {
            return IsLinesCrossD(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y, out Double _, out Double _);
        }

        /// <summary>
        /// Method checks If two 2D lines intersect.
        /// </summary>
        /// <param name="x11">X of point 1 of line 1</param>
        /// <param name="y11">Y of point 1 of line 1</param>
        /// <param name="x12">X of point 2 of line 1</param>
        /// <param name="y12">Y of point 2 of line 1</param>
        /// <param name="x21">X of point 1 of line 2</param>
        /// <param name="y21">Y of point 1 of line 2</param>
        /// <param name="x22">X of point 2 of line 2</param>
        /// <param name="y22">Y of point 2 of line 2</param>
        /// <param name="x">By Ref - X of crossing point or 0 if no crossing</param>
        /// <param name="y">By Ref - Y of crossing point or 0 if no crossing</param>
        /// <returns>true - IS crossing, false - not crossing</returns>
        public static bool IsLinesCross(Int32 x11, Int32 y11, Int32 x12, Int32 y12, Int32 x21, Int32 y21, Int32 x22,
                                        Int32 y22, out Int32 x, out Int32 y)
        {
            bool result = IsLinesCrossD(x11, y11, x12, y12, x21, y21, x22, y22, out Double dx, out Double dy);
            x      = (Int32)dx;
            y      = (Int32)dy;
            return result;
        }
        /// <summary>
        /// Method checks If two 2D lines intersect.
        /// </summary>
        /// <param name="x11">X of point 1 of line 1</param>
        /// <param name="y11">Y of point 1 of line 1</param>
        /// <param name="x12">X of point 2 of line 1</param>
        /// <param name="y12">Y of point 2 of line 1</param>
        /// <param name="x21">X of point 1 of line 2</param>
        /// <param name="y21">Y of point 1 of line 2</param>
        /// <param name="x22">X of point 2 of line 2</param>
        /// <param name="y22">Y of point 2 of line 2</param>
        /// <param name="x">By Ref - X of crossing point or 0 if no crossing</param>
        /// <param name="y">By Ref - Y of crossing point or 0 if no crossing</param>
        /// <returns>true - IS crossing, false - not crossing</returns>
        public static bool IsLinesCrossD(Double x11, Double y11, Double x12, Double y12, Double x21, Double y21,
                                         Double x22, Double y22, out Double x, out Double y)
        {
            x = 0;
            y = 0;

            Double dx1 = x12 - x11;
            Double dy1 = y12 - y11;
            Double dx2 = x22 - x21;
            Double dy2 = y22 - y21;

            Double dx = x11 - x21;
            Double dy = y11 - y21;

            // z is the cross product of the two directions. Zero means parallel or collinear,
            // which counts as no crossing and leaves x and y at 0.
            Double z = dy2 * dx1 - dx2 * dy1;

            if (Equals(z, 0.0))
            {
                return false;
            }

            // z1 and z2 are positions along each segment. For (0,0)-(10,0) and (5,-5)-(5,5), z is
            // 100, and z1 and z2 are both 0.5, giving (5,0).
            Double z1 = (dx2 * dy - dy2 * dx) / z;
            Double z2 = (dx1 * dy - dy1 * dx) / z;

            // x and y are set before the range checks, so they hold the crossing of the infinite
            // lines even when false is returned.
            x = x11 + z1 * dx1;
            y = y11 + z1 * dy1;

            // Both parameters must lie in 0..1 for the crossing to be on both segments; the ends
            // count as crossing.
            if (z1 < 0 || z1 > 1)
            {
                return false;
            }

            if (z2 < 0 || z2 > 1)
            {
                return false;
            }

            return true;
        }
    }
}
