/*
 * Turns a third-party device edited in the tool into a catalog product and writes it to a zip.
 * CreateModel copies the device's descriptive fields onto the product's first catalog entry and
 * first reference. It then clears the product's parameters and channels and rebuilds them from the
 * device's channels in channel-number order, mapping each built parameter and datapoint back to
 * its ETS counterpart. CreateModelFromProduct persists the product to a zip, then
 * SerializeDeviceAndZip adds a JSON copy of the device to that same file, so persisting must come
 * first. Any failure along the way is logged and gives a null result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NLog;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.UI.ThirdPartyTool.ChannelCreation;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Commons;
using JaldeMex.Omega.UI.ThirdPartyTool.Resources;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.Products.SMode;
using Welsaria.Omega.Core.Library.Ets;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.ThirdPartyTool.Modeler
{
    public class ThirdPartyModeler
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by all calls in the process and not reset by this class; each draft call
        /// increments it before use. So the first draft of a device labelled Lamp is labelled
        /// "Draft_1 - Lamp" and the next "Draft_2 - Lamp".
        /// </summary>
        public static int DraftAttempt = 0;

        /// <summary>
        /// Writes the product of the device, with its channels, parameters and datapoints, to its zip in the user devices folder
        /// (or in the draft folder, labelled as a draft attempt)
        /// </summary>
        /// <returns>The zip file written, null if it could not be written</returns>
        public static string CreateModel(ThirdPartyDevice device, bool isDraft)
        {
            try
            {
                var product = device.Product;
                var entry = product.CatalogEntries.First();
                var reference = product.References.First();

                entry.SetLabel(isDraft ? $"Draft_{++DraftAttempt} - {device.Label}" : device.Label);
                entry.SetDescription(device.Description);
                product.SetShortLabel(device.ShortLabel);
                entry.Model = reference.Model = device.Model;
                reference.Manufacturer = device.Manufacturer;
                product.SetConsumption(device.Consumption);
                entry.Mounting = device.Mounting;
                entry.DinSize = device.DinSize;
                UpdateCategories(product, device.Categories);
                reference.Image = ProductImageHelper.GetBytesFromBitmapImage(device.DeviceImage);
                entry.Icon = new Icon { ImageSmall = ProductImageHelper.GetBytesFromBitmapImage(device.DeviceImageSmall), ImageMedium = ProductImageHelper.GetBytesFromBitmapImage(device.DeviceImageMedium), ImageLarge = ProductImageHelper.GetBytesFromBitmapImage(device.DeviceImageLarge) };

                // the channels and parameters are built again from the device (the product may come from the catalog)
                ((SModeProduct)product.Extension).Parameters.Clear();
                product.Parameters.Clear();
                product.Sections.First().Parameters.Clear();
                product.Channels.Clear();
                foreach (var channel in device.Channels.OrderBy(c => c.ChannelNb))
                {
                    // A general channel gets no product channel of its own: its parameters are
                    // created directly on the product.
                    if (channel.IsGeneralChannel)
                    {
                        channel.Parameters.ToList().ForEach(p => CreateParameter(product, p));
                        continue;
                    }

                    // Each channel gets its own channel type, whose id joins the product id and
                    // channel number, so product P's channel 3 yields "P_3". A direction with no
                    // case in GetFunctionDirection throws here.
                    var channelType = EtsProductCreationHelper.CreateChannelType($"{product.Id}_{channel.ChannelNb}", GetFunctionDirection(channel.Direction));
                    var productChannel = product.CreateChannel(channelType, channel.Label);
                    productChannel.IsVisibleByDefault = channel.Visible;
                    // The product channel's row and column are the device's values plus one, so a
                    // device channel at row 0, column 2 is placed at row 1, column 3.
                    productChannel.Row = channel.Row + 1;
                    productChannel.Col = channel.Col + 1;
                    foreach (var parameter in channel.Parameters)
                    {
                        // Every parameter is created on the channel type, but only configurable
                        // ones are mapped onto the product channel.
                        var created = CreateParameter(channelType, parameter);
                        if (parameter.EtsParameter.IsConfigurable)
                        {
                            productChannel.MapParameter(parameter.EtsParameter, created);
                        }
                    }

                    foreach (var dataPoint in channel.DataPoints)
                    {
                        var datapoint = channelType.CreateDatapoint(dataPoint.EtsDatapoint);
                        datapoint.SetLabel(dataPoint.Label);
                        datapoint.Flags = GetDatapointFlag(dataPoint.Type);
                        datapoint.MainCC = dataPoint.ConnectionCode;
                        productChannel.MapDatapoint(dataPoint.EtsDatapoint, datapoint);
                    }
                }

                return CreateModelFromProduct(device.Id, product, device, isDraft);
            }
            catch (Exception ex)
            {
                // Catches failures from every step, including those rethrown by
                // CreateModelFromProduct, so callers get null instead of an exception.
                logger.Error(ex, "Error while creating the model of device {0}.\n{1}", device.Label, ex);
                return null;
            }
        }

        private static Welsaria.Omega.Core.Library.Commons.Parameter CreateParameter(IWithParameters owner, Models.Parameter parameter)
        {
            var created = owner.CreateParameter(parameter.EtsParameter);
            created.SetLabel(parameter.Label);
            created.SetBasicLabel(parameter.BasicLabel);
            created.IsBasic = parameter.IsBasic;
            created.Order = parameter.Order;
            return created;
        }

        private static string CreateModelFromProduct(Guid deviceId, Product product, ThirdPartyDevice device, bool isDraft)
        {
            try
            {
                // The name joins the reference model and the device id, so model X1 gives
                // "X1_<device id>.zip". The file goes to the draft folder when isDraft is set, so
                // a draft and a final model of one device land in separate folders.
                var modelName = $"{product.References.First().Model}_{deviceId}.zip";
                var zipFile = Path.Combine(isDraft ? ConfigSettings.ThirdPartyDevicesDraftFolderPath : ConfigSettings.ThirdPartyDevicesFolderPath, modelName);
                LibraryManager.PersistProduct(product, zipFile, LibraryManager.Categories);
                SerializeDeviceAndZip(device, zipFile);
                return zipFile;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error while creating model from product {0}.\n{1}", product.Id, ex);
                // Logs and rethrows, so CreateModel's catch logs the failure a second time and
                // returns null.
                throw;
            }
        }

        private static FunctionDirection GetFunctionDirection(DirectionEnum direction)
        {
            switch (direction)
            {
                case DirectionEnum.Functional:
                    return FunctionDirection.Functional;
                case DirectionEnum.Input:
                    return FunctionDirection.Input;
                case DirectionEnum.Output:
                    return FunctionDirection.Output;
                default:
                    throw new NotSupportedException($"Function direction not supported: {direction}");
            }
        }

        private static DatapointFlag GetDatapointFlag(Flags flagType)
        {
            switch (flagType)
            {
                case Flags.Input:
                    return DatapointFlag.Input;
                case Flags.Output:
                    return DatapointFlag.Output;
                default:
                    throw new NotSupportedException($"Datapoint flag not supported: {flagType}");
            }
        }

        /// <summary>
        /// Makes the product's categories match the device's non-blank ones in place. For example,
        /// product {A, B, " "} with device {B, C} ends as {B, C}: A is removed as absent from the
        /// device list, the blank one as blank, B is kept and C is appended.
        /// </summary>
        private static void UpdateCategories(Product product, System.Collections.ObjectModel.ObservableCollection<string> categories)
        {
            // Iterates a snapshot so that removing entries does not disturb the enumeration.
            foreach (var cat in product.Categories.ToList())
            {
                if (!categories.Contains(cat))
                {
                    product.Categories.Remove(cat);
                }

                if (string.IsNullOrWhiteSpace(cat))
                {
                    product.Categories.Remove(cat);
                }
            }

            foreach (var c in categories)
            {
                if (!product.Categories.Contains(c) && !string.IsNullOrWhiteSpace(c))
                {
                    product.Categories.Add(c);
                }
            }
        }

        private static void SerializeDeviceAndZip(ThirdPartyDevice device, string zipFile)
        {
            var json = JsonConvert.SerializeObject(new ThirdPartyDeviceDto(device));
            // FileMode.Open requires the zip written by PersistProduct to exist already; Update
            // mode lets an entry be added to it in place.
            using (var stream = new FileStream(zipFile, FileMode.Open))
            {
                using (var zipStream = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Update))
                {
                    var file = zipStream.CreateEntry($"ets_device.json");
                    // Disposing the writer first flushes the JSON into the entry; disposing the
                    // archive afterwards writes the updated zip back to the file.
                    using (var streamWriter = new StreamWriter(file.Open()))
                    {
                        streamWriter.Write(json);
                    }
                }
            }
        }
    }
}
