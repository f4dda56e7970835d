/*
 * Code-behind for a control that shows a product icon, supplied by the host through the
 * IconRepresentation dependency property. Its MouseClickCommand is built once and cached; running
 * it marks the icon selected and clears IsSelected on every channel of the icon's parent device.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter
{
    public partial class ProductParameterIconControl
    {
        #region Properties
        public ProductIconRepresentation IconRepresentation
        {
            get => (ProductIconRepresentation)GetValue(IconRepresentationProperty);
            set => SetValue(IconRepresentationProperty, value);
        }
        #endregion

        #region Commands
        public ICommand MouseClickCommand => mouseClickCommand ?? (mouseClickCommand = new DelegateCommand(ImageSelectedExecute));
        #endregion

        #region Dependency properties
        public static readonly DependencyProperty IconRepresentationProperty = DependencyProperty
            .Register("IconRepresentation", typeof(ProductIconRepresentation),
                typeof(ProductParameterIconControl));

        #endregion

        #region Members
        private ICommand mouseClickCommand;
        #endregion

        #region Class ctor
        public ProductParameterIconControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Does nothing when there is no icon representation or its parent has no Device. ToList
        /// copies the channels into a List so that List.ForEach can clear each flag.
        /// </summary>
        private void ImageSelectedExecute()
        {
            if (IconRepresentation?.Parentdevice.Device == null)
            {
                return;
            }

            IconRepresentation.IsSelected = true;
            IconRepresentation.Parentdevice.Channels.ToList().ForEach(c => c.IsSelected = false);
        }
        #endregion
    }
}
