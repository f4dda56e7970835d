// Stand-in for the ETS 5 program (ETS is a host program this machine lacks): it opens an in-memory ETS project (named
// by the first argument), whose catalog holds the KNX products of the catalog that Omega reads, as ETS holds them once
// their manufacturers' product data are imported. Started by EtsLauncher (its argument: the add-in id), as ETS does with the add-in that the
// workspace names, it hands the project to Omega's add-in, whose services then serve it until the process is stopped.
// Started as the user starts ETS (no argument), it shows its window and calls Omega's add-in start with the project and
// that window: the Expert edition.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using JaldeMex.Omega.MainApplication;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.UnifiedCatalog;
using Welsaria.Omega.Core.Configuration.Ets;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.Products.SMode;

namespace Knx.Ets
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var project = new Project(args.Length > 0 ? args[0] : "Omega");
            ImportProducts(project);
            if (args.Length == 0)
            {
                var ets = new Thread(() => ShowAddIn(project));
                ets.SetApartmentState(ApartmentState.STA);
                ets.Start();
                ets.Join();
                return;
            }
            using (var addIn = new EtsServiceHost())
            {
                addIn.Start(project);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>ETS's window, with Omega's add-in started in it, until ETS's window closes.</summary>
        private static void ShowAddIn(Project project)
        {
            var application = new Application();
            var window = new Window { Title = "ETS5 - " + project.Name };
            window.Show();
            EtsAddIn.Start(project, window);
            application.Run(window);
        }

        /// <summary>
        /// ETS's product catalog: the KNX products of the catalog that Omega reads, each with the communication objects
        /// that its channels' datapoints are mapped to.
        /// </summary>
        private static void ImportProducts(Project project)
        {
            LibraryManager.LoadDirectory(ConfigSettings.DevicesCatalogFolderPath);
            foreach (var catalogProduct in LibraryManager.Catalog.Where(p => p.BusType == BusType.TP && !p.IsThirdParty))
            {
                var sMode = (SModeProduct)catalogProduct.Product.Extension;
                if (sMode.H2p == null)
                {
                    continue;
                }
                int manufacturerId = int.Parse(sMode.H2p.Substring(2, 4), NumberStyles.HexNumber);
                var manufacturer = project.Root.UnifiedManufacturers.FirstOrDefault(m => m.KnxManufacturerId == manufacturerId);
                if (manufacturer == null)
                {
                    manufacturer = new UnifiedManufacturer { Name = catalogProduct.References.FirstOrDefault()?.Manufacturer, KnxManufacturerId = manufacturerId };
                    project.Root.UnifiedManufacturers.Add(manufacturer);
                }
                var application = new ApplicationProgram();
                foreach (var mapping in catalogProduct.Product.Channels.SelectMany(c => ((SModeChannel)c.Extension).Datapoints))
                {
                    var code = mapping.Datapoint.MainCC;
                    string[] dpt = code.DPT.Split('.');
                    var comObject = new ComObjectRef
                    {
                        Number = uint.Parse(mapping.Sid),
                        Text = mapping.Channel.Label(),
                        FunctionText = mapping.Datapoint.Label(),
                        ObjectSize = (ComObjectSize)Array.IndexOf(new[] { 1, 2, 4, 8, 16, 32 }, code.Size),
                        WriteFlag = mapping.Datapoint.Flags == DatapointFlag.I,
                        TransmitFlag = mapping.Datapoint.Flags == DatapointFlag.O
                    };
                    comObject.DatapointTypes.Add(new DatapointSubtype { Parent = new DatapointType { Number = int.Parse(dpt[0]) }, Number = int.Parse(dpt[1]), Text = code.Label() });
                    application.ComObjectRefs.Add(comObject);
                }
                manufacturer.AllCatalogItems.Add(new UnifiedCatalogItem
                {
                    Id = sMode.H2p,
                    OrderNumber = sMode.OrderNumber,
                    ParentManufacturer = manufacturer,
                    Product = new Knx.Ets.Sdk.Product.Product
                    {
                        OrderNumber = sMode.OrderNumber,
                        Text = catalogProduct.Label(),
                        IsRailMounted = catalogProduct.Mounting == Mounting.DIN,
                        WidthInMillimeter = catalogProduct.DinSize * 18,
                        Parent = new Hardware { BusCurrent = catalogProduct.Consumption }
                    },
                    Hardware2Program = new Hardware2Program { Id = sMode.H2p, ApplicationProgram = application }
                });
            }
        }
    }
}
