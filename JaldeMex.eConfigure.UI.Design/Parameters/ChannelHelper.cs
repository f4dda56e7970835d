/*
 * Keeps a product's channel view models in step with its functions. When the activation processor
 * reports changed function activations, the channel list is rebuilt from either the load's or the
 * device's functions. Existing channels whose function id still appears are kept as they are, and
 * the others are removed. Channels for new ids are inserted in sorted order and fetch their
 * datapoints. The description list is then rebuilt from scratch. Without a reported change, only
 * the datapoints of the existing channels are fetched again.
 */
using Newtonsoft.Json;
using NLog;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.Services.Extension;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.Common.Controls.Parameters;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    public static class ChannelHelper
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        public static void TryUpdateChannels(bool isLoad, ProductViewModel selectedProduct, ActivationProcessor proc)
        {
            // A null processor or an unchanged activation state takes the cheaper path: only a
            // datapoint refresh on the existing channels.
            if (proc != null && proc.HasFunctionActivationsChanged)
            {
                List<ChannelViewModel> newChannels = new List<ChannelViewModel>();
                IEnumerable<IFunction> functions = isLoad ? selectedProduct.Load.GetFunctions() : selectedProduct.Device.GetFunctions();
                foreach (IFunction function in functions)
                {
                    // BusFunction and PowerDevice both become channels; any other function kind is
                    // logged and skipped, so an existing channel for it is removed below.
                    if (function is BusFunction)
                    {
                        newChannels.Add(new ChannelViewModel(function, selectedProduct));
                    }
                    else if (function is PowerDevice)
                    {
                        newChannels.Add(new ChannelViewModel(function, selectedProduct));
                    }
                    else
                    {
                        logger.Error("ParamSelectionChangedExecute : funct is not a BusFunction");
                    }
                }

                // Removals are gathered in a separate list and applied after the loop, instead of
                // during the enumeration of selectedProduct.Channels.
                IList<ChannelViewModel> channelsToDelete = new List<ChannelViewModel>();
                foreach (ChannelViewModel channel in selectedProduct.Channels)
                {
                    // Matching is by Function.Id; for example, existing ids {1,2,3} against new
                    // ids {2,3,4} marks channel 1 for removal.
                    if (newChannels.FirstOrDefault<ChannelViewModel>(c => c.Function.Id == channel.Function.Id) == null)
                    {
                        channelsToDelete.Add(channel);
                    }
                }

                foreach (ChannelViewModel channel in channelsToDelete)
                {
                    selectedProduct.Channels.Remove(channel);
                }
                // Descriptions are cleared and rebuilt in function order, while Channels only
                // receives the additions.
                selectedProduct.ChannelsDescription.Clear();

                foreach (ChannelViewModel channel in newChannels)
                {
                    // Continuing the example, channels 2 and 3 keep their existing instances and
                    // only 4 is added and fetches datapoints, but every description is built from
                    // the newly created view model, including those for 2 and 3.
                    if (selectedProduct.Channels.FirstOrDefault<ChannelViewModel>(c => c.Function.Id == channel.Function.Id) == null)
                    {
                        selectedProduct.Channels.AddSorted(channel);
                        channel.GetDatapoints();
                    }
                    selectedProduct.ChannelsDescription.Add(new ChannelDescriptionViewModel(channel));
                }
            }
            else
            {
                UpdateChannelDataPoints(selectedProduct);
            }
        }

        /// <summary>
        /// Calls GetDatapoints on every channel the product currently holds, without adding or
        /// removing any.
        /// </summary>
        public static void UpdateChannelDataPoints(ProductViewModel selectedProduct)
        {
            foreach (ChannelViewModel channel in selectedProduct.Channels)
            {
                channel.GetDatapoints();
            }
        }
    }
}
