/*
 * Dims an element by painting a semi-transparent black layer over its whole rendered area.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace JaldeMex.Omega.Common.Controls
{
    public class DialogAdorner : Adorner
    {
        private readonly FrameworkElement adornedElement;

        public DialogAdorner(FrameworkElement adornedElement)
            : base(adornedElement)
        {
            this.adornedElement = adornedElement;
        }

        /// <summary>
        /// An alpha of 100 out of 255 darkens by roughly 40 percent, and the zero-width pen draws
        /// no border. The size is read from ActualWidth and ActualHeight on each render.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(new SolidColorBrush(Color.FromArgb(100, 0, 0, 0)), new Pen(Brushes.Black, 0.0), new Rect(0, 0, adornedElement.ActualWidth, adornedElement.ActualHeight));
        }
    }
}
