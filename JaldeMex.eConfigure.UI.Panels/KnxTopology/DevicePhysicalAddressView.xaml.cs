/*
 * Shows the physical address view for one KNX device, with a new DevicePhysicalAddressViewModel
 * built from that device as its data context.
 */
using JaldeMex.Omega.Services.KnxTopology.Models;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    /// <summary>
    /// Interaction logic for DevicePhysicalAddressView.xaml
    /// </summary>
    public partial class DevicePhysicalAddressView : UserControl
    {
        public DevicePhysicalAddressView(KnxDevice device)
        {
            InitializeComponent();

            this.DataContext = new DevicePhysicalAddressViewModel(device);
        }
    }
}
