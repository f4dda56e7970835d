using System.Linq;
using System.Windows.Controls;
using JaldeMex.Omega.Common.Controls.Resources;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.Common.Controls.Products
{
    /// <summary>
    /// Lists the connection codes of the datapoints of a channel (code, label, size and DPT).
    /// </summary>
    public partial class ConnectionCodesView : UserControl
    {
        public ConnectionCodesView(IFunction function)
        {
            InitializeComponent();

            ConnectionCodes.ItemsSource = function.GetDatapoints()
                .OrderBy(d => d.Order)
                .Select(d => d.MainCC)
                .Where(cc => cc != null)
                .Select(cc => string.Format("{0} - {1} - {2}: {3} bit ({4})", cc.Abbrev, LocalizationManager.Label(cc), Resources_Controls.txtCcSize, cc.Size, cc.DPT))
                .ToList();
        }
    }
}
