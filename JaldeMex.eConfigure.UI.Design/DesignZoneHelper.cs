using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace JaldeMex.Omega.UI.Design
{
    public static class DesignZoneHelper
    {
        /// <summary>
        /// Finds the distance to point squared.
        /// </summary>
        /// <param name="pt1">The pt1.</param>
        /// <param name="pt2">The pt2.</param>
        public static double FindDistanceToPointSquared(Point pt1, Point pt2)
        {
            double dx = pt1.X - pt2.X;
            double dy = pt1.Y - pt2.Y;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Get all the points on an area coordinates, and test if any of the lines intersects any of the lines
        /// of the other area
        /// </summary>
        public static bool PointCollectionsOverlap(IList<Point> area1, IList<Point> area2, bool isArea2Closed = true)
        {
            for (int i = 0; i < area1.Count; i++)
            {
                for (int j = 0; j < (isArea2Closed ? area2.Count : area2.Count - 1); j++)
                {
                    if (lineSegmentsIntersect(area1[i], area1[(i + 1) % area1.Count], area2[j], area2[(j + 1) % area2.Count]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Test if a point is contained inside an area area. Consider the point is on the area if the point 
        /// on one of the points.
        /// </summary>
        public static bool PointCollectionContainsPoint(IList<Point> area, Point point)
        {
            Point endpoint = new Point(-100, -100);
            int linesCrossedCount = 0;
            for (int i = 0; i < area.Count; i++)
            {
                if (lineSegmentsIntersect(area[i], area[(i + 1) % area.Count], endpoint, point))
                {
                    linesCrossedCount++;
                }
            }

            return (linesCrossedCount % 2 == 1); // true = inside, false = outside
        }

        /// <summary>
        /// Do vector determinant for line intersection
        /// </summary>
        public static double determinant(Vector vector1, Vector vector2)
        {
            return vector1.X * vector2.Y - vector1.Y * vector2.X;
        }

        

        /// <summary>
        /// Return true if the line segments intersect
        /// </summary>
        public static bool lineSegmentsIntersect(Point _segment1_Start, Point _segment1_End, Point _segment2_Start, Point _segment2_End)
        {
          

            double det = determinant(_segment1_End - _segment1_Start, _segment2_Start - _segment2_End);

            double delta1 = determinant(_segment2_Start - _segment1_Start, _segment2_Start - _segment2_End) / det;
            double delta2 = determinant(_segment1_End - _segment1_Start, _segment2_Start - _segment1_Start) / det;

            return (delta1 >= 0 && delta2 >= 0 && delta1 <= 1 && delta2 <= 1);
        }


        /// <summary>
        /// Returns true if the two areas are entirely disjoints
        /// </summary>
        public static bool AreAreaSetsEntirelyDisjoint(IEnumerable<IList<Point>> set1, IEnumerable<IList<Point>> set2)
        {
            foreach (IList<Point> p1 in set1)
            {
                foreach (IList<Point> p2 in set2)
                {
                    if (PointCollectionsOverlap(p1, p2)
                        || PointCollectionContainsPoint(p1, p2[0]) || PointCollectionContainsPoint(p2, p1[0]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        public static IEnumerable<IList<Point>> MassTranslate(IEnumerable<IList<Point>> areas, double x, double y)
        {
            foreach (var area in areas)
            {
                List<Point> l = new List<Point>();
                foreach (var p in area)
                {
                    l.Add(new Point(p.X + x, p.Y + y));
                }
                yield return l;
            }
        }


        public static double GetMinX(IEnumerable<Point> points)
        {
            return points.Select(point => point.X).Min();
        }

        public static double GetMinY(IEnumerable<Point> points)
        {
            return points.Select(point => point.Y).Min();
        }

        public static double GetMaxX(IEnumerable<Point> points)
        {
            return points.Select(point => point.X).Max();
        }

        public static double GetMaxY(IEnumerable<Point> points)
        {
            return points.Select(point => point.Y).Max();
        }
        
    }
}
