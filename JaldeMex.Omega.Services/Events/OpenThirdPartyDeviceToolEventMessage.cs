/*
 * Event message carrying one CatalogProduct in Product, assigned after the parameterless
 * constructor runs.
 */
using Welsaria.Omega.Core.Library.Catalog;

namespace JaldeMex.Omega.Services.Events
{
    public class OpenThirdPartyDeviceToolEventMessage
    {
        public CatalogProduct Product { get; set; }
        public OpenThirdPartyDeviceToolEventMessage()
        {

        }
    }
}
