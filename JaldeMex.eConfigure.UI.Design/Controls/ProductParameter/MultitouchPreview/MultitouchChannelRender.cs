/*
 * Plain holder of the values used to draw one channel: an icon image, brushes for the icon and the
 * stroke, and the ellipse and icon sizes.
 */
using System.Windows.Media;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview
{
    public class MultitouchChannelRender
    {
        public ImageSource Icon { get; set; }
        public Brush IconBrush { get; set; }
        public Brush Stroke { get; set; }
        public int EllipseSize { get; set; }
        public int IconSize { get; set; }
    }
}
