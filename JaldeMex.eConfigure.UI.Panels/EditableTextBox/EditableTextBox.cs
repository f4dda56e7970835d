using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;

namespace JaldeMex.Omega.UI.Panels.EditableTextBox
{
    /// <summary>
    /// Class that override the behaviour of datagrid to enable editing textbox without doubleclick
    /// </summary>
    public class EditableTextBox : TextBox
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EditableTextBox()
        {
            // A new brush is unfrozen, so the style methods can change its Opacity. A frozen or
            // shared brush assigned later would throw there.
            this.BorderBrush = new SolidColorBrush(Colors.Black);

            SetReadonlyStyle();
        }

        /// <summary>
        /// Override of the mouse down event to enable edition
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            this.IsReadOnly = false;
            SetEditingStyle();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Override of the loss of focus event to disable edition
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            this.IsReadOnly = true;
            SetReadonlyStyle();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Override of the key up event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Only Return ends editing and reaches the base handler; other key-ups stop here.
            if (e.Key == Key.Return)
            {
                this.IsReadOnly = true;
                SetReadonlyStyle();
                base.OnKeyUp(e);
            }
        }

        /// <summary>
        /// Method to change the style of the textbox to inform the user he is not editing
        /// </summary>
        public void SetReadonlyStyle()
        {
            BorderBrush.Opacity = 0.0;
            // Background may be null or a frozen shared brush, and changing a frozen brush throws,
            // so it is only faded when it can be changed.
            if (Background != null &&
                !Background.IsSealed)
            {
                Background.Opacity = 0.0;
            }
        }

        /// <summary>
        /// Method to change the style of the textbox to inform the user he is editing
        /// </summary>
        public void SetEditingStyle()
        {
            BorderBrush.Opacity = 1.0;
            if (Background != null &&
                !Background.IsSealed)
            {
                Background.Opacity = 1.0;
            }
        }
    }
}
