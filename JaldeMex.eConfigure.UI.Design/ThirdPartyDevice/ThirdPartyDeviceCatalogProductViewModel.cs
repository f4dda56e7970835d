/*
 * Presents one third-party catalog product as a tile in the design catalog and carries its delete
 * and "create from" actions. The constructor copies label, model and medium icon from the
 * CatalogProduct and marks the tile as a third-party device. Deleting is refused while any project
 * uses the device, needs user confirmation, and on success reloads the session catalog and asks
 * the owning DesignViewModel to refresh its third-party list. "Create from" publishes an event
 * carrying the product for the third-party device tool.
 */
using System.Windows;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Persistence;
using Welsaria.Omega.Core.Library.Products;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.AppSettings;
using ConfigSettings = JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Design.Resources;
using System.Windows.Input;
namespace JaldeMex.Omega.UI.Design.ThirdPartyDevice
{
    public class ThirdPartyDeviceCatalogProductViewModel : CatalogProductViewModel
    {
        #region Private Fields

        /// <summary>
        /// Source product; its ProductId drives the usage check and deletion, and the whole product
        /// travels in the CreateFromCommand event.
        /// </summary>
        private readonly CatalogProduct product;
        private System.Windows.Input.ICommand deleteDeviceCommand;
        private System.Windows.Input.ICommand createFromCommand;

        #endregion

        #region Public Properties

        public DesignViewModel DesignViewModel { get; set; }

        /// <summary>
        /// Read-only after construction; taken once from the integrator-version setting.
        /// </summary>
        public override bool IsIntegrator
        {
            get;
        }
        
        /// <summary>
        /// flag to enable the tool buttons of the tile, this property
        /// will query the catalog product view model when the request is done for
        /// the binding
        /// </summary>
        public override bool ThirdPartyToolButtonsEnabled
        {
            // False when no DesignViewModel is attached; true only in Setup application mode.
            get
            {
                return   DesignViewModel != null && DesignViewModel.ApplicationMode == ConfigSettings.ApplicationMode.Setup;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogProductViewModel"/> class.
        /// </summary>
        /// <param name="product">The product.</param>
        public ThirdPartyDeviceCatalogProductViewModel(CatalogProduct product, DesignViewModel parent)
        {
            this.DesignViewModel = parent;
            this.product = product;
            this.DeviceModel = product;
            base.Label = LocalizationManager.Label(product);
            base.Model = product.Model;
            base.SmallLabel = LocalizationManager.ShortLabel(product);
            

            base.IconMediumSource = ProductImageHelper.LoadIcon(product.Icon.ImageMedium, false);

            base.IconDisplaySize = ProductImageHelper.CatalogIconDisplaySize;
            base.IsThirdPartyDevice = true;

            IsIntegrator = ConfigSettings.ConfigSettings.IsIntegratorVersion;
        }
        #endregion Constructor

        #region Command Methods

        public ICommand DeleteSolutionCommand
        {
            get
            {
                // Created on first access and reused afterwards; CreateFromCommand works the same
                // way.
                return deleteDeviceCommand ?? (deleteDeviceCommand = new DelegateCommand(DeleteDeviceExecute));
            }
        }

        /// <summary>
        /// Order matters: the usage check runs under a wait cursor that is reset before any dialog
        /// appears, then the user confirms, then the device is deleted.
        /// </summary>
        private void DeleteDeviceExecute()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            var isUsed = ProjectManagerService.IsThirdPartyDeviceInProjects(product.ProductId);
            Mouse.OverrideCursor = null;

            if (isUsed)
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                                                  Resources_Design.txtErrorThirdPartyDeviceUsedInProject,
                                                  true, Resources_Design.errorModalTitle,
                                                  DialogButtons.OK, DialogIcon.Error);
                return;
            }
            var result = ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                                              Resources_Design.deleteThirdPartyDevice,
                                              true, Resources_Design.titleDeleteElement,
                                              DialogButtons.YesNo, DialogIcon.Warning);
            if (result == DialogButtonResult.No)
            {
                return;
            }
            // A false result leaves the catalog unchanged and shows an error dialog.
            if(ThirdPartyCatalog.DeleteThirdPartyDevice(product.ProductId))
            {
                //Update Catalog at the session level
                CatalogHelper.ReloadCatalog();
                // DesignViewModel must be set at this point, since it is used without a null
                // check.
                DesignViewModel.UpdateThirdPartyDeviceCatalog(null);
            }
            else
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                                                  Resources_Design.txtErrorThirdPartyDeviceDelete,
                                                  true, Resources_Design.errorModalTitle,
                                                  DialogButtons.OK, DialogIcon.Error);
            }
        }

        public ICommand CreateFromCommand
        {
            get
            {
                return createFromCommand ?? (createFromCommand = new DelegateCommand(CreateFromExecute));
            }
        }

        private void CreateFromExecute()
        {
            // Sends the whole catalog product so the receiver can start a new device from it.
            EventAggregator.Instance.Publish(
                     new OpenThirdPartyDeviceToolEventMessage() { Product = product});
        }

#endregion
    }
}
