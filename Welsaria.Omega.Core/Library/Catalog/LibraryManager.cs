using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ConnectionCodes;
using Welsaria.Omega.Core.Library.ParameterTypes;
using Welsaria.Omega.Core.Library.ProductCategories;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Library.Catalog
{
    /// <summary>
    /// Holds the library loaded from the catalog files: device products (the catalog), power products (loads),
    /// their categories, channel types, parameter types and connection codes.
    /// A library file is plain JSON (*.json), or a zip (*.zip) holding it as "library.json".
    /// </summary>
    public static class LibraryManager
    {
        public const string ZipEntryName = "library.json";

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };

        private static readonly List<Product> products = new List<Product>();
        private static readonly List<Product> powerProducts = new List<Product>();
        private static readonly List<ProductCategory> categories = new List<ProductCategory>();
        private static readonly List<ProductCategory> powerProductCategories = new List<ProductCategory>();
        private static readonly List<ConnectionCode> connectionCodes = new List<ConnectionCode>();
        private static readonly Dictionary<string, ChannelType> channelTypes = new Dictionary<string, ChannelType>();
        private static readonly Dictionary<string, ParameterType> parameterTypes = new Dictionary<string, ParameterType>();
        private static List<CatalogProduct> catalog = new List<CatalogProduct>();

        /// <summary>
        /// The catalog: every catalog entry of the device products.
        /// </summary>
        public static IEnumerable<CatalogProduct> Catalog => catalog;

        public static IEnumerable<Product> PowerProducts => powerProducts;

        public static IEnumerable<ProductCategory> Categories => categories;

        public static IEnumerable<ProductCategory> PowerProductCategories => powerProductCategories;

        public static IEnumerable<ConnectionCode> ConnectionCodes => connectionCodes;

        public static Product GetProduct(string productId)
        {
            return products.FirstOrDefault(p => p.Id == productId) ?? powerProducts.FirstOrDefault(p => p.Id == productId);
        }

        public static ChannelType GetChannelType(string id)
        {
            return id != null && channelTypes.TryGetValue(id, out ChannelType type) ? type : null;
        }

        public static ParameterType GetParameterType(string id)
        {
            return id != null && parameterTypes.TryGetValue(id, out ParameterType type) ? type : null;
        }

        public static void Clear()
        {
            products.Clear();
            powerProducts.Clear();
            categories.Clear();
            powerProductCategories.Clear();
            connectionCodes.Clear();
            channelTypes.Clear();
            parameterTypes.Clear();
            catalog = new List<CatalogProduct>();
        }

        /// <summary>
        /// Loads the device products of every library file of a folder.
        /// </summary>
        public static void LoadDirectory(string path)
        {
            foreach (var file in LibraryFiles(path))
                Load(ReadFile(file), products, categories);
        }

        /// <summary>
        /// Loads the global libraries of a folder: the power products (loads) and their categories.
        /// </summary>
        public static void LoadGlobalLibraries(string path)
        {
            foreach (var file in LibraryFiles(path))
                Load(ReadFile(file), powerProducts, powerProductCategories);
        }

        /// <summary>
        /// Loads the device products of one library file; a product loaded again replaces the one held.
        /// </summary>
        public static void LoadFile(string path)
        {
            Load(ReadFile(path), products, categories);
        }

        /// <summary>
        /// Writes a product, with the channel types, parameter types and categories it uses, to a zip library file.
        /// </summary>
        public static void PersistProduct(Product product, string zipFile, IEnumerable<ProductCategory> productCategories)
        {
            var channelTypesUsed = product.Channels.Select(c => c.Type).Where(t => t != null).Distinct().ToList();
            var parametersUsed = product.Parameters.Concat(channelTypesUsed.SelectMany(t => t.Parameters));
            var document = new LibraryDocument
            {
                Products = { product },
                ChannelTypes = channelTypesUsed,
                ParameterTypes = parametersUsed.Select(p => p.Type).Where(t => t != null).Distinct().ToList(),
                Categories = productCategories.Where(product.IsInCategory).ToList(),
                ConnectionCodes = channelTypesUsed.SelectMany(t => t.Datapoints).Select(d => d.MainCC).Where(cc => cc != null).Distinct().ToList()
            };

            var directory = Path.GetDirectoryName(zipFile);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            using (var stream = new FileStream(zipFile, FileMode.Create))
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry(ZipEntryName).Open()))
            {
                writer.Write(JsonConvert.SerializeObject(document, settings));
            }
        }

        private static IEnumerable<string> LibraryFiles(string path)
        {
            if (!Directory.Exists(path))
                return Enumerable.Empty<string>();
            return Directory.GetFiles(path, "*.json").Concat(Directory.GetFiles(path, "*.zip")).OrderBy(f => f, StringComparer.Ordinal);
        }

        private static LibraryDocument ReadFile(string path)
        {
            string json;
            if (string.Equals(Path.GetExtension(path), ".zip", StringComparison.OrdinalIgnoreCase))
            {
                using (var zip = ZipFile.OpenRead(path))
                {
                    var entry = zip.GetEntry(ZipEntryName) ?? throw new InvalidDataException($"No {ZipEntryName} in {path}");
                    using (var reader = new StreamReader(entry.Open()))
                        json = reader.ReadToEnd();
                }
            }
            else
            {
                json = File.ReadAllText(path);
            }
            return JsonConvert.DeserializeObject<LibraryDocument>(json, settings) ?? new LibraryDocument();
        }

        private static void Load(LibraryDocument document, List<Product> productList, List<ProductCategory> categoryList)
        {
            // the first file that gives an id keeps it for what refers to it from other files
            connectionCodes.AddRange(document.ConnectionCodes.Where(cc => connectionCodes.All(c => c.Id != cc.Id)));
            foreach (var type in document.ParameterTypes)
            {
                if (!parameterTypes.ContainsKey(type.Id))
                    parameterTypes.Add(type.Id, type);
            }
            foreach (var type in document.ChannelTypes)
            {
                type.Link();
                if (!channelTypes.ContainsKey(type.Id))
                    channelTypes.Add(type.Id, type);
            }
            foreach (var category in document.Categories)
            {
                categoryList.RemoveAll(c => c.Id == category.Id);
                categoryList.Add(category);
            }
            // what a file refers to by id is first taken from the file itself: ids of user devices may repeat the catalog's
            foreach (var parameter in document.Products.SelectMany(p => p.Parameters).Concat(document.ChannelTypes.SelectMany(t => t.Parameters)))
            {
                var type = document.ParameterTypes.FirstOrDefault(t => t.Id == parameter.TypeId);
                if (type != null)
                    parameter.Type = type;
            }
            foreach (var channel in document.Products.SelectMany(p => p.Channels))
            {
                var type = document.ChannelTypes.FirstOrDefault(t => t.Id == channel.TypeId);
                if (type != null)
                    channel.Type = type;
            }
            foreach (var product in document.Products)
            {
                product.Link();
                productList.RemoveAll(p => p.Id == product.Id);
                productList.Add(product);
            }
            catalog = products.SelectMany(p => p.CatalogEntries.Select(e => new CatalogProduct(p, e))).ToList();
        }
    }
}
