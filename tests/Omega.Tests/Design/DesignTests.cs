using System;
using System.Linq;
using System.Windows;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.UI.Design;
using JaldeMex.Omega.UI.Design.Catalog;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Omega.Tests.Topology;
using Xunit;

namespace Omega.Tests.Design
{
    /// <summary>
    /// The design tab through its view models (catalogs, zones, links), on the project and sample catalog of TopologyProject.
    /// Under Mono, FloorViewModel, ProductIconRepresentation (so any ProductViewModel), ChannelItemViewModel and
    /// FloorInformationViewModel can't be loaded (fields of PresentationCore image types), nor DesignViewModel (it holds an
    /// ObservableCollection of FloorViewModel): floors, placement, copy/paste, product parameters and group-address
    /// management are not reached here.
    /// </summary>
    public class DesignTests : IDisposable
    {
        private readonly TopologyProject project = new TopologyProject();

        public void Dispose()
        {
            project.Dispose();
        }

        [Fact]
        public void LinkIsShownWhenOneOfItsChannelsIsInACheckedCategory()
        {
            var floor = DomainDesigner.CreateChild(project.Building, "F");
            var light = DomainDesigner.CreatePowerDevice(floor, LibraryManager.PowerProducts.Single(p => p.Id == "LOAD-LIGHT"), "light");
            var lightChannel = new ChannelViewModel(light, null);
            Assert.Equal("Lighting", lightChannel.BusinessCat);

            var link = new LinkViewModel();
            link.Members.Add(lightChannel);
            Assert.True(link.FilterLink(new[] { "Lighting" }));
            Assert.False(link.FilterLink(new[] { "Shutters", "other" }));
            Assert.False(link.CanShow);

            // a link of channels without category shows under "other" only
            var virtualDevice = DomainDesigner.CreateBusDevice(floor, TopologyProject.Product("VIRTUAL-SWITCH"), "v");
            var other = new LinkViewModel();
            other.Members.Add(new ChannelViewModel(virtualDevice.GetFunctions().First(), null));
            Assert.False(other.FilterLink(new[] { "Lighting" }));
            Assert.True(other.FilterLink(new[] { "other" }));
        }

        [Fact]
        public void MultifloorLinkNamesFollowTheHighestNumberOfTheBuilding()
        {
            var building = project.Building;
            string label = Resources_Design.multifloorLinkNodeLabel;
            Assert.Equal(label + " 1", LinkHelper.ComputeNextMultifloorLinkName(building));

            LinkDesigner.CreateLink(building, label + " 1");
            LinkDesigner.CreateLink(building, label + " 7");
            LinkDesigner.CreateLink(building, "Link");
            LinkDesigner.CreateLink(building, label);
            Assert.Equal(label + " 8", LinkHelper.ComputeNextMultifloorLinkName(building));
        }

        [Fact]
        public void ZonesReadTheirShapeAndProductsArePlacedByPointInPolygon()
        {
            var floor = DomainDesigner.CreateChild(project.Building, "F");
            var room = DomainDesigner.CreateChild(floor, "Room");
            room.Shape = "poly|0,0;100,0;100,50;50,100;0,100";
            var corner = DomainDesigner.CreateChild(room, "Corner");
            corner.Shape = "rect|0,0;20,0;20,20;0,20";

            var zone = new ZoneViewModel(room);
            zone.UpdateZone(null, true);
            var subZone = new ZoneViewModel(corner);
            subZone.UpdateZone(null, true);

            Assert.Equal(ZoneType.Zone, zone.Type);
            Assert.Equal(ZoneShapeType.Polygon, zone.ShapeType);
            Assert.Equal(5, zone.Points.Count);
            Assert.Equal(ZoneType.SubZone, subZone.Type);
            Assert.Equal(ZoneShapeType.Rectangle, subZone.ShapeType);
            Assert.Equal(20, subZone.Width);
            Assert.Equal(20, subZone.Height);

            Assert.True(DesignZoneHelper.PointCollectionContainsPoint(zone.Points, new Point(10, 90)));
            Assert.False(DesignZoneHelper.PointCollectionContainsPoint(zone.Points, new Point(95, 80)));   // in the cut-off corner
            Assert.True(DesignZoneHelper.PointCollectionContainsPoint(subZone.Points, new Point(15, 5)));
            Assert.True(DesignZoneHelper.PointCollectionsOverlap(zone.Points, subZone.Points));
            Assert.False(DesignZoneHelper.PointCollectionsOverlap(subZone.Points, new[] { new Point(60, 60), new Point(70, 60), new Point(70, 70) }));
            // crossing only the closing edge of the zone; an open line has no closing edge
            var across = new[] { new Point(-10, 40), new Point(10, 40), new Point(10, 60), new Point(-10, 60) };
            Assert.True(DesignZoneHelper.PointCollectionsOverlap(across, zone.Points));
            Assert.False(DesignZoneHelper.PointCollectionsOverlap(across, zone.Points, false));
        }

        [Fact]
        public void ZoneWithAPolygonTagAndNoPointsHasNoPoints()
        {
            var room = DomainDesigner.CreateChild(DomainDesigner.CreateChild(project.Building, "F"), "Room");
            room.Shape = "poly";
            var zone = new ZoneViewModel(room);
            zone.UpdateZone(null, true);
            Assert.Equal(ZoneShapeType.Polygon, zone.ShapeType);
            Assert.Empty(zone.Points);
        }

        [Fact]
        public void APolygonWhoseLastVertexRepeatsTheFirstIsSavedWithAllItsSeparators()
        {
            var room = DomainDesigner.CreateChild(DomainDesigner.CreateChild(project.Building, "F"), "Room");
            room.Shape = "poly|0,0;100,0;100,100;0,0";
            var zone = new ZoneViewModel(room);
            zone.UpdateZone(null, true);
            zone.UpdatePointsCollection();
            Assert.Equal("poly|0,0;100,0;100,100;0,0", room.Shape);
        }

        [Fact]
        public void CatalogsListDevicesLoadsAndVirtualDevicesAndFilterThem()
        {
            var devices = new DeviceCatalogViewModel(project.Installation);
            var loads = new LoadCatalogViewModel(project.Installation);
            var virtualDevices = new VirtualDeviceCatalogViewModel(project.Installation);

            Assert.Contains(devices.Products, p => p.DeviceModel?.ProductId == "MTN6215-0310");
            Assert.DoesNotContain(devices.Products, p => p.DeviceModel?.BusType == BusType.VIRTUAL);
            Assert.Equal(new[] { "VIRTUAL-SWITCH" }, virtualDevices.Products.Select(p => p.DeviceModel.ProductId));
            Assert.Equal(CountryCatalog.Instance.CatalogPower.Select(p => p.Id).OrderBy(i => i), loads.Products.Select(p => p.LoadModel.Id).OrderBy(i => i));

            int all = devices.Products.Count;
            devices.SearchString = "MTN6215";
            Assert.All(devices.Products, p => Assert.Contains("MTN6215", p.Model));
            var filter = devices.ComboFilters.First(f => f.PossibleItems.Count() > 2);
            filter.SelectedItem = filter.PossibleItems.ElementAt(1);
            Assert.True(devices.Products.Count < all);
            Assert.NotEmpty(devices.ActivatedFilters);

            devices.ResetFiltersCommand.Execute(null);
            Assert.Equal(all, devices.Products.Count);
            Assert.Empty(devices.ActivatedFilters);
        }
    }
}
