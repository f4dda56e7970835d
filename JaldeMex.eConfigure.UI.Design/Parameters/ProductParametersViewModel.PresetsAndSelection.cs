/*
 * Handles the user changing a preset, a parameter or a selected channel in the product parameter
 * panel, then rebuilds the parameter lists so the view shows the model's new state. A preset
 * change goes through ProductParameterHelper first. Load connectability and product link
 * compatibility are then checked, and each problem asks the user to confirm or undo.
 * RefreshAllParams, FillProductParams and FillChannelParams rebuild AllProductParams from the
 * model. That rebuild replaces the entry objects, so SelectedBasicParameter has to be chosen again
 * afterwards. The selection methods keep SelectedChannel, SelectedBasicParameter and the
 * IsSelected flags on the icon and channels in step.
 */
using NLog;
using Konami;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.Common;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Configuration.SMode;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    public partial class ProductParametersViewModel
    {
        /// <summary>
        /// The command is enabled only when an entry is selected and its preset combo has a
        /// selected item and at least one possible item; PresetSelectionChangedExecute reads these
        /// without null checks.
        /// </summary>
        public bool PresetSelectionChangedCanExecute(ComboItem obj)
        {
            return SelectedBasicParameter != null && SelectedBasicParameter.Preset != null
                && SelectedBasicParameter.Preset.SelectedItem != null && SelectedBasicParameter.Preset.PossibleItems.Count > 0;
        }

        /// <summary>
        /// oldValue is the combo item that was selected before the change. It is assigned back to
        /// the combo whenever the helper reports that applying the new preset failed.
        /// </summary>
        public void PresetSelectionChangedExecute(ComboItem oldValue)
        {
            ChannelViewModel channel = null;
            var prevPreset = oldValue.Value;
            var nextPreset = SelectedBasicParameter.Preset.SelectedItem.Value;
            // Choosing the same preset again does nothing, so no dialogs appear and nothing is
            // rebuilt.
            if (prevPreset == nextPreset)
            {
                return;
            }
            if (SelectedBasicParameter is DeviceBasicParams)
            {
                // nextPreset now holds the preset id stored on the model, not the one picked in
                // the combo. The helper is called only when the two differ, so a preset the model
                // already carries is not applied twice.
                nextPreset = IsLoad ? SelectedProduct.Load.PresetId : SelectedProduct.Device.PresetId;

                if (nextPreset != SelectedBasicParameter.Preset.SelectedItem.Value)
                {
                    var success = ProductParameterHelper.UpdateProductPreset(SelectedBasicParameter.Preset.SelectedItem.Value,
                        SelectedProduct.Load, SelectedProduct.Device, Proc, IsLoad, prevPreset);
                    if (!success)
                    {
                        SelectedBasicParameter.Preset.SelectedItem = oldValue;
                    }
                }
            }
            else //Channel param
            {
                // Any entry that is not a DeviceBasicParams is treated as a ChannelBasicParams.
                // The cast throws for any other subclass.
                channel = ((ChannelBasicParams) SelectedBasicParameter).Channel;
                nextPreset = channel.Function.PresetId;
                if (nextPreset != SelectedBasicParameter.Preset.SelectedItem.Value)
                {
                    ProductParameterHelper.UpdateChannelPreset(SelectedBasicParameter.Preset.SelectedItem.Value, channel.BusFunction,
                        IsLoad, Proc);
                }
            }

            //Load/power preset is incompatible with one of its connected local links
            bool presetUpdatedOnLoadPower = false;
            // Only the first connected function of a connected load is checked against the load's
            // new preset.
            if (SelectedProduct.Load != null && SelectedProduct.Load.IsConnected)
            {
                var connectedFunction = SelectedProduct.Load.GetConnectedFunctions().FirstOrDefault() as BusFunction;
                if (connectedFunction != null)
                {
                    var connectabilityStatus = PowerDesigner.IsConnectable(SelectedProduct.Load, connectedFunction, false);
                    if (connectabilityStatus != ConnectabilityStatus.OK)
                    {
                        var result = ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.errorIncompatibleLoadPreset, true,
                            Resources_Design.errorModalTitle, DialogButtons.OKCancel, DialogIcon.Error, "", "");
                        if (result == DialogButtonResult.Cancel)
                        {
                            // Cancel detaches the load from its panel by passing null, which
                            // removes the incompatible connection instead of keeping the preset
                            // change.
                            PowerDesigner.SetPanel(SelectedProduct.Load, null);
                        }
                        else
                        {
                            presetUpdatedOnLoadPower = true;
                        }
                    }
                }
            }

            //Product Preset updating make some links incompatibles or not anymore.
            List<Link> incompatibleProductLinks = ProductLinksValidity();
            if (incompatibleProductLinks.Count > 0)
            {
                var result = ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                    Resources_Design.errorIncompatiblePreset, true, Resources_Design.errorModalTitle, DialogButtons.OKCancel,
                    DialogIcon.Error, "", "");
                if (result == DialogButtonResult.Cancel)
                {
                    // Cancel removes each incompatible link in two places: from the floor view
                    // model's Links list, which is matched by core link id, and from the core
                    // floor through LinkDesigner.
                    foreach (Link linkToRemove in incompatibleProductLinks)
                    {
                        var link = SelectedFloor.Links.FirstOrDefault(l => l.CoreLink.Id == linkToRemove.Id);
                        if (linkToRemove != null)
                        {
                            SelectedFloor.Links.Remove(link);
                            LinkDesigner.DeleteLink(SelectedFloor.Floor, linkToRemove);
                        }
                    }
                }
                else
                {
                    // Accepting either dialog sets the same flag, so the preset is applied once
                    // more below.
                    presetUpdatedOnLoadPower = true;
                }
            }

            if (presetUpdatedOnLoadPower)
            {
                if (SelectedBasicParameter is DeviceBasicParams)
                {
                    // The helper is called again with nextPreset. A failure puts the combo back to
                    // oldValue, as the first attempt does.
                    if (!ProductParameterHelper.UpdateProductPreset(nextPreset, SelectedProduct.Load, SelectedProduct.Device, Proc, IsLoad, prevPreset))
                    {
                        SelectedBasicParameter.Preset.SelectedItem = oldValue;
                    }
                }
                else
                {
                    channel = ((ChannelBasicParams)SelectedBasicParameter).Channel;
                    ProductParameterHelper.UpdateChannelPreset(nextPreset, channel.BusFunction, IsLoad, Proc);
               }
            }

            //  Channel not selected, it's a device's param
            if (channel == null)
            {
                SelectedBasicParameter.Parameters.Clear();

                // Every channel entry is removed because a product preset can change which
                // channels exist; FillChannelParams adds them back after TryUpdateChannels.
                var channelParamsToRemove =
                    allProductParams.Where(p => p is ChannelBasicParams).Select(chanParam => chanParam as ChannelBasicParams)
                        .ToList();
                foreach (var channelParam in channelParamsToRemove)
                {
                    var param =
                        AllProductParams.FirstOrDefault(p => p is ChannelBasicParams && ((ChannelBasicParams)p).Channel.Id == channelParam.Channel.Id);
                    AllProductParams.Remove(param);
                }
                // Only parameters whose definition is marked basic are listed. The list is
                // refilled into the entry that is still selected, so the selection stays valid
                // without RefreshAllParams.
                ProductParameterHelper.FillParams(IsLoad ? SelectedProduct.Load.GetParameters(true).Where(p => p.Definition != null && p.Definition.IsBasic).ToList()
                                                                : SelectedProduct.Device.GetParameters(true).Where(p => p.Definition != null && p.Definition.IsBasic).ToList(),
                                                                SelectedBasicParameter.Parameters, Proc, IsLoad, false, true);
                //To update load params relative to the preset
                if (isLoad)
                {
                    // For a load the preset combo is rebuilt, so its items match the preset that
                    // was just applied.
                    SelectedBasicParameter.Preset = ProductParameterHelper.InitPreset(SelectedProduct.Load, SelectedProduct.Device, IsLoad,
                    KonamiCode.Instance.IsAdmin);
                }

                ChannelHelper.TryUpdateChannels(IsLoad, SelectedProduct, Proc);
                FillChannelParams(); 
            }
            else
            {
                //Because of the possible usage of ProcParam with many effects we have to
                //Refresh all of the params in order to update the view
                RefreshAllParams(channel);
            }
            if (!IsLoad)
            {
                // Channel data points are updated only for devices, not for loads.
                ChannelHelper.UpdateChannelDataPoints(SelectedProduct);
            }

            if (SelectedProduct.Load != null)
            {
                // The product icon is taken from the medium image of the preset whose id matches
                // the load's PresetId, looked up on the type of the load product's first channel.
                SelectedProduct.IconRepresentation.IconSource = JaldeMex.Omega.Common.Toolkit.ProductImageHelper.LoadIcon(
                                  SelectedProduct.Load.Product.Channels.First().Type.Presets.First(p => p.Id == SelectedProduct.Load.PresetId).Icon.ImageMedium,
                                  true);
            }

        }

        /// <summary>
        /// Clears the selection before clearing the list, so the view never points at an entry that
        /// has been removed. It then rebuilds the device entry first and the channel entries after
        /// it, which puts the device entry at index 0.
        /// </summary>
        private void RefreshAllParams(ChannelViewModel selectedChannel)
        {
            SelectedBasicParameter = null;
            AllProductParams.Clear();

            FillProductParams();
            ChannelHelper.TryUpdateChannels(IsLoad, SelectedProduct, Proc);
            FillChannelParams();

            if (selectedChannel != null)
            {
                // Gives null if the channel's function no longer has a visible entry after the
                // rebuild.
                SelectedBasicParameter =
                    AllProductParams.FirstOrDefault(
                        p => p is ChannelBasicParams && ((ChannelBasicParams)p).Channel.Function.Id == selectedChannel.Function.Id);
            }
            else
                SelectedBasicParameter = AllProductParams.First();
        }

        public bool ParamSelectionChangedCanExecute(ProductParameters obj)
        {
            // The kind of parameter that changed must match the kind of entry that is selected: a
            // channel parameter needs a ChannelBasicParams and a device parameter needs a
            // DeviceBasicParams. A change that arrives while a different entry is selected is
            // therefore ignored.
            return SelectedBasicParameter != null && SelectedBasicParameter.Parameters.Count > 0 && obj != null && ((obj.IsChannelParam && SelectedBasicParameter is ChannelBasicParams) || (!obj.IsChannelParam && SelectedBasicParameter is DeviceBasicParams));
        }

        private void ParamSelectionChangedExecute(ProductParameters obj)
        {
            var parameterUpdatedWithSuccess = ProductParameterHelper.SelectedParamUpdated(obj, IsLoad, Proc,
                SelectedProduct.Device, SelectedProduct.Load);

            if (!parameterUpdatedWithSuccess)
            {
                //We need to restore the precedent value mannually. The forceRefresh don't work if the 
                //preset was modified.
                ProductParameterHelper.RestoreParamValue(Proc, obj);
            }

            // After a successful change on a connected load, the load is applied again to each
            // connected bus function, so the connections take on the new parameter value.
            if (isLoad && parameterUpdatedWithSuccess && SelectedProduct.Load.IsConnected)
            {
                var connectedFunctions = SelectedProduct.Load.GetConnectedFunctions();
                foreach (BusFunction item in connectedFunctions)
                {
                    PowerDesigner.ApplyToBusFunction(SelectedProduct.Load, item, null);
                }
            }

            // The selected entry is cleared before either branch refills or replaces it.
            SelectedBasicParameter.Parameters.Clear();
            if (obj.IsChannelParam)
            {
                ChannelViewModel channel = ((ChannelBasicParams)SelectedBasicParameter).Channel;
                RefreshAllParams(channel);
            }
            else
            {
                IReadOnlyCollection<BusParameter> updatedParams =
                    IsLoad ? SelectedProduct.Load.GetParameters(true)
                            : SelectedProduct.Device.GetParameters(true);

                //Change the channel name if the param is a multitouch's name param 
                if (SelectedProduct.Device != null
                    && SelectedProduct.Device.CatalogProduct.ProductId.StartsWith(multitouchDeviceName)
                    && obj.ProcParamDevice.Parameter.Definition.Id.StartsWith("screen-name-"))
                {
                    var name = ProductParameterHelper.valueToCoreFromParam(obj);
                    var ChannelIdentifiant = ProductParameterHelper.ChangeChannelNameForMultitouch(obj, name, SelectedProduct.Device);
                    if (!string.IsNullOrEmpty(ChannelIdentifiant))
                    {
                        foreach (var channel in SelectedProduct.Channels)
                        {
                            // The helper returns the id of the channel to rename as a string, so
                            // each channel id is compared in its ToString form.
                            if (channel.Id.ToString() == ChannelIdentifiant)
                            {
                                channel.Name = name;
                            }
                        }
                    }
                }

                var updatedParamsDef = updatedParams.Where(p => p.Definition != null && p.Definition.IsBasic).ToList();
                if (updatedParams.Count > 0)
                {
                    ProductParameterHelper.FillParams(updatedParamsDef, SelectedBasicParameter.Parameters, Proc, IsLoad, false, true);
                }

                // Channel entries are rebuilt, as after a device preset change, because a device
                // parameter can change which channels exist or what they hold.
                var chansToRemove =
                     allProductParams.Where(p => p is ChannelBasicParams).Select(x => x as ChannelBasicParams)
                         .ToList();

                foreach (var chan in chansToRemove)
                {
                    var param =
                        AllProductParams.FirstOrDefault(
                            p => p is ChannelBasicParams && ((ChannelBasicParams)p).Channel.Id == chan.Channel.Id);
                    AllProductParams.Remove(param);
                }
                ChannelHelper.TryUpdateChannels(IsLoad, SelectedProduct, Proc);
                FillChannelParams();
            }

            if (!IsLoad)
            {
                ChannelHelper.UpdateChannelDataPoints(SelectedProduct);
            }
        }

        private bool SelectedChannelChangedCanExecute(ChannelViewModel channel)
        {
            // Channel selection is disabled for loads and for products that have no channels.
            return SelectedProduct.Channels.Count > 0 && !IsLoad;
        }

        private void SelectedChannelChangedExecute(ChannelViewModel obj)
        {
            // Selecting the channel that is already selected does nothing. Otherwise the device
            // icon is deselected and the entry for the channel's function is selected, which is
            // null if that channel has no visible entry.
            if (obj != SelectedChannel)
            {
                SelectedChannel = obj;
                SelectedProduct.IconRepresentation.IsSelected = false;

                SelectedBasicParameter =
                AllProductParams.FirstOrDefault(p => p is ChannelBasicParams && ((ChannelBasicParams)p).Channel.Function.Id == SelectedChannel.Function.Id);
            }
        }

        /// <summary>
        /// The method is async void, so every exception is caught here, logged and shown to the
        /// user. The token source is never cancelled, so the configuration runs until it finishes
        /// or fails.
        /// </summary>
        private async void CommissionExpressExecute()
        {
            try
            {
                var cancelGroupAction = new CancellationTokenSource();
                var task = new SModeConfigurator(SelectedProduct.Device).ConfigureForTestingAsync(cancelGroupAction.Token, null, true, true);
                await task;
                MessageBox.Show("Commissioning done without error");
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error while express commissioning for device {0} type {1}: {2}", SelectedProduct.Name, SelectedProduct.Type, ex);
                MessageBox.Show("Error : \n" + ex.Message);
            }
        }

        /// <summary>
        /// Copies the current entry selection onto the IsSelected flags of the icon and the
        /// channels. A carousel click also clears the flags on every other channel first, while
        /// other callers only add to the existing selection.
        /// </summary>
        public void UpdateSelectedProductChannel(bool fromCarouselClick)
        {
            if (SelectedBasicParameter == null)
            {
                return;
            }

            if (SelectedBasicParameter is ChannelBasicParams)
            {
                ChannelViewModel channel = SelectedProduct.Channels.FirstOrDefault(c => c.Id == ((ChannelBasicParams)SelectedBasicParameter).Channel.Id);
                if (channel != null)
                {
                    SelectedProduct.IconRepresentation.IsSelected = false;
                    if (fromCarouselClick)
                    {
                        SelectedProduct.Channels.ToList().ForEach(c => c.IsSelected = false);
                    }
                    channel.IsSelected = true;
                }
            }
            else //DeviceBasicsParam
            {
                if (fromCarouselClick)
                {
                    SelectedProduct.Channels.ToList().ForEach(c => c.IsSelected = false);
                }
                if (SelectedProduct.Device != null)
                {
                    // A load has no Device, so selecting the load entry leaves the product icon
                    // unselected.
                    SelectedProduct.IconRepresentation.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Collects the product's links, excluding those of type FU, where at least one sending
        /// function can no longer be linked. When the product has a Device, only the device's links
        /// are checked, and the load is checked only when there is no device.
        /// </summary>
        private List<Link> ProductLinksValidity()
        {
            var incompatibleProductLinks = new List<Link>();

            if (SelectedProduct.Device != null)
            {
                IReadOnlyCollection<Link> productLinks = SelectedProduct.Device.GetLinks();
                incompatibleProductLinks.AddRange(productLinks
                    .Where(l => l.LinkType != LinkType.FU)
                    .Where(
                        link =>
                            link.GetFunctions(FunctionType.Send)
                                .Any(func => !LinkDesigner.IsLinkable(func, link, true))));
            }
            else if (SelectedProduct.Load != null)
            {
                IReadOnlyCollection<Link> productLinks = SelectedProduct.Load.GetLinks();
                incompatibleProductLinks.AddRange(productLinks
                    .Where(l => l.LinkType != LinkType.FU)
                    .Where(
                        link =>
                            link.GetFunctions(FunctionType.Send)
                                .Any(func => !LinkDesigner.IsLinkable(func, link, true))));
            }

            return incompatibleProductLinks;
        }
    }
}
