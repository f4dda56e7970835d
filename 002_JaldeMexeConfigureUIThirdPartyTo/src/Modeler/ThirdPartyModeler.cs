using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NLog;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Commons;
using JaldeMex.Omega.UI.ThirdPartyTool.Resources;
using Welsaria.Omega.Core.Library.Products;

namespace JaldeMex.Omega.UI.ThirdPartyTool.Modeler
{
    public class ThirdPartyModeler
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        public static int DraftAttempt = 0;

        private static string CreateModelFromProduct(Guid deviceId, Product product, ThirdPartyDevice device, bool isDraft)
        {
            try
            {
                var modelName = $"{product.References.First().Model}_{deviceId}.zip";
                var zipFile = Path.Combine(isDraft ? ConfigSettings.ThirdPartyDevicesDraftFolderPath : ConfigSettings.ThirdPartyDevicesFolderPath, modelName);
                LibraryManager.PersistProduct(product, zipFile, LibraryManager.Categories);
                SerializeDeviceAndZip(device, zipFile);
                return zipFile;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error while creating model from product {0}.\n{1}", product.Id, ex);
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

        private static void UpdateCategories(Product product, System.Collections.ObjectModel.ObservableCollection<string> categories)
        {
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
            using (var stream = new FileStream(zipFile, FileMode.Open))
            {
                using (var zipStream = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Update))
                {
                    var file = zipStream.CreateEntry($"ets_device.json");
                    using (var streamWriter = new StreamWriter(file.Open()))
                    {
                        streamWriter.Write(json);
                    }
                }
            }
        }
    }
}
