using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Toolkit;
using System.Collections.Generic;

namespace JaldeMex.Omega.UI.Panels.Domains
{
    /// <summary>
    /// This class represents the Floor view object used in UI. This class contains
    /// the information that the UI interface can handle. 
    /// </summary>
    public class OmegaFloor : NotifyPropertyChangedBase
    {

        /// <summary>
        /// Return or set the domain floor's name
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Return or set the floor;s identifier.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Get the floor domain
        /// </summary>
        public Domain Floor
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="domFloor">
        /// The floor domain object associated.
        /// </param>
        public OmegaFloor(Domain domFloor)
        {
            Floor = domFloor;
            if (Floor != null)
            {
                Name = Floor.Name;
                Id = Floor.Id;
            }
        }

        /// <summary>
        /// Gets all devices installed in the floor and its subdomains (power and bus devices).
        /// The list is built on the first call and reused afterwards.
        /// </summary>
        /// <returns>Returns the OmegaProduct list.</returns>
        public IList<OmegaProduct> GetAllProducts()
        {
            if (Floor == null)
            {
                return new List<OmegaProduct>();
            }

            if (products == null)
            {
                products = new List<OmegaProduct>();

                //get devices associated to Domain
                var deviceList = Floor.GetBusDevices(BusType.TP);
                if (deviceList.Count > 0)
                {
                    foreach (BusDevice busdevice in deviceList)
                    {
                        OmegaProduct omProd = new OmegaProduct(busdevice);
                        products.Add(omProd);
                    }
                }

                var powerDeviceList = Floor.GetPowerDevices();
                if (powerDeviceList.Count > 0)
                {
                    foreach (PowerDevice powerdevice in powerDeviceList)
                    {
                        OmegaProduct omProd = new OmegaProduct(powerdevice);
                        products.Add(omProd);
                    }
                }

                //Gets the subdomain devices using recursive functions
                var devList = DomainDesigner.GetAllChildren(Floor);

                foreach (Domain domain in devList)
                {
                    if (domain.GetBusDevices(BusType.TP).Count > 0)
                    {
                        foreach (BusDevice device in domain.GetBusDevices(BusType.TP))
                        {
                            OmegaProduct omProd = new OmegaProduct(device);
                            products.Add(omProd);
                        }
                    }
                    if (domain.GetPowerDevices().Count > 0)
                    {
                        foreach (PowerDevice powerdevice in domain.GetPowerDevices())
                        {
                            OmegaProduct omProd = new OmegaProduct(powerdevice);
                            products.Add(omProd);
                        }
                    }

                }
            }

            return products;
        }

        #region Private members
        private string name;
        private int id;
        private IList<OmegaProduct> products;
        #endregion
    }
}
