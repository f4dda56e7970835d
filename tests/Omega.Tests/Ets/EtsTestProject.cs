using System;
using System.Threading.Tasks;
using System.Linq;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Common.Types.Strategies;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.UnifiedCatalog;
using Welsaria.Omega.Core.Configuration.Ets;

namespace Omega.Tests.Ets
{
    /// <summary>An in-memory ETS project whose catalog holds two switch actuators of one manufacturer.</summary>
    internal static class EtsTestProject
    {
        public const string H2P = "M-0064_H-0001-1_HP-0001-01-A0B1";

        public static Project Create()
        {
            var project = new Project("Test");
            var manufacturer = new UnifiedManufacturer { Name = "Maker", KnxManufacturerId = 0x64 };
            manufacturer.AllCatalogItems.Add(Item(manufacturer, H2P, "SW-1"));
            manufacturer.AllCatalogItems.Add(Item(manufacturer, "M-0064_H-0001-1_HP-0001-01-A0B2", "SW-2"));
            project.Root.UnifiedManufacturers.Add(manufacturer);
            project.Root.OnlineOperationStepDelay = 1;
            EtsServiceFactory.SetEtsProject(project);
            return project;
        }

        /// <summary>Adds a device of the first switch actuator to the project's installation.</summary>
        public static Device AddDevice(Project project)
        {
            return project.DefaultInstallation.AllDevices.Add(project.Root.UnifiedManufacturers[0].AllCatalogItems[0], 1, AddressAllocations.ASCENDING, 1).Single();
        }

        private static UnifiedCatalogItem Item(UnifiedManufacturer manufacturer, string h2p, string orderNumber)
        {
            var app = new ApplicationProgram { ApplicationNumber = 0xA0B1, ApplicationVersion = 0x12, MaskVersion = 0x07B0 };
            var mode = new ParameterTypeRestriction { Id = "M-0064_A-A0B1-12_PT-Mode", Name = "Mode" };
            mode.Enumerations.Add(new TypeRestrictionEnumeration { Text = "Off", Value = 0, DisplayOrder = 1 });
            mode.Enumerations.Add(new TypeRestrictionEnumeration { Text = "On", Value = 2, DisplayOrder = 2 });
            app.ParameterRefs.Add(new ParameterRef
            {
                Id = "M-0064_A-A0B1-12_P-1_R-1",
                Text = "Mode",
                Parameter = new Parameter { Id = "M-0064_A-A0B1-12_P-1", ParameterType = mode, Value = 0u }
            });
            app.ParameterRefs.Add(new ParameterRef
            {
                Id = "M-0064_A-A0B1-12_P-2_R-1",
                Text = "Delay",
                Parameter = new Parameter
                {
                    Id = "M-0064_A-A0B1-12_P-2",
                    ParameterType = new ParameterTypeNumber { Id = "M-0064_A-A0B1-12_PT-Delay", Name = "Delay", NumberType = NumberTypes.UnsignedInteger, MinInclusive = 0, MaxInclusive = 60 },
                    Value = 0u
                }
            });
            var switching = new DatapointSubtype { Parent = new DatapointType { Number = 1, Text = "1-bit" }, Number = 1, Text = "switch" };
            var onOff = new ComObjectRef { Number = 0, Text = "Output", FunctionText = "Switch", ObjectSize = ComObjectSize.Size1Bit, WriteFlag = true };
            onOff.DatapointTypes.Add(switching);
            app.ComObjectRefs.Add(onOff);
            return new UnifiedCatalogItem
            {
                Id = h2p,
                OrderNumber = orderNumber,
                ParentManufacturer = manufacturer,
                Product = new Product { OrderNumber = orderNumber, Text = "Switch actuator " + orderNumber, Parent = new Hardware { BusCurrent = 10 } },
                Hardware2Program = new Hardware2Program { Id = h2p, ApplicationProgram = app }
            };
        }

        /// <summary>Waits until the pending download or unload ends, and gives how it ended.</summary>
        public static async Task<DownloadTerminationState> WaitForEndAsync(IEtsProjectManager manager)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            DownloadTerminationState state;
            while ((state = await manager.GetConfigurationTerminationStateAsync()) == DownloadTerminationState.Running && DateTime.Now < end)
            {
                await Task.Delay(10);
            }
            return state;
        }
    }
}
