/*
 * Draws a given element over an adorned element as a drag-and-drop visual that follows a stored
 * point. The constructor copies the shown element's Width and Height. Measure and arrange hand the
 * full offered space to that single visual child. GetDesiredTransform then appends a translation
 * built from the point last passed to UpdatePosition.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace JaldeMex.Omega.Common.Controls.Adorners
{
    public class DragDropAdorner : Adorner
    {
        #region variable declarations
        private Point position;
        private readonly FrameworkElement elementToShow;
        private readonly bool isOriginInTopLeftCorner;
        #endregion

        #region constructor
        public DragDropAdorner(UIElement element, FrameworkElement elementToShow, bool isOriginInTopLeftCorner)
            : base(element)
        {
            this.elementToShow = elementToShow;
            this.isOriginInTopLeftCorner = isOriginInTopLeftCorner;
            // The adorner takes the shown element's size so that the half-size offset in
            // GetDesiredTransform can use it.
            Width = elementToShow.Width;
            Height = elementToShow.Height;
        }
        #endregion

        #region measure/arrange
        protected override Size MeasureOverride(Size constraint)
        {
            elementToShow.Measure(constraint);
            // Returning the constraint makes the adorner claim all the space it is offered.
            return constraint;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            elementToShow.Arrange(new Rect(finalSize));
            return finalSize;
        }
        #endregion

        protected override Visual GetVisualChild(int index)
        {
            return elementToShow;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            // Create a tranformation group
            var result = new GeneralTransformGroup();
            // Add the previous transformation to this group
            result.Children.Add(transform);
            // Example: with Width 40, Height 20 and position (100, 50), the shift is (80, 40),
            // which centres the element on the point. Otherwise the element's top-left corner sits
            // on the point.
            if (isOriginInTopLeftCorner)
                result.Children.Add(new TranslateTransform(position.X - Width / 2, position.Y - Height / 2));
            else
                result.Children.Add(new TranslateTransform(position.X, position.Y));
            return result;
        }

        /// <summary>
        /// Update the position
        /// </summary>
        /// <param name="point"></param>
        public void UpdatePosition(Point point)
        {
            // This only stores the point. The new offset takes effect the next time
            // GetDesiredTransform is called.
            position = point;
        }
    }
}
