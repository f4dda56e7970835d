/*
 * Wraps a PowerDevice as a catalog item. The constructor copies the device name into Name, Model
 * and Label, builds a parent label from the device's domain for SmallLabel, and fills DataPoints.
 * GetDatapoints can be called again later to refresh that list in place. CompareTo lets lists of
 * these items sort by name through ComparerHelper.CompareStringsWithDigit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Library.ChannelTypes;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Panels.Actuators
{
    public class LoadsProductViewModel : CatalogProductViewModel, IComparable
    {
        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        private PowerDevice load;
        public PowerDevice Load
        {
            get { return load; }
            set { load = value; OnPropertyChanged("Load"); }
        }

        private string parentName;
        public string ParentName
        {
            get { return parentName; }
            set { parentName = value; OnPropertyChanged("ParentName"); }
        }

        private ObservableCollection<string> dataPoints;
        public ObservableCollection<string> DataPoints
        {
            get { return dataPoints; }
            set { dataPoints = value; OnPropertyChanged("DataPoints"); }
        }

        public LoadsProductViewModel(PowerDevice load)
            : base(load.Product)
        {
            this.name = load.Name;
            this.Load = load;
            // Unit gives parent name plus unit name, for example parent "B" and unit "12" give "B
            // 12". A module with a grandparent uses the grandparent's name plus the module name. A
            // floor uses its own name. Any other case leaves ParentName null, so SmallLabel is
            // null too.
            if (load.Domain.DomainType == DomainType.Unit)
            {
                ParentName = load.Domain.Parent.Name + " " + load.Domain.Name;;
            }
            else if (load.Domain.DomainType == DomainType.Module && load.Domain.Parent.Parent != null)
            {
                ParentName = load.Domain.Parent.Parent.Name + " " + load.Domain.Name;
            }
            else if (load.Domain.DomainType == DomainType.Floor)
            {
                ParentName = load.Domain.Name;
            }
            this.Model = name;
            this.Label = name;
            // Reads the field that the ParentName setter above assigned.
            this.SmallLabel = parentName;
            this.DataPoints = new ObservableCollection<string>();
            

            this.GetDatapoints();

        }

        public void GetDatapoints()
        {
            // Clears and refills the same collection rather than replacing it, so bindings to
            // DataPoints see the change.
            this.DataPoints.Clear();

            // Lists the abbreviation of each data point's MainCC, sorted by Order. A null load
            // yields null here, which the next check turns into an empty list.
            var points = load?.GetDatapoints()
                .OrderBy(d => d.Order)
                .Select(d => d.MainCC.Abbrev)
                .ToList();

            if (points == null)
                points = new List<string>();

            foreach (var point in points)
            {
                this.DataPoints.Add(point);
            }
        }

        public int CompareTo(object obj)
        {
            // obj must be a LoadsProductViewModel; the cast throws InvalidCastException for any
            // other type.
            LoadsProductViewModel p = (LoadsProductViewModel)obj;
            return ComparerHelper.CompareStringsWithDigit(Name, p.Name);
        }
    }
}
