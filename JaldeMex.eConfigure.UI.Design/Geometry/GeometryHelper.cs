/*
 * Snaps the segment from an origin toward the mouse onto a horizontal or vertical line, for
 * splitting a polygon edge at the mouse. StraigthLineForPolygon first gets the angle from
 * GetAngle, then picks a quadrant from the raw coordinates and uses the angle inside it to choose
 * the axis. The result keeps one coordinate from the origin and takes the other from the mouse.
 * Each call logs its inputs, result and angle.
 */
using System;
using System.Windows;

namespace JaldeMex.Omega.UI.Design.Geometry
{
  /// <summary>
  /// Helper class offering geometry computation functions
  /// </summary>
  public static class GeometryHelper
  {
        /// <summary>
        /// One static logger for the class, used only for the trace after each snap.
        /// </summary>
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Compute the vertical or horizontal line between two points 
        /// determined by the position on the mouse 
        /// (Used for breaking down the line where the mouse is in the canvas)
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public static Point StraigthLineForPolygon(Point origin, Point mousePosition)
        {
            // Starts at (0,0); if no branch matches, for example with NaN coordinates, that value
            // is returned.
            Point endPoint = new Point();

            // Degrees in (-180, 180], with Y growing downward as on a WPF canvas, so points above
            // the origin give negative angles.
            double angle = GetAngle(origin, mousePosition);
            // The tests use <= and >= and run in order, so a point lying on an axis, including the
            // origin itself, is taken by the first branch that fits.
            if (mousePosition.X <= origin.X && mousePosition.Y <= origin.Y)
            {
                if (angle < -90 && angle <= -145)
                {
                    endPoint.X = mousePosition.X;
                    endPoint.Y = origin.Y;
                }
                else
                {
                    endPoint.X = origin.X;
                    endPoint.Y = mousePosition.Y;
                }
            }
            else if (mousePosition.X <= origin.X && mousePosition.Y >= origin.Y)
            {
                // Example: origin (0,0), mouse (-3,10) gives about 106.7 degrees, so the end point
                // is (0,10), a vertical line.
                if (angle > 90 && angle <= 145)
                {
                    endPoint.X = origin.X;
                    endPoint.Y = mousePosition.Y;
                }
                else
                {
                    endPoint.X = mousePosition.X;
                    endPoint.Y = origin.Y;
                }
            }
            else if (mousePosition.X >= origin.X && mousePosition.Y >= origin.Y)
            {
                // Example: origin (0,0), mouse (10,5) gives about 26.6 degrees, so the end point
                // is (10,0), horizontal; mouse (5,10) gives about 63.4 and snaps vertically to
                // (0,10).
                if (angle > 0 && angle <= 45)
                {
                    endPoint.X = mousePosition.X;
                    endPoint.Y = origin.Y;
                }
                else
                {
                    endPoint.X = origin.X;
                    endPoint.Y = mousePosition.Y;
                }
            }
            else if (mousePosition.X >= origin.X && mousePosition.Y <= origin.Y)
            {
                // Example: origin (0,0), mouse (10,-5) gives about -26.6 degrees, so the end point
                // is (10,0).
                if (angle > -45 && angle <= 0)
                {
                    endPoint.X = mousePosition.X;
                    endPoint.Y = origin.Y;
                }
                else
                {
                    endPoint.X = origin.X;
                    endPoint.Y = mousePosition.Y;
                }
            }
            else if (mousePosition == origin)
            {
                endPoint = origin;
                Console.WriteLine("endPoint = origin");
            }
            else Console.WriteLine("What?");

            // Each value is written to the console and to the logger at Info level.
            Console.WriteLine("origin: " + origin);
            logger.Info("origin: " + origin);
            Console.WriteLine("mousePosition: " + mousePosition);
            logger.Info("mousePosition: " + mousePosition);
            Console.WriteLine("endPoint: " + endPoint);
            logger.Info("endPoint: " + endPoint);
            Console.WriteLine("Angle: " + angle);
            logger.Info("Angle: " + angle);

            return endPoint;
        }

        /// <summary>
        /// Compute angle in degrees between two points
        /// </summary>
        /// <param name="origin">The first point</param>
        /// <param name="mousePosition">The second point</param>
        /// <returns></returns>
        private static double GetAngle(Point origin, Point mousePosition)
        {
            // Mouse minus origin, so the angle is the direction from the origin toward the mouse.
            double deltaY = mousePosition.Y - origin.Y;
            double deltaX = mousePosition.X - origin.X;
            
            // Converts the Atan2 radians to degrees; for deltas (5, 5) this gives 45.
            return Math.Atan2(deltaY, deltaX) * 180 / Math.PI;
        }
  }
}
