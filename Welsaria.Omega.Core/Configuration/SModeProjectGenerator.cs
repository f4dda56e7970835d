using System;
using System.Linq;
using System.Threading.Tasks;
using Welsaria.Omega.Core.Configuration.Ets;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Library.Products.SMode;
using Welsaria.Omega.Core.Library.SMode;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Configuration.SMode
{
    /// <summary>
    /// Puts a whole installation in the ETS project, named by the given strategies: its domains as building parts, its
    /// KNX S-Mode devices on their lines with their individual addresses and parameters, the group addresses of their
    /// links. Nothing is downloaded.
    /// </summary>
    public class SModeProjectGenerator
    {
        private readonly Installation installation;
        private readonly IDomainNamingStrategy domainNaming;
        private readonly IDeviceNamingStrategy deviceNaming;
        private readonly IGroupAddressNamingStrategy groupAddressNaming;
        private readonly IEtsProjectManager projectManager = EtsProjectManagerFactory.Create();

        public SModeProjectGenerator(Installation installation, IDomainNamingStrategy domainNaming, IDeviceNamingStrategy deviceNaming, IGroupAddressNamingStrategy groupAddressNaming)
        {
            this.installation = installation;
            this.domainNaming = domainNaming;
            this.deviceNaming = deviceNaming;
            this.groupAddressNaming = groupAddressNaming;
        }

        /// <summary>
        /// Replace the content of the ETS project by the installation
        /// </summary>
        public async Task GenerateAsync()
        {
            if (!await projectManager.IsAvailableAsync())
            {
                throw new InvalidOperationException("ETS is not available to build the project");
            }
            await projectManager.ClearAsync();

            foreach (var domain in installation.GetAllDomains())
            {
                await projectManager.AddBuildingPartAsync(domain.Id.ToString(), domainNaming.GetName(domain), SModeConfigurator.GetBuildingPartType(domain.DomainType), domain.Parent?.Id.ToString() ?? string.Empty);
            }

            foreach (var device in installation.GetBusDevices(BusType.TP).Where(d => d.Product.Extension is SModeProduct))
            {
                await SModeConfigurator.AddDeviceAsync(projectManager, device, deviceNaming.GetName(device), device.Domain.Id.ToString(), false, groupAddressNaming.GetName);
            }
        }
    }
}
