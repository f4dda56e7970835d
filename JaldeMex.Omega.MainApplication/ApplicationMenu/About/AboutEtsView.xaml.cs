using System.Reflection;
using System.Windows.Controls;
using JaldeMex.Omega.MainApplication.Resources;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;

namespace JaldeMex.Omega.MainApplication.ApplicationMenu.About
{
    /// <summary>
    /// About: edition, software and catalog versions
    /// </summary>
    public partial class AboutEtsView : UserControl
    {
        public AboutEtsView()
        {
            InitializeComponent();
            ProductText.Text = "eConfigure " + ConfigSettings.SoftwareProduct;
            SoftwareVersionText.Text = "Software version: " + Assembly.GetExecutingAssembly().GetName().Version;
            CatalogVersionText.Text = $"{Resources_MainApplication.txtCatalogVersion}: {CountryCatalog.Instance.CatalogVersion}";
        }
    }
}
