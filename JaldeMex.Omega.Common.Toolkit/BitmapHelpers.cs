using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Snapshots of visuals, used as the image dragged with the mouse.
    /// </summary>
    public static class BitmapHelpers
    {
        /// <summary>
        /// Renders the area of a visual into an image element.
        /// </summary>
        /// <returns>The image of the visual, or null when the area is empty.</returns>
        public static FrameworkElement CaptureVisual(Visual visual, Rect area)
        {
            int width = (int)Math.Ceiling(area.Width);
            int height = (int)Math.Ceiling(area.Height);
            if (visual == null || width <= 0 || height <= 0)
            {
                return null;
            }

            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            var drawing = new DrawingVisual();
            using (DrawingContext context = drawing.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(visual) { Viewbox = area, ViewboxUnits = BrushMappingMode.Absolute },
                                      null, new Rect(0, 0, width, height));
            }

            bitmap.Render(drawing);
            bitmap.Freeze();
            return new Image { Source = bitmap, Width = width, Height = height };
        }
    }
}
