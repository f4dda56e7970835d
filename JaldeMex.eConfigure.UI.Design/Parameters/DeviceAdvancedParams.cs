/*
 * Wraps the selected product as the device-level advanced-parameters entry, with parameters
 * enabled from construction.
 */
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    public class DeviceAdvancedParams : ProductAdvancedParameters
    {
        ProductViewModel selectedProduct;
        public ProductViewModel SelectedProduct
        {
            get { return selectedProduct; }
            // Notifies on every assignment, even when the same product is set again.
            set { selectedProduct = value; OnPropertyChanged("SelectedProduct"); }
        }

        public DeviceAdvancedParams(ProductViewModel selectedProduct)
        {
            SelectedProduct = selectedProduct;
            IsParamsEnabled = true;
        }
    }
}
