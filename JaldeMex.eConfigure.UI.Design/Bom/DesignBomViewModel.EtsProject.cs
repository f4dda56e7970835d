using System;
using System.Windows;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.KNX;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Configuration.SMode;

namespace JaldeMex.Omega.UI.Design.Bom
{
    public partial class DesignBomViewModel
    {
        /// <summary>
        /// Build the ETS project of the installation (building parts, devices, group addresses), named as this dialog names them
        /// </summary>
        private async void GenerateEtsProjectExecute()
        {
            if (KnxTopologyManager.NotAssociatedDevices?.Count > 0)
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.txtEtsProjectGenerationTopologyNotDone, true,
                    Resources_Design.txtGenerateEtsProject, DialogButtons.OK, DialogIcon.Warning);
                return;
            }

            var etsProject = EtsProjectStaticClass.EtsProject;
            if (etsProject?.DefaultInstallation.AllDevices.Count > 0
                && ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, string.Format(Resources_Design.txtDevicesEtsProject, etsProject.Name), true,
                    Resources_Design.txtDevicesEtsProjectTitle, DialogButtons.YesNo, DialogIcon.Warning) != DialogButtonResult.Yes)
            {
                return;
            }

            try
            {
                await new SModeProjectGenerator(installation, new MyDomainNamingStrategy(), new MyDeviceNamingStrategy(), new MyGroupAddressNamingStrategy()).GenerateAsync();

                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.txtGenerateEtsProjectDone, true,
                    Resources_Design.txtGenerateEtsProjectDoneTitle, DialogButtons.OK, DialogIcon.Information);
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while generating the ETS project: {0}", e);
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, e.Message, true,
                    Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error);
            }
        }
    }
}
