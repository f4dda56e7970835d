using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    /// <summary>
    /// This class defines the Basic Parameters for Device
    /// </summary>
    public class DeviceBasicParams : ProductBasicParameters
    {
        /// <summary>
        /// This property sets and gets the selected product
        /// </summary>
        private ProductViewModel selectedProduct;
        public ProductViewModel SelectedProduct
        {
            get
            {
                return selectedProduct;
            }
            set
            {
                selectedProduct = value;
                // The string must match the property name for bindings to update. It is raised
                // even when the same product is reassigned.
                OnPropertyChanged("SelectedProduct");
            }
        }
        /// <summary>
        /// This constructor initializes the Device Basic Parameters 
        /// </summary>
        /// <param name="selectedProduct">This variable takes the selected product as input</param>
        public DeviceBasicParams(ProductViewModel selectedProduct)
        {
            SelectedProduct = selectedProduct;
            // Device parameters start enabled. ChannelBasicParams never sets this, so channel
            // parameters start disabled.
            IsParamsEnabled = true;
        }
    }
}
