/*
 * Keeps an in-memory KNX topology tree of 16 areas, each with 16 lines of 4 segments, mirrors it
 * from the core installation, and edits both together as devices are placed or removed.
 * GetDevicesFromCore splits TP bus devices into associated and not-associated lists.
 * UpdateTopologyFromCore rebuilds KnxAreas and links the participants, power supplies, couplers
 * and repeaters it finds in the core. CleanTopology then deletes infrastructure left without
 * participants, and these three calls must run in that order. AddDeviceToSegment and
 * RemoveDeviceFromSegment change a device's individual address, then run a verification chain
 * chosen by the project's topology type; it creates or deletes core lines, couplers, routers,
 * repeaters and power supplies before ComputeTopologyConsumption recomputes every segment's load.
 * All state is static and shared, and the catalog power supply lookup is cached until the tree is
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.Services.KnxTopology.Exceptions;
using JaldeMex.Omega.Services.KnxTopology.Models;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Services.ProjectManagement;
using NLog;
using JaldeMex.Omega.Services.Resources;
using JaldeMex.Omega.Common.Controls.Toaster;
using JaldeMex.Omega.CommonProtocol;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.AppSettings;

namespace JaldeMex.Omega.Services.KnxTopology
{
    /// <summary>
    /// Provides the KNX Topology function of Omega 
    /// </summary>
    public static class KnxTopologyManager
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Evaluated on every access, so it follows whichever project ProjectManagerService
        /// currently holds rather than the one open when the class was first used.
        /// </summary>
        static Installation installation => ProjectManagerService.CurrentProject.Installation;
        /// <summary>
        /// Cache of non-deprecated TP1 power supply catalog products keyed by rated power.
        /// GetPowerSupply fills it lazily, and Initialization resets it to null so the next lookup
        /// re-reads the catalog.
        /// </summary>
        private static Dictionary<double, CatalogProduct> powerSupplies;
        /// <summary>
        /// Limits for ComputeElectricianKnxTopology: it gives up when the project has 64 or more
        /// devices, or when their summed consumption is above 640.
        /// </summary>
        public const int ElectricianMaxDevices = 64;
        public const int ElectricianMaxPower = 640;
        /// <summary>
        /// SegmentMaxPowerConso bounds a segment's load in ComputeElectricianKnxTopology,
        /// AddDeviceToSegment and MoveDevicesFromSeg1IfRequired. SegmentMaxDevices is compared only
        /// with the device count of segment 1.1.1.
        /// </summary>
        public const int SegmentMaxPowerConso = 640;
        public const int SegmentMaxDevices = 64;
        /// <summary>
        /// AddDeviceToSegment compares the line's TP device count with this value for equality
        /// before adding a device.
        /// </summary>
        public const int LineMaxDevices = 255;
        /// <summary>
        /// Shape of KnxAreas: area and line indexes run from 0 to 15. Segment Ids run from 1 to 4
        /// because the segment loop in Initialization starts at 1, so segment n is always stored at
        /// Segments[n - 1].
        /// </summary>
        public const int MaxAreas = 16;
        public const int MaxLines = 16;
        public const int MaxSegments = 5;

        // Representation as an arborescent list
        // The first "Area" corresponds to the backbone area
        // The rest of the Areas corresponds to the participant areas
        public static List<KnxArea> KnxAreas;

        // List of associated devices
        public static List<KnxDevice> AssociatedDevices;

        // List of not associated devices
        public static List<KnxDevice> NotAssociatedDevices;

        // Toaster event from the KnxTopologyManager
        public static EventHandler<NotificationToasterEventArgs> ToasterEvent;

        /// <summary>
        ///     Executes the computation of the KNX topology - Specific method for electricians
        /// </summary>
        public static void ExecuteElectricianTopology()
        {
            // Order matters: UpdateSegmentFromCore only links devices already present in
            // AssociatedDevices, and cleaning and computing both read the KnxAreas tree that
            // UpdateTopologyFromCore builds.
            GetDevicesFromCore();
            UpdateTopologyFromCore();
            CleanTopology();
            ComputeElectricianKnxTopology();
            // Published once the topology and device lists are final, so listeners recount devices
            // from the new state.
            EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
        }

        /// <summary>
        ///     Refreshes the KNX topology
        /// </summary>
        public static void RefreshIntegratorTopology()
        {
            // Same rebuild as the electrician path but without automatic placement, so
            // not-associated devices stay unplaced.
            GetDevicesFromCore();
            UpdateTopologyFromCore();
            CleanTopology();
            EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
        }

        /// <summary>
        ///     Method returning the number of devices in the project
        /// </summary>
        /// <returns>The number of devices in the project</returns>
        public static int GetNumberOfDevices()
        {
            // Both lists stay null until GetDevicesFromCore runs, so before that the project
            // reports 0 devices instead of failing.
            if (AssociatedDevices != null && NotAssociatedDevices != null)
                return AssociatedDevices.Count + NotAssociatedDevices.Count;
            return 0;
        }

        /// <summary>
        ///     Method returning the required power supply to power all the devices of the project
        /// </summary>
        /// <returns>The required power supply</returns>
        public static double GetRequiredPowerSupply()
        {
            // Unlike GetNumberOfDevices there is no null check here, so GetDevicesFromCore must
            // already have filled both lists. The result is the catalog consumption of every
            // listed device, placed or not.
            return NotAssociatedDevices.Sum(d => d.BusDevice.CatalogProduct.Consumption) +
                   AssociatedDevices.Sum(d => d.BusDevice.CatalogProduct.Consumption);
        }
        /// <summary>
        ///     Counts the devices that are NOT associated to the KNX topology among the TP1 Actuators and the
        ///     10/100BT Ethernet port (sensors do not take part of the KNX topology)
        /// </summary>
        /// <returns>The number of devices NOT associated to the KNX topology</returns>
        public static int GetNumberOfNotAssociatedDevices()
        {
            // Counts from the core instead of the cached lists, over Room, Zone, Subdomain and
            // Distribution domains of the first building. A device counts when its line address
            // and individual address are both 0, and each TP device is cast to SModeDevice.
            return installation.GetBuildings().First().GetAllChildren()
                .Where(domain => domain.DomainType == DomainType.Room || domain.DomainType == DomainType.Zone || domain.DomainType == DomainType.Subdomain || domain.DomainType == DomainType.Distribution)
                .Sum(domain => domain.GetBusDevices(BusType.TP)
                    .Count(b => ((SModeDevice) b.PhysicalDevice).Line.Address == 0 && ((SModeDevice) b.PhysicalDevice).Ia == 0));
        }

        /// <summary>
        /// Get the devices from the core and adds them to the NotAssociatedDevices list if they need to be associated to the topology or to the AssociatedDevices list if they don't
        /// </summary>
        /// This method SHALL be called before any computing is done!
        public static void GetDevicesFromCore()
        {
            // Fresh lists on every call, so KnxDevice wrappers from an earlier run are dropped and
            // every device is classified again from the core.
            AssociatedDevices = new List<KnxDevice>();
            NotAssociatedDevices = new List<KnxDevice>();
            foreach (Domain domain in DomainDesigner.GetAllChildren(installation.GetBuildings().First()))
            {
                // IP and Travelling domains are scanned here as well as room-like domains.
                // Distribution domains are handled separately because they also hold
                // infrastructure.
                switch (domain.DomainType)
                {
                    case DomainType.Room:
                    case DomainType.Zone:
                    case DomainType.Subdomain:
                    case DomainType.IP:
                    case DomainType.Travelling:
                        {
                            foreach (BusDevice device in domain.GetBusDevices(BusType.TP))
                            {
                                SModeDevice smodeDevice = (SModeDevice)device.PhysicalDevice;
                                // A device counts as not associated only when both its line
                                // address and individual address are 0. RemoveDeviceFromSegment
                                // and RemoveDevicesFromArea0 create exactly this state by moving
                                // devices to the line with address 0 at individual address 0.
                                if(smodeDevice.Line.Address == 0 && smodeDevice.Ia == 0)
                                {
                                    // A not-associated device still marked as segment 1 is
                                    // re-registered through UpdateIA on segment 4 with address 0,
                                    // the same segment and address RemoveDeviceFromSegment uses.
                                    if(smodeDevice.Segment == 1)
                                    {
                                        SModeDeviceDesigner.UpdateIA(device, smodeDevice.Line, 4, 0);
                                    }
                                    // Devices from room-like domains are wrapped as
                                    // KnxDeviceType.Device, while distribution devices below
                                    // become Actuator.
                                    NotAssociatedDevices.Add(new KnxDevice(device.Name, KnxDeviceType.Device, device));
                                } else
                                {
                                    AssociatedDevices.Add(new KnxDevice(device.Name, KnxDeviceType.Device, device));
                                }
                            }
                            break;
                        }
                    case DomainType.Distribution:
                        {
                            foreach (BusDevice device in domain.GetBusDevices(BusType.TP))
                            {
                                // Power supplies, line couplers and IP couplers in the panel are
                                // topology infrastructure, not participants. They are skipped here
                                // and linked later by UpdateTopologyFromCore and
                                // UpdateSegmentFromCore.
                                if (device.BusType != BusType.TP1_POWER_SUPPLY
                                    && !BusDeviceDesigner.IsLineCoupler(device) && !BusDeviceDesigner.IsIpCoupler(device))
                                {
                                    SModeDevice smodeDevice = (SModeDevice) device.PhysicalDevice;
                                    if (smodeDevice.Line.Address == 0 && smodeDevice.Ia == 0)
                                    {
                                        if(smodeDevice.Segment == 1)
                                        {
                                            SModeDeviceDesigner.UpdateIA(device, smodeDevice.Line, 4, 0);
                                        }
                                        NotAssociatedDevices.Add(new KnxDevice(device.Name, KnxDeviceType.Actuator, device));
                                    } else
                                    {
                                        AssociatedDevices.Add(new KnxDevice(device.Name, KnxDeviceType.Actuator, device));
                                    }
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        ///     Start all the Knx topology with actual topology from the core
        /// </summary>
        static void Initialization()
        {
            //Initialize KnxAreas structure
            KnxAreas = new List<KnxArea>();
            // Clearing the cache here makes the next GetPowerSupply call rebuild it from the
            // current country catalog.
            powerSupplies = null;

            for (int areaID = 0; areaID < MaxAreas; areaID++)
            {
                KnxArea knxArea = new KnxArea(areaID);

                for (int lineID = 0; lineID < MaxLines; lineID++)
                {
                    KnxLine knxLine = new KnxLine(lineID);
                    knxArea.Lines.Add(knxLine);

                    // Starts at 1 so segment Ids match the numbering used by the core, which gives
                    // 4 segments per line.
                    for (int segID = 1; segID < MaxSegments; segID++)
                    {
                        KnxSegment knxSegment = new KnxSegment(segID);
                        knxLine.Segments.Add(knxSegment);
                    }
                }

                KnxAreas.Add(knxArea);
            }
        }

        /// <summary>
        ///     Build the KnxAreas structure from the actual topology
        /// </summary>
        public static void UpdateTopologyFromCore()
        {
            // Rebuilds the whole empty tree first, so anything not found in the core below ends up
            // with null devices, couplers and power supplies.
            Initialization();

            for (int areaID = 0; areaID < MaxAreas; areaID++)
            {
                if (areaID == 0)
                {
                    UpdateLineFromCore(areaID, 0);
                    IReadOnlyCollection<BusDevice> devices = KnxAreas[areaID].Lines[0].LineModel?.GetDevices();
                    if (devices?.Count > 0)
                    {
                        BusDevice powerSupply = devices.FirstOrDefault(d => d.BusType == BusType.TP1_POWER_SUPPLY);
                        if(powerSupply != null)
                        {
                            // Infrastructure found in the core is moved into the first
                            // Distribution domain, when one exists, before being wrapped.
                            MoveToPanelDomainIfNeeded(powerSupply);
                            KnxDevice knxPowerSupply = new KnxDevice(powerSupply.Name, KnxDeviceType.PowerSupply, powerSupply);
                            KnxAreas[areaID].PowerSupply = knxPowerSupply;
                        }
                    }

                    UpdateSegmentFromCore(areaID, 0, 1); //There's only one segment for the backbone area
                }
                else
                {                    
                    // For areas 1 to 15 every line is read. A line whose core model is missing or
                    // has no devices keeps its empty segments.
                    for (int lineID = 0; lineID < MaxLines; lineID++)
                    {
                        UpdateLineFromCore(areaID, lineID);

                        IReadOnlyCollection<BusDevice> devices = KnxAreas[areaID].Lines[lineID].LineModel?.GetDevices();
                        if (devices?.Count > 0)
                        {
                            if (lineID == 0)
                            {
                                // Line 0 is the backbone line -> Power supply + Couplers only
                                foreach (BusDevice device in devices)
                                {
                                    if (device.BusType == BusType.TP1_POWER_SUPPLY)
                                    {
                                        MoveToPanelDomainIfNeeded(device);
                                        KnxDevice powerSupply = new KnxDevice(device.Name, KnxDeviceType.PowerSupply, device);
                                        KnxAreas[areaID].Lines[lineID].PowerSupply = powerSupply;
                                    }

                                    if (BusDeviceDesigner.IsLineCoupler(device) || BusDeviceDesigner.IsIpCoupler(device))
                                    {
                                        MoveToPanelDomainIfNeeded(device);
                                        // The same slot holds either device type. IsLineCoupler
                                        // selects Coupler, and anything else that passed the IP
                                        // coupler check becomes Router.
                                        KnxDeviceType couplerDeviceType = BusDeviceDesigner.IsLineCoupler(device)
                                            ? KnxDeviceType.Coupler
                                            : KnxDeviceType.Router;
                                        KnxDevice coupler = new KnxDevice(device.Name, couplerDeviceType, device);
                                        KnxAreas[areaID].LineCoupler = coupler;
                                    }
                                }
                                UpdateSegmentFromCore(areaID, lineID, 1);
                            }
                            else
                            {
                                foreach (BusDevice device in devices)
                                {
                                    if (BusDeviceDesigner.IsLineCoupler(device) || BusDeviceDesigner.IsIpCoupler(device))
                                    {
                                        SModeDevice sModeDevice = (SModeDevice)device.PhysicalDevice;
                                        // Repeaters also sit in segment 1 of their line but carry
                                        // a non-zero individual address from CreateCoreRepeater,
                                        // so the IA 0 test separates the line coupler from them.
                                        if(sModeDevice.Segment == 1)
                                        {
                                            if (sModeDevice.Ia == 0)
                                            {
                                                // In case of TP V2:
                                                // A Segment 1 coupler with no PA indicates the coupler of the line
                                                MoveToPanelDomainIfNeeded(device);
                                                KnxDeviceType couplerDeviceType = BusDeviceDesigner.IsLineCoupler(device)
                                                    ? KnxDeviceType.Coupler
                                                    : KnxDeviceType.Router;
                                                KnxDevice coupler = new KnxDevice(device.Name, couplerDeviceType, device);
                                                KnxAreas[areaID].Lines[lineID].LineCoupler = coupler;
                                            }
                                        }                                        
                                    }
                                }

                                // Iteration on all the segments of the current line
                                for (int segID = 1; segID < MaxSegments; segID++)
                                {
                                    // Segments 1 to 4 are read in order, so repeaters named after
                                    // higher segments are linked while segment 1 is read.
                                    UpdateSegmentFromCore(areaID, lineID, segID);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Update a Line of the KnxAreas structure based on Line from the core
        /// </summary>
        /// <param name="area"></param>
        /// <param name="line"></param>
        static void UpdateLineFromCore(int area, int line)
        {
            // Builds the "area.line" text, for example "1.2", and converts it with
            // LineDesigner.StringToAddress to the numeric line address stored in the core.
            int decAddress = LineDesigner.StringToAddress(area + "." + line);

            // Null when the core has no line at that address. Later code uses a null LineModel to
            // mean the line does not exist yet.
            KnxAreas[area].Lines[line].LineModel = installation.GetLines().FirstOrDefault(l => l.Address == decAddress);
        }

        /// <summary>
        ///     Create a Line in the core, and update the line in KnxAreas
        /// </summary>
        /// <param name="area"></param>
        /// <param name="line"></param>
        static void CreateCoreLine(int area, int line)
        {
            // Same address conversion as UpdateLineFromCore, so the created line can be found by
            // it on the next rebuild.
            int decAddress = LineDesigner.StringToAddress(area + "." + line);

            EnumKnxTopologyType projectTopology = ProjectManagerService.CurrentProject.Project.KnxTopologyType;

            // CreateLine reuses an existing core line with this address, so calling this for a
            // line that already exists only resets its medium and saves it again.
            Line coreLine = CreateLine(decAddress);
            // The main medium follows the project's topology type: KnxIP only for IpMainLine,
            // KnxTP for both backbone variants.
            coreLine.MainMediumType =  projectTopology == EnumKnxTopologyType.IpMainLine ? KnxMediumType.KnxIP : KnxMediumType.KnxTP;
            coreLine.Save();

            KnxAreas[area].Lines[line].LineModel = coreLine;
        }


        /// <summary>
        ///     Create a Power supply in the core, and update the power supply in KnxAreas
        /// </summary>
        /// <param name="area">The ID of the area</param>
        /// <param name="line">The ID of the line</param>
        /// <param name="seg">The ID of the segment</param>
        /// <param name="level">The specified topology level</param>
        static void CreateCorePowerSupply(int area, int line, int seg, KnxLevel level)
        {
            Line coreLine = KnxAreas[area].Lines[line].LineModel;
            // Segment Ids are 1-based while the Segments list is 0-based.
            KnxSegment knxSegment = KnxAreas[area].Lines[line].Segments[seg - 1];

            // The rating is chosen from the segment's current cached Consumption, so callers must
            // refresh that value before asking for a power supply.
            CatalogProduct corePowerSupply = GetPowerSupply(knxSegment.Consumption).Item2;

            string powerSuppplyName = "";

            if (line != 0)
                powerSuppplyName = $" /{seg}";

            BusDevice newDevice;
            Domain defaultDomain = DomainDesigner.GetAllChildren(installation.GetBuildings().First())
                .FirstOrDefault(c => c.DomainType == DomainType.Distribution);
            // The device goes into the first Distribution domain of the first building, or into
            // the building itself when no such domain exists.
            if (defaultDomain != null)
            {
                newDevice = DeviceHelper.CreateDevice(defaultDomain, corePowerSupply, 
                    Resources_Topology.txtpowersupply + $" {area}.{line}.{'-'}" + powerSuppplyName, coreLine, knxSegment.Id);
            }
            else
            {
                newDevice = DeviceHelper.CreateDevice(installation.GetBuildings().First(), corePowerSupply, 
                    Resources_Topology.txtpowersupply + $" {area}.{line}.{'-'}" + powerSuppplyName, coreLine, knxSegment.Id);
            }
            //Update the power supply in KnxAreas

            KnxDevice knxDevice = new KnxDevice(newDevice.Name, KnxDeviceType.PowerSupply, newDevice);

            switch (level)
            {
                case KnxLevel.Area:
                    KnxAreas[area].PowerSupply = knxDevice;
                    break;
                case KnxLevel.Line:
                    KnxAreas[area].Lines[line].PowerSupply = knxDevice;
                    break;
                case KnxLevel.Segment:
                    knxSegment.PowerSupply = knxDevice;
                    break;
            }
        }

        /// <summary>
        ///     Create a Repeater in the core, and update the repeater in KnxAreas
        /// </summary>
        /// <param name="area"></param>
        /// <param name="line"></param>
        /// <param name="seg"></param>
        static void CreateCoreRepeater(int area, int line, int seg)
        {
            // The repeater is first created on the core line with address 0 in segment 4, the same
            // parking place used for unplaced devices, until its final address is known.
            Line backboneLine = installation.GetLines().FirstOrDefault(l => l.Address == 0);
            Line coreLine = KnxAreas[area].Lines[line].LineModel;
            KnxSegment knxSegment = KnxAreas[area].Lines[line].Segments[seg - 1];

            // Repeaters use the first non-deprecated line coupler product of the DIN catalog, the
            // same query CreateCoreCoupler uses.
            CatalogProduct coreRepeater = JaldeMex.Omega.Services.AppSettings.CountryCatalog.Instance.CatalogDIN.FirstOrDefault(p => BusDeviceDesigner.IsLineCoupler(p) && !p.References.First().IsDeprecated);

            if (coreRepeater == null)
            {
                throw new MissingModelTopologyException(@"Repeater");
            }
            Domain defaultDomain = DomainDesigner.GetAllChildren(installation.GetBuildings().First())
                .FirstOrDefault(c => c.DomainType == DomainType.Distribution);

            BusDevice newDevice = defaultDomain != null ? DeviceHelper.CreateDevice(defaultDomain, coreRepeater, "", backboneLine, 4) : DeviceHelper.CreateDevice(installation.GetBuildings().First(), coreRepeater, "", backboneLine, 4);
            // Picks the highest free address from 64 down to 62, and may first move a participant
            // that holds it out to the target segment.
            int repeaterAddress = GetAndFreeRepeaterAddress(newDevice, area, line, seg);
            // The " /seg" suffix is what UpdateSegmentFromCore parses to link this repeater back
            // to its segment after a rebuild.
            newDevice.Name = Resources_Topology.txtRepeater + $" {area}.{line}.{repeaterAddress} /{seg}";

            // The repeater itself is placed in segment 1 of the line at the reserved address. It
            // is still recorded on the Repeater slot of the segment it serves.
            SModeDeviceDesigner.UpdateIA(newDevice, coreLine, 1, repeaterAddress);

            SModeDeviceDesigner.ApplyRepeater(newDevice, repeaterAddress);

            //Update the repeater in KnxAreas
            knxSegment.Repeater = new KnxDevice(newDevice.Name, KnxDeviceType.Repeater, newDevice);

            // The repeater draws power from segment 1, which can push that segment over the limit
            // checked just below.
            KnxAreas[area].Lines[line].Segments[0].Consumption += newDevice.CatalogProduct.Consumption;

            //Move the devices over the backbone segment of the line
            MoveDevicesFromSeg1IfRequired(area, line, seg);
        }

        /// <summary>
        ///     Create a Line Coupler in the core, and update the Line Coupler in KnxAreas
        /// </summary>
        /// <param name="area"></param>
        /// <param name="line"></param>
        /// <param name="level"></param>
        static void CreateCoreCoupler(int area, int line, KnxLevel level)
        {
            Line coreLine = KnxAreas[area].Lines[line].LineModel;

            // Line and area couplers share this product query, and an empty result aborts with a
            // named exception instead of creating an incomplete topology.
            CatalogProduct lineCoupler = JaldeMex.Omega.Services.AppSettings.CountryCatalog.Instance.CatalogDIN.FirstOrDefault(p => BusDeviceDesigner.IsLineCoupler(p) && !p.References.First().IsDeprecated);

            if (lineCoupler == null)
            {
                throw new MissingModelTopologyException(@"Coupler");
            }

            // Couplers sit on their own line in segment 1 at the 0 address shown in their name,
            // which is the segment 1 with IA 0 pattern UpdateTopologyFromCore uses to recognise a
            // line coupler.
            BusDevice newDevice = DeviceHelper.CreateDevice(DomainDesigner.GetAllChildren(installation.GetBuildings().First()).FirstOrDefault(c => c.DomainType == DomainType.Distribution) ?? installation.GetBuildings().First(), lineCoupler, Resources_Topology.txtCoupler + $" {area}.{line}.{0}", coreLine, 1);
            SModeDeviceDesigner.ApplyLineCoupler(newDevice);

            //Update the Coupler in KnxAreas
            KnxDevice knxDevice = new KnxDevice(newDevice.Name, KnxDeviceType.Coupler, newDevice);

            // There is no Segment case, so a Segment level creates the core device without storing
            // it in the tree.
            switch (level)
            {
                case KnxLevel.Area:
                    KnxAreas[area].LineCoupler = knxDevice;
                    break;
                case KnxLevel.Line:
                    KnxAreas[area].Lines[line].LineCoupler = knxDevice;
                    break;
            }
        }

        /// <summary>
        /// Creates an IP router in place of a coupler, on the given line's segment 1 at address 0,
        /// and stores it in the same LineCoupler slot as CreateCoreCoupler. Area level serves the
        /// area's link to the backbone, and Line level serves the lines of an IpMainLine project.
        /// Throws MissingModelTopologyException when the DIN catalog has no non-deprecated IP
        /// coupler product.
        /// </summary>
        static void CreateCoreRouter(int area, int line, KnxLevel level)
        {
            Line coreLine = KnxAreas[area].Lines[line].LineModel;
            CatalogProduct routerDevice = JaldeMex.Omega.Services.AppSettings.CountryCatalog.Instance.CatalogDIN.FirstOrDefault(p => BusDeviceDesigner.IsIpCoupler(p) && !p.References.First().IsDeprecated);

            if (routerDevice == null)
            {
                throw new MissingModelTopologyException(@"Router");
            }

            BusDevice newDevice;
            Domain defaultDomain = DomainDesigner.GetAllChildren(installation.GetBuildings().First())
                .FirstOrDefault(c => c.DomainType == DomainType.Distribution);

            if (defaultDomain != null)
            {
                newDevice = DeviceHelper.CreateDevice(defaultDomain, routerDevice, Resources_Topology.txtIpRouter + $" {area}.{line}.{0}", coreLine, 1, 0);
            }
            else
            {
                newDevice = DeviceHelper.CreateDevice(installation.GetBuildings().First(), routerDevice, Resources_Topology.txtIpRouter + $" {area}.{line}.{0}", coreLine, 1, 0);
            }

            //Update the Coupler in KnxAreas
            KnxDevice knxDevice = new KnxDevice(newDevice.Name, KnxDeviceType.Router, newDevice);

            switch (level)
            {
                case KnxLevel.Area:
                    KnxAreas[area].LineCoupler = knxDevice;
                    break;
                case KnxLevel.Line:
                    KnxAreas[area].Lines[line].LineCoupler = knxDevice;
                    break;
            }
        }

        /// <summary>
        ///     Update a segment of the KnxAreas structure based on Segment from the core
        /// </summary>
        /// <param name="area"></param>
        /// <param name="line"></param>
        /// <param name="seg"></param>
        static void UpdateSegmentFromCore(int area, int line, int seg)
        {
            Line coreLine = KnxAreas[area].Lines[line].LineModel;
            // A missing core line gives null here, and the segment is left as Initialization built
            // it.
            List<BusDevice> coreDevices = coreLine?.GetDevices(seg).ToList();

            if (coreDevices == null)
            {
                return;
            }

            KnxSegment knxSegment = KnxAreas[area].Lines[line].Segments[seg - 1];

            foreach (BusDevice device in coreDevices)
            {
                //Update the Devices
                DomainType BusDeviceDomainType = device.Domain.DomainType;

                // Participants are only linked when they already appear in AssociatedDevices,
                // which is why GetDevicesFromCore must run first; a core device missing from that
                // list is skipped.
                if (device.BusType != BusType.TP1_POWER_SUPPLY && !BusDeviceDesigner.IsLineCoupler(device) &&
                    !BusDeviceDesigner.IsIpCoupler(device))
                {
                    if (BusDeviceDomainType == DomainType.Distribution || BusDeviceDomainType == DomainType.Room || BusDeviceDomainType == DomainType.Zone ||
                        BusDeviceDomainType == DomainType.Subdomain || BusDeviceDomainType == DomainType.Travelling || BusDeviceDomainType == DomainType.IP)
                    {
                        KnxDevice knxDevice = AssociatedDevices.FirstOrDefault(ad => ad.BusDevice.Id == device.Id);

                        if (knxDevice == null)
                        {
                            continue;
                        }

                        knxSegment.Devices.Add(knxDevice);
                        // Any linked participant marks its area. The verification and cleaning
                        // steps read this flag to decide which couplers and power supplies are
                        // kept.
                        KnxAreas[area].HasParticipant = true;
                    }
                    
                }
                
                if(device.BusType == BusType.TP1_POWER_SUPPLY )
                {
                    // Area 0's power supply was already stored at area level by
                    // UpdateTopologyFromCore, so only other areas record segment power supplies
                    // here.
                    if (area != 0)
                    {
                        MoveToPanelDomainIfNeeded(device);
                        // Power supply
                        KnxDevice knxDevice = new KnxDevice(device.Name, KnxDeviceType.PowerSupply, device);
                        knxSegment.PowerSupply = knxDevice;
                    }

                }     

                //Update the Coupler of the segment 1 of the line
                if (seg == 1 && BusDeviceDesigner.IsLineCoupler(device))
                {
                    // Repeaters live in segment 1 and name their served segment after a slash. For
                    // "Repeater 1.1.64 /2" the split gives two parts, the second parses to 2, and
                    // the repeater goes to Segments[1]. The parsed number must be 1 to 4 to index
                    // Segments, and names without exactly one slash are skipped.
                    string[] repeaterName = device.Name.Split('/');
                    if (repeaterName.Length != 2 || !int.TryParse(repeaterName[1], out int parsedRepeater))
                        continue;
                    KnxDevice coupler = new KnxDevice(device.Name, KnxDeviceType.Repeater, device);
                    KnxAreas[area].Lines[line].Segments[parsedRepeater - 1].Repeater = coupler;
                }

                //Update the Coupler of the other segments of the line
                if (seg > 1 && BusDeviceDesigner.IsLineCoupler(device))
                {
                    // A line coupler found directly in segment 2, 3 or 4 is also treated as that
                    // segment's repeater.
                    MoveToPanelDomainIfNeeded(device);
                    KnxDevice knxDevice = new KnxDevice(device.Name, KnxDeviceType.Repeater, device);
                    knxSegment.Repeater = knxDevice;
                }
            }

            //Calcul the consumption of the segment
            if (coreDevices.Count > 0)
                knxSegment.Consumption = LineDesigner.GetSegmentConsumption(KnxAreas[area].Lines[line].LineModel, seg);
        }

        /// <summary>
        /// Verify if a panel domain exist, if true move device into panel domain
        /// </summary>
        /// <param name="device"></param>
        static void MoveToPanelDomainIfNeeded(BusDevice device)
        {
            // Only the first Distribution domain is used as the panel. A device already in any
            // Distribution domain is not moved.
            List<Domain> panelDomain = DomainDesigner.GetAllChildren(installation.GetBuildings().First())
                .Where(c => c.DomainType == DomainType.Distribution).ToList();
            bool boolPanelDomain = panelDomain.Count > 0;
            if (device.Domain.DomainType != DomainType.Distribution && boolPanelDomain)
            {
                DomainDesigner.MoveDevice(
                    DomainDesigner.GetAllChildren(installation.GetBuildings().First())
                        .First(c => c.DomainType == DomainType.Distribution), device);
            }
        }


        /// <summary>
        ///     Electrician compute Know topology - Logical addressing with power supply fine control - Main applicative method of Omega
        /// </summary>
        /// <returns>Result of the computation</returns>
        public static bool ComputeElectricianKnxTopology()
        {
            // The checks run on the device lists, so GetDevicesFromCore must have run; reaching 64
            // devices or exceeding 640 of consumption returns false without touching the topology.
            if (GetNumberOfDevices() >= ElectricianMaxDevices)
            {
                return false;
            }

            if (GetRequiredPowerSupply() > ElectricianMaxPower)
            {
                return false;
            }

            //Optimisation --> Let's try to target the maximum of devices in the segment [1.1.1]

            if (NotAssociatedDevices.Count > 0 &&
                KnxAreas[1].Lines[1].Segments[0].Devices.Count < SegmentMaxDevices)
            {
                double consumptionSegment = NotAssociatedDevices.Sum(device => device.BusDevice.CatalogProduct.Consumption) +
                                            KnxAreas[1].Lines[1].Segments[0].Consumption;

                if (consumptionSegment <= SegmentMaxPowerConso)
                {
                    // Iterates over a copy because AddDeviceToSegment removes each placed device
                    // from NotAssociatedDevices.
                    List<KnxDevice> listDevices = new List<KnxDevice>(NotAssociatedDevices);

                    foreach (KnxDevice device in listDevices)
                    {
                        AddDeviceToSegment(device, 1, 1, 1);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Places one device at area.line.seg in both the core and the tree, creating the core line
        /// if needed. Exceptions report a full line, a full segment or too much power, in that
        /// order of precedence.
        /// </summary>
        public static void AddDeviceToSegment(KnxDevice device, int area, int line, int seg)
        {
            KnxSegment knxSegment = KnxAreas[area].Lines[line].Segments[seg - 1];
            Line coreLine = KnxAreas[area].Lines[line].LineModel;

            if (coreLine == null)
            {
               CreateCoreLine(area, line);
               coreLine = KnxAreas[area].Lines[line].LineModel;
            }

            // Counts TP devices with segment argument 0 against LineMaxDevices. Hitting the limit
            // throws with MaxOnLIne set, so callers can tell a full line from a full segment.
            if (coreLine.GetDevices(0, BusType.TP).Count == LineMaxDevices)
            {
                throw new MaxParticipantsTopologyException
                {
                    MaxOnLIne = true
                }; }

            //Check the segment consumption
            LineDesigner.CheckSegmentConsumption(KnxAreas[area].Lines[line].LineModel, knxSegment.Id,
                device.BusDevice.CatalogProduct.Consumption, 0);
            // Projected load if the device joins. For a segment at 600 and a device drawing 50 the
            // result is 650, which is above 640.
            double consumption = knxSegment.Consumption + device.BusDevice.CatalogProduct.Consumption;

            //Check the segment population
            Tuple<int, int> segmentPopulation =
                LineDesigner.CheckSegmentPopulation(KnxAreas[area].Lines[line].LineModel, knxSegment.Id, 1);

            // A null population result is treated as room for one more device, so the device is
            // placed only when population and power both pass.
            if (segmentPopulation == null && consumption <= SegmentMaxPowerConso)
            {
                //Update the IA of this device in the COREISP            
                NotAssociatedDevices.Remove(NotAssociatedDevices.Find(d => d.BusDevice.Id == device.BusDevice.Id));
                AssociatedDevices.Add(device);

                // The next free individual address on the line is taken from the core, and the
                // wrapper's cached physical address is then refreshed to match.
                int decAddress = SModeDeviceDesigner.GetFreeAddress(coreLine);
                SModeDeviceDesigner.UpdateIA(device.BusDevice, coreLine, knxSegment.Id, decAddress);
                device.UpdatePhysicalAddress();
                knxSegment.Devices.Add(device); 

                //Update the consumption of the segment
                knxSegment.Consumption = LineDesigner.GetSegmentConsumption(coreLine, knxSegment.Id);

                KnxAreas[area].HasParticipant = true;

                // Verification may create or delete repeaters, couplers, power supplies and whole
                // lines to fit the new population, so the full consumption recomputation must
                // follow it.
                DevicesVerification(area, line, seg);

                ComputeTopologyConsumption();

                return;
            }

            // Reached only when placement failed. A population problem is reported first even if
            // the power limit was also exceeded.
            if (segmentPopulation != null)
            {
                throw new MaxParticipantsTopologyException()
                {
                    MaxOnLIne = false
                };
            }

            if (consumption > SegmentMaxPowerConso)
            {
                throw new MaxPowerTopologyException();
            }
        }

        /// <summary>
        /// Reverses AddDeviceToSegment: the device returns to the backbone line in segment 4 at
        /// individual address 0, the state GetDevicesFromCore classifies as not associated.
        /// </summary>
        public static void RemoveDeviceFromSegment(KnxDevice device, int area, int line, int seg)
        {
            KnxSegment knxSegment = KnxAreas[area].Lines[line].Segments[seg - 1];
            Line backboneLine =  installation.GetLines().FirstOrDefault(l => l.Address == 0);

            SModeDeviceDesigner.UpdateIA(device.BusDevice, backboneLine, 4, 0);

            knxSegment.Devices.Remove(device);

            AssociatedDevices.Remove(device);
            NotAssociatedDevices.Add(device);

            // A quick local subtraction; ComputeTopologyConsumption below overwrites it from the
            // segment device lists.
            knxSegment.Consumption = knxSegment.Consumption - device.BusDevice.CatalogProduct.Consumption;

            // Verification may now remove repeaters, couplers or power supplies that only served
            // the removed device.
            DevicesVerification(area, line, seg);

            ComputeTopologyConsumption();
        }

        static void CheckConsumption(int area, int line, int seg, KnxLevel level)
        {
            KnxArea knxArea = KnxAreas[area];
            KnxLine knxLine = KnxAreas[area].Lines[line];
            KnxSegment knxSegment = KnxAreas[area].Lines[line].Segments[seg - 1];

            KnxDevice knxDevice = null;

            switch (level)
            {
                case KnxLevel.Area:
                    knxDevice = knxArea.PowerSupply;
                    break;
                case KnxLevel.Line:
                    knxDevice = knxLine.PowerSupply;
                    break;
                case KnxLevel.Segment:
                    knxDevice = knxSegment.PowerSupply;
                    break;
            }

            if (knxDevice == null)
            {
                //Check if we can [have to] add a power supply
                if (Tp1PowerSupplyDeviceDesigner.CheckSegmentFree(KnxAreas[area].Lines[line].LineModel, knxSegment.Id) == 0)
                {
                    CreateCorePowerSupply(area, line, seg, level);
                }
            }
            else
            {
                //Check if the power supply is the right one

                Tuple<double, CatalogProduct> newPowerSupply = GetPowerSupply(knxSegment.Consumption);

                // Ratings are compared as integers. If the segment's load now maps to another
                // catalog rating, the old core device is deleted and a new one is created in the
                // same slot.
                double oldPowerSupply = Tp1PowerSupplyDeviceDesigner.GetPower(knxDevice.BusDevice);


                if ((int)newPowerSupply.Item1 != (int)oldPowerSupply)
                {
                    //Delete the power supply in the core
                    knxDevice.BusDevice.Delete();
                    CreateCorePowerSupply(area, line, seg, level);
                }
            }
        }


        /// <summary>
        ///     Gets power supply adapted on the consumption in input
        /// </summary>
        /// <param name="consumption">The consumption to handle</param>
        /// <returns>The adapted power supply</returns>
        static Tuple<double, CatalogProduct> GetPowerSupply(double consumption)
        {
            // The cache is filled once per topology rebuild. Two catalog products with the same
            // rated power abort with RedundantPowerSuppliesException after their Ids are logged.
            if (powerSupplies == null)
            {
                powerSupplies = new Dictionary<double, CatalogProduct>();

                JaldeMex.Omega.Services.AppSettings.CountryCatalog.Instance.CatalogDIN.ToList().ForEach(p =>
                {
                    if (p.References.First().IsDeprecated)
                        return;
                    if (p.BusType != BusType.TP1_POWER_SUPPLY)
                        return;
                    if (powerSupplies.ContainsKey(Tp1PowerSupplyDeviceDesigner.GetPower(p)))
                    {
                        logger.Error(
                            "Multiple power supplies was found for the same power : " + Tp1PowerSupplyDeviceDesigner.GetPower(p) +
                                " :");
                        logger.Error(
                            "Power supply models must be redundant (probably catalog.localization.all)");
                        logger.Error("Id of the power supply already added : " +
                                         powerSupplies[Tp1PowerSupplyDeviceDesigner.GetPower(p)].Id);
                        logger.Error("Id of the power supply that was being added : " +
                                         p.Id);
                        throw new RedundantPowerSuppliesException();
                    }
                    powerSupplies.Add(Tp1PowerSupplyDeviceDesigner.GetPower(p), p);
                });
            }

            // An empty catalog selection is an error for any consumption, including 0.
            if (powerSupplies.Count == 0)
            {
                logger.Error(
                    "No matching power supply was found for the consumption : " + consumption);
                logger.Error("Power supply model must be missing");
                throw new NoMatchingPowerSuppliesException();
            }

            KeyValuePair<double, CatalogProduct> powerSupply = default(KeyValuePair<double, CatalogProduct>);
            double maxPowerSupply = powerSupplies.Keys.Max();

            // Ratings are checked from smallest to largest. Any rating below the maximum needs the
            // consumption to stay within 90 percent of it, while the largest only needs the
            // consumption not to exceed it. With ratings 160, 320 and 640, a load of 200 fails 144
            // and passes 288, so 320 is chosen; a load of 600 falls through to 640. Above the
            // largest rating nothing matches and the result is key 0 with a null product.
            foreach (KeyValuePair<double, CatalogProduct> p in powerSupplies.OrderBy(p => p.Key))
            {
                if (consumption <= p.Key - p.Key*0.1 && p.Key != maxPowerSupply)
                {
                    powerSupply = p;
                    break;
                }

                if (consumption <= p.Key && p.Key == maxPowerSupply)
                {
                    powerSupply = p;
                }
            }

            return new Tuple<double, CatalogProduct>(powerSupply.Key, powerSupply.Value);
        }

        /// <summary>
        /// Searches the addresses 64, 63 and 62 for the new repeater on the line. A free address is
        /// returned directly. An address held by a participant in this line's segments is freed by
        /// moving that participant to seg with a new free address, and then returned. If none of
        /// the three can be used the method returns 1000.
        /// </summary>
        static int GetAndFreeRepeaterAddress(BusDevice repeater, int area, int line, int seg)
        {
            KnxLine knxLine = KnxAreas[area].Lines[line];
            //Start from max address
            for (int attempt = 64; attempt > 61; attempt--)
            {
                if (SModeDeviceDesigner.CheckAddressFree(repeater, knxLine.LineModel, attempt) == 0)
                {
                    return attempt;
                }

                //Search the device having this address and move it in segment seg
                Tuple<int, KnxDevice> deviceTuple = KnxAreas[area].Lines[line].Segments
                    .SelectMany(segment => segment.Devices, (segment, device) => new Tuple<int, KnxDevice>(segment.Id, device))
                    .ToList().FirstOrDefault(d => ((SModeDevice)d.Item2.BusDevice.PhysicalDevice).Ia == attempt);

                if (deviceTuple != null)
                {
                    InternalMoveDevice(knxLine, deviceTuple, seg);
                    return attempt;
                }
            }

            return 1000;
        }


        /// <summary>
        ///     Business rule on Line 2.9
        ///     Move the stack of devices located on segment 1
        /// </summary>
        static void MoveDevicesFromSeg1IfRequired(int area, int line, int seg)
        {
            // Segment 1 of the line also powers the repeater just added, so devices may have to
            // leave it.
            KnxLine knxLine = KnxAreas[area].Lines[line];
            KnxSegment knxSegment = knxLine.Segments[0];

            // When the population check for segment 1 returns a result, the last device listed in
            // segment 1 is moved to seg once.
            if (LineDesigner.CheckSegmentPopulation(knxLine.LineModel, 1, 0) != null)
            {
                Tuple<int, KnxDevice> deviceTuple = new Tuple<int, KnxDevice>(1, knxSegment.Devices.Last());
                InternalMoveDevice(knxLine, deviceTuple, seg);
            }

            // Moves the last listed device of segment 1 to seg, one at a time, until segment 1 is
            // back at or below 640. InternalMoveDevice lowers segment 1's cached consumption on
            // each pass, which ends the loop.
            while (knxSegment.Consumption > SegmentMaxPowerConso)
            {                
                Tuple<int, KnxDevice> deviceTuple = new Tuple<int, KnxDevice>(1, knxSegment.Devices.Last());
                InternalMoveDevice(knxLine, deviceTuple, seg);
            }
        }

        /// <summary>
        /// Update a specified device from seg to a new one 
        /// </summary>
        /// <param name="knxLine"></param>
        /// <param name="device"></param>
        /// <param name="destSeg"></param>
        static void InternalMoveDevice(KnxLine knxLine, Tuple<int, KnxDevice> device, int destSeg)
        {
            // Item1 is the source segment Id and Item2 the device. The core assignment comes
            // first, so the wrapper's refreshed physical address is the one shown in the
            // notification.
            KnxDevice lastDevice = device.Item2;
            int decAddress = SModeDeviceDesigner.GetFreeAddress(knxLine.LineModel);
            SModeDeviceDesigner.UpdateIA(lastDevice.BusDevice, knxLine.LineModel, destSeg, decAddress);
            lastDevice.UpdatePhysicalAddress();
            /* Remove device from the segment*/
            knxLine.Segments[device.Item1 - 1].Devices.Remove(lastDevice);
            // Cached consumption is moved between the two segments locally so callers looping on
            // it see the change right away.
            knxLine.Segments[device.Item1 - 1].Consumption -= (lastDevice.BusDevice.CatalogProduct.Consumption);
            /* Add device to new Segment*/
            knxLine.Segments[destSeg - 1].Devices.Add(lastDevice);
            knxLine.Segments[destSeg - 1].Consumption += (lastDevice.BusDevice.CatalogProduct.Consumption);

            NotificationToasterEventArgs eventArgs = new NotificationToasterEventArgs(Criticity.Information,
                Resources_Topology.txtToastTitle,
                String.Format(Resources_Topology.txtDeviceMoved, lastDevice.Name, lastDevice.PhysicalAddress, destSeg));
            // Raised with a null sender because the class is static; nothing happens when no one
            // subscribes.
            ToasterEvent?.Invoke(null, eventArgs);
            return ;
        }

        /// <summary>
        /// A line has participants when its core model exists and holds at least one device, read
        /// with segment argument 0, that is neither a TP1 power supply nor a line or IP coupler.
        /// </summary>
        static bool LineHasParticipants(Line line)
        {
            if (line == null)
            {
                return false;
            }            
            return line.GetDevices(0).Count(d => d.BusType != BusType.TP1_POWER_SUPPLY && !BusDeviceDesigner.IsLineCoupler(d) && !BusDeviceDesigner.IsIpCoupler(d)) > 0;
        }
        /// <summary>
        ///     Compute the power consumption for each Segment, Line (by adding every segment of the line) and Area (by adding all the line of the Area).
        /// </summary>
        static void ComputeTopologyConsumption()
        {
            // Iterate on KnxAreas
            foreach (KnxArea area in KnxAreas)
            {
                // Iterate on KnxLines contained in the KnxArea
                foreach (KnxLine line in area.Lines)
                {
                    // Iterate on KnxSegments contained in the KnxLine
                    foreach (KnxSegment segment in line.Segments)
                    {
                        // Compute the consumption of the current segment

                        double segmentConsumption = 0;
                        // Adding the consumption of every devices in the segment
                        segment.Devices.ToList().ForEach(d => { segmentConsumption += d.BusDevice.CatalogProduct.Consumption; });

                        // Adding the consumption of the repeater of the current segment, if a repeater is registered
                        if (segment.Repeater != null)
                        {
                            double repeaterConsumption = segment.Repeater.BusDevice.CatalogProduct.Consumption;
                            segmentConsumption += repeaterConsumption;
                            // Segment 1 is visited before the higher segments of its line, so
                            // repeater loads added here are not overwritten when segment 1 is
                            // reset.
                            line.Segments[0].Consumption += repeaterConsumption;
                        }

                        // Updating the consumption of the segment
                        segment.Consumption = segmentConsumption;
                    }

                    // Adding the consumption of the line coupler of the current line, if a line coupler is registered
                    if (line.LineCoupler != null)
                    {
                        double lineCouplerConsumption = line.LineCoupler.BusDevice.CatalogProduct.Consumption;

                        // Add the line coupler consumption to the segment 1 of the backbone line of the current Area
                        area.Lines[0].Segments[0].Consumption += lineCouplerConsumption;

                        // Add the line coupler consumption to the sement 1 of the current line
                        line.Segments[0].Consumption += lineCouplerConsumption;
                    }
                }

                // Add the area coupler consumption to the derivation segment of the main line of the backbone area, if this Area Coupler is registered
                if (area.LineCoupler != null)
                {
                    double areaCouplerConsumption = area.LineCoupler.BusDevice.CatalogProduct.Consumption;
                    area.Lines[0].Segments[0].Consumption += areaCouplerConsumption;

                    // Add the area coupler consumption to the power supply of the backbone area
                    KnxAreas[0].Lines[0].Segments[0].Consumption += areaCouplerConsumption;
                }
            }
        }

        /// <summary>
        /// Deletes the core device when present and always returns null, so callers clear the tree
        /// slot in the same assignment.
        /// </summary>
        static KnxDevice DeleteDevice(KnxDevice device)
        {
            device?.BusDevice.Delete();
            return null;
        }

        /// <summary>
        /// Returns the existing core line with this address, or creates one through
        /// InstallationDesigner. Repeated calls therefore never duplicate a line.
        /// </summary>
        public static Line CreateLine(int decAddress)
        {
            return installation.GetLines().FirstOrDefault(l => l.Address == decAddress)
                   ?? InstallationDesigner.CreateLine(installation, decAddress);
        }

        /// <summary>
        ///     Cycles through the topology and removes all unused couplers, plus associated power supplies & repeaters
        /// </summary>
        public static void CleanTopology()
        {
            // TpBackbone and IpBackbone share the same cleaning rules, and any other topology type
            // throws.
            EnumKnxTopologyType projectTopology = ProjectManagerService.CurrentProject.Project.KnxTopologyType;

            switch (projectTopology)
            {
                case EnumKnxTopologyType.TpBackbone:
                    CleanBackboneTopology();
                    break;
                case EnumKnxTopologyType.IpBackbone:
                    CleanBackboneTopology();
                    break;
                case EnumKnxTopologyType.IpMainLine:
                    CleanMainlineTopology();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Deletions above change which couplers and power supplies exist, so loads are
            // recomputed last.
            ComputeTopologyConsumption();
        }

        static void CleanBackboneTopology()
        {
            // Iterate on areas
            foreach (KnxArea area in KnxAreas)
            {
                foreach (KnxLine line in area.Lines)
                {
                    foreach (KnxSegment segment in line.Segments)
                    {
                        // If we have an empty segment
                        if (segment.Devices.Count == 0)
                        {
                            // If this is the first segment of the backbone line of the backbone area
                            if (area.Id == 0 && line.Id == 0 && segment.Id == 1)
                            {
                                // The backbone area's power supply is only kept while at least two
                                // areas have participants.
                                if (KnxAreas.Count(a => a.HasParticipant) < 2 && segment.Devices.Count == 0)
                                {
                                    // Delete the power supply of the backbone area
                                    area.PowerSupply = DeleteDevice(area.PowerSupply);
                                }
                       
                            }

                            // An area's backbone line loses its power supply when the area has no
                            // participants, or when at most one of its lines holds devices and
                            // fewer than two areas have participants. The area coupler goes when
                            // no other area has participants.
                            if (area.Id != 0 && line.Id == 0 && segment.Id == 1)
                            {
                                if (area.Lines.Count(l => l.Segments.Any(s => s.Devices.Count > 0)) < 2)
                                {
                                    if (KnxAreas.Count(a => a.HasParticipant) < 2)
                                    {
                                        // Delete the power supply of the backbone line of the current area
                                        line.PowerSupply = DeleteDevice(line.PowerSupply);
                                    }
                                }
                                
                                if (!area.HasParticipant)
                                {
                                    // Delete the power supply of the backbone line of the current area
                                    line.PowerSupply = DeleteDevice(line.PowerSupply);
                                }
                                
                                if (KnxAreas.Count(a => a.Id != area.Id && a.HasParticipant) == 0)
                                {
                                    // Delete the Area coupler between the current area and the backbone area
                                    area.LineCoupler = DeleteDevice(area.LineCoupler);
                                }
                            }

                            if (area.Id != 0 && line.Id != 0)
                            {
                                // Empty segments 2 to 4 never need their own power supply or
                                // repeater.
                                if (segment.Id > 1)
                                {
                                    // Delete the power supply & the repeater of the current segment
                                    segment.PowerSupply = DeleteDevice(segment.PowerSupply);
                                    segment.Repeater = DeleteDevice(segment.Repeater);
                                }
                                
                                if (segment.Id == 1)
                                {
                                    // When no segment of the line holds devices, the line's
                                    // segment 1 power supply and its line coupler are removed.
                                    if (!line.Segments.Any(s => s.Devices.Count > 0))
                                    {
                                        // Delete the power supply of the backbone line of the current area
                                        segment.PowerSupply = DeleteDevice(segment.PowerSupply);

                                        // Delete the line coupler between the current line and the backbone line of the current area
                                        line.LineCoupler = DeleteDevice(line.LineCoupler);
                                    }

                                    // A line coupler is only removed here when exactly one line of
                                    // the area holds devices and exactly one area has
                                    // participants.
                                    if (area.Lines.Count(l => l.Segments.Any(s => s.Devices.Count > 0)) == 1)
                                    {
                                        if (KnxAreas.Count(a => a.HasParticipant) == 1)
                                        {
                                            // Delete the line coupler between the current line and the backbone line of the current area
                                            line.LineCoupler = DeleteDevice(line.LineCoupler);
                                        }
                                    }
                                }
                            }
                        }
                        // Checked for non-empty segment 1 too: when the whole project has a single
                        // populated line in a single area, that line needs no coupler.
                        if (area.Id != 0 && line.Id != 0 && segment.Id == 1)
                        {
                            // If there is only one line in the area and one area in the project
                            if (area.Lines.Count(l => l.Segments.Any(s => s.Devices.Count > 0)) == 1)
                            {
                                if (KnxAreas.Count(a => a.HasParticipant) == 1)
                                {
                                    // Delete the Line coupler
                                    line.LineCoupler = DeleteDevice(line.LineCoupler);
                                }
                            }
                        }
                    }
                }

                // if the current area has no participant in order to avoid having a line coupler when an area is empty   
                if (!area.HasParticipant)
                {
                    // Delete the Line coupler
                    area.LineCoupler = DeleteDevice(area.LineCoupler);
                }
            }
        }

        static void CleanMainlineTopology()
        {
            int nbLineWithParticipants = KnxAreas.SelectMany(knxArea => knxArea.Lines)
                .Count(knxLine => knxLine.Id != 0 && LineHasParticipants(knxLine.LineModel));

            foreach(KnxArea area in KnxAreas)
            {
                foreach (KnxLine line in area.Lines)
                {
                    foreach (KnxSegment segment in line.Segments)
                    {
                        // Only empty segments of non-backbone lines in areas 1 to 15 are cleaned.
                        // Empty segments 2 to 4 lose their repeater and power supply, and an
                        // entirely empty line loses its segment 1 power supply and coupler.
                        if(segment.Devices.Count == 0 && area.Id != 0 && line.Id != 0)
                        {
                            if (segment.Id > 1)
                            {
                                // Delete the power supply & the repeater of the current segment
                                segment.PowerSupply = DeleteDevice(segment.PowerSupply);
                                segment.Repeater = DeleteDevice(segment.Repeater);
                            }

                            if (segment.Id == 1)
                            {
                                if (!line.Segments.Any(s => s.Devices.Count > 0))
                                {
                                    // Delete the power supply of the backbone line of the current area
                                    segment.PowerSupply = DeleteDevice(segment.PowerSupply);

                                    // Delete the line coupler between the current line and the backbone line of the current area
                                    line.LineCoupler = DeleteDevice(line.LineCoupler);
                                }                                  
                            }                                                          
                        }
                    }
                    // With a single populated line in the project, no line needs a coupler, so
                    // every line's coupler is removed.
                    if (nbLineWithParticipants == 1)
                    {
                        // Delete the Line coupler
                        line.LineCoupler = DeleteDevice(line.LineCoupler);
                    }                   
                }
            }
            
        }

        static void DevicesVerification(int area, int line, int seg)
        {
            EnumKnxTopologyType projectTopology = ProjectManagerService.CurrentProject.Project.KnxTopologyType;
           
            // Each topology type gets its own chain. Every chain starts with VerifyTpLine, then
            // adds area and backbone checks for the backbone types or the main line check for
            // IpMainLine. The seg argument is not used by any of them.
            switch (projectTopology)
            {
                case EnumKnxTopologyType.TpBackbone:
                    InternalTpVerification(area, line, seg);
                    break;
                case EnumKnxTopologyType.IpBackbone:
                    InternalIpBackboneVerification(area, line, seg);
                    break;
                case EnumKnxTopologyType.IpMainLine:
                    InternalIpMainlineVerification(area, line, seg);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
        }
     

        /// <summary>
        /// Line first, then area, then backbone, so each level sees the structure the level below
        /// has just settled.
        /// </summary>
        static void InternalTpVerification(int area, int line, int seg)
        {
            VerifyTpLine(area, line);
            VerifyTpArea(area);
            VerifyTpBackbone();
        }
        static void InternalIpBackboneVerification(int area, int line, int seg)
        {
            VerifyTpLine(area, line);
            VerifyTpArea(area);
            VerifyIpBackbone();
        }
        static void InternalIpMainlineVerification(int area, int line, int seg)
        {
            VerifyTpLine(area, line);
            VerifyIpMainline();
        }

        /// <summary>
        /// Settles one line after a change. A non-backbone line without participants is deleted
        /// from the core together with its coupler and segment 1 power supply. Segments 2 to 4 then
        /// get or lose a repeater and power supply according to their device lists. Finally segment
        /// 1's power supply is checked at the level matching the line's position.
        /// </summary>
        static void VerifyTpLine(int area, int line)
        {

            KnxLine knxLine = KnxAreas[area].Lines[line];

            if (!LineHasParticipants(knxLine.LineModel) && line != 0)
            {  
                InstallationDesigner.DeleteLine(installation, knxLine.LineModel);
                knxLine.LineModel = null;
                knxLine.LineCoupler = DeleteDevice(knxLine.LineCoupler);
                knxLine.Segments[0].PowerSupply = DeleteDevice(knxLine.Segments[0].PowerSupply);
            }

            // Starts at index 3 and stops before 0, so segments 4, 3 and 2 are checked; segment 1
            // is handled after the loop.
            for (int segId = MaxSegments - 2; segId > 0; segId--)
            {
                KnxSegment knxSegment = knxLine.Segments[segId];

                if (knxSegment.Devices.Count == 0)
                {
                    //Ensure repeater and power supply is removed
                    knxSegment.Repeater = DeleteDevice(knxSegment.Repeater);
                    knxSegment.PowerSupply = DeleteDevice(knxSegment.PowerSupply);
                }
                else
                {
                    if (knxSegment.Repeater == null)
                        CreateCoreRepeater(area, line, segId + 1); //Repeater on Seg 2, seg 3 and 4

                    CheckConsumption(area, line, segId + 1, KnxLevel.Segment);
                }
            }

            if (knxLine.Segments.Any(s => s.Devices.Count > 0))
            {
                if (area == 0)
                {
                    CheckConsumption(area, line, 1, KnxLevel.Area);
                }
                else if (line == 0)
                {
                    CheckConsumption(area, line, 1, KnxLevel.Line);
                }
                else
                {
                    CheckConsumption(area, line, 1, KnxLevel.Segment);
                }
            }
        }

        static void VerifyTpArea(int area)
        {
            KnxArea knxArea = KnxAreas[area];
            List<KnxLine> linesWithParticipants =
                knxArea.Lines.Where(l => LineHasParticipants(l.LineModel)).ToList();

            // Area 0's backbone line is never deleted; it only loses its coupler and line power
            // supply here.
            if (!linesWithParticipants.Any() && KnxAreas[area].Lines[0].LineModel != null)
            {
                //This is not the backbone area and it doesn't contain any participant -> Delete related money and CORE objects
                if (area != 0)
                {
                    InstallationDesigner.DeleteLine(installation, KnxAreas[area].Lines[0].LineModel);
                    KnxAreas[area].Lines[0].LineModel = null;
                }

                KnxAreas[area].LineCoupler = DeleteDevice(KnxAreas[area].LineCoupler);
                KnxAreas[area].Lines[0].PowerSupply = DeleteDevice(KnxAreas[area].Lines[0].PowerSupply);
            }
            else if (linesWithParticipants.Count == 1)
            {
                KnxLine knxLine = linesWithParticipants.First();
                if (knxLine.Id == 0)
                {
                    CheckConsumption(area, knxLine.Id, 1, KnxLevel.Line);
                }
                else if(area != 0)
                {
                    // HasParticipant is read before VerifyTpBackbone refreshes it, so it reflects
                    // the last rebuild and any placements made through AddDeviceToSegment since
                    // then.
                    if (KnxAreas.Count(a => a.HasParticipant) < 2 && KnxAreas[area].Lines[0].LineModel != null)
                    {
                        InstallationDesigner.DeleteLine(installation, KnxAreas[area].Lines[0].LineModel);
                        KnxAreas[area].Lines[0].LineModel = null;
                        //We are in an area and the backbone will have only one participant
                        KnxAreas[area].LineCoupler = DeleteDevice(KnxAreas[area].LineCoupler);
                        KnxAreas[area].Lines[0].PowerSupply = DeleteDevice(KnxAreas[area].Lines[0].PowerSupply);
                        knxLine.LineCoupler = DeleteDevice(knxLine.LineCoupler);
                    }
                }
            }
            else if (linesWithParticipants.Count > 1)
            {
                // Several populated lines need the area's backbone line, created in the core if
                // missing, before couplers can connect to it.
                if (KnxAreas[area].Lines[0].LineModel == null)
                    CreateCoreLine(knxArea.Id, 0);
                CheckConsumption(area, 0, 1, KnxLevel.Line);

                //create Couplers & root power supplies
                foreach (KnxLine knxLine in linesWithParticipants)
                {
                    if (knxLine.Id != 0)
                    {
                        if (knxLine.LineCoupler == null)
                        {
                            CreateCoreCoupler(area, knxLine.Id, KnxLevel.Line);
                        }
                        CheckConsumption(area, knxLine.Id, 1, KnxLevel.Segment);
                    }
                }
            }

            //Ensure line couplers are removed for lines without participants
            foreach (KnxLine knxLine in knxArea.Lines)
            {
                // Runs after every branch, so lines that hold no core participants never keep a
                // coupler.
                if (knxLine.Id != 0 && !LineHasParticipants(knxLine.LineModel))
                {
                    knxLine.LineCoupler = DeleteDevice(knxLine.LineCoupler);
                }
            }
        }

        /// <summary>
        /// Refreshes each area's participant flag from its segment device lists, then shapes the
        /// backbone. A single populated area needs no backbone power supply or area coupler, and
        /// only area 0 keeps an area-level power supply. Several populated areas each get a
        /// backbone line, line power supply and area coupler, plus couplers for lines that exist in
        /// the core.
        /// </summary>
        static void VerifyTpBackbone()
        {
            foreach (KnxArea area in KnxAreas)
            {
                area.HasParticipant = area.Lines.Count(l => l.Segments.Any(s => s.Devices.Count > 0)) > 0;
            }

            List<KnxArea> areasWithParticipants = KnxAreas.Where(a => a.HasParticipant).ToList();

            if (areasWithParticipants.Count == 1)
            {
                KnxArea knxArea = areasWithParticipants.First();
                // When area 0 alone has participants, its area-level power supply is checked
                // against the backbone segment's load.
                if (knxArea.Id == 0)
                {
                    CheckConsumption(knxArea.Id, 0, 1, KnxLevel.Area);
                }
                else
                {
                    //this means we are in a secondary area
                    //Delete backbone root power supply
                    KnxAreas[0].PowerSupply = DeleteDevice(KnxAreas[0].PowerSupply);
                    knxArea.LineCoupler = DeleteDevice(knxArea.LineCoupler);

                    //check if there is one or zero participant below the area
                    List<KnxLine> linesWithParticipants =
                        knxArea.Lines.Where(l => LineHasParticipants(l.LineModel)).ToList();
                    if (linesWithParticipants.Count == 1)
                    {
                        KnxLine knxLine = linesWithParticipants.First();
                        knxLine.LineCoupler = DeleteDevice(knxLine.LineCoupler);

                        if (knxLine.Id != 0 && knxArea.Lines[0].LineModel != null)
                        {
                            InstallationDesigner.DeleteLine(installation, knxArea.Lines[0].LineModel);
                            knxArea.Lines[0].LineModel = null;
                            knxArea.Lines[0].PowerSupply = DeleteDevice(knxArea.Lines[0].PowerSupply);
                        }
                    }
                }               
            }
            else if (areasWithParticipants.Count > 1)
            {
                //there's multiple areas with participants -> generate coupler & areas
                CheckConsumption(0, 0, 1, KnxLevel.Area);

                foreach (KnxArea area in areasWithParticipants)
                {
                    if (area.Id != 0)
                    {
                        if (KnxAreas[area.Id].Lines[0].LineModel == null)
                        {
                            CreateCoreLine(area.Id, 0);
                        }

                        if (KnxAreas[area.Id].Lines[0].PowerSupply == null)
                        {
                            CreateCorePowerSupply(area.Id, 0, 1, KnxLevel.Line);
                        }

                        if (area.LineCoupler == null)
                            CreateCoreCoupler(area.Id, 0, KnxLevel.Area);
                    }
                    
                    foreach (KnxLine knxLine in area.Lines)
                    {
                        // Lines with a core model but no participants can still get a coupler
                        // here; the next VerifyTpArea or cleaning pass removes it.
                        if (knxLine.Id > 0 && knxLine.LineModel != null && knxLine.LineCoupler == null)
                        {
                            CreateCoreCoupler(area.Id, knxLine.Id, KnxLevel.Line);
                        }
                    }
                }
            }

            //ensure power supply is removed
            if (areasWithParticipants.Count < 2 && !KnxAreas[0].HasParticipant && KnxAreas[0].PowerSupply != null)
            {
                KnxAreas[0].PowerSupply = DeleteDevice(KnxAreas[0].PowerSupply);
            }
        }

        /// <summary>
        /// IP counterpart of VerifyTpBackbone: areas connect through routers, and the backbone area
        /// gets no power supply check. The single area branch treats any area the same way, area 0
        /// included.
        /// </summary>
        static void VerifyIpBackbone()
        {
            foreach (KnxArea area in KnxAreas)
            {
                area.HasParticipant = area.Lines.Count(l => l.Segments.Any(s => s.Devices.Count > 0)) > 0;
            }

            List<KnxArea> areasWithParticipants = KnxAreas.Where(a => a.HasParticipant).ToList();

            if (areasWithParticipants.Count == 1)
            {
                KnxArea knxArea = areasWithParticipants.First();
                //this means we are in a secondary area
                knxArea.LineCoupler = DeleteDevice(knxArea.LineCoupler);

                //check if there is one or zero participant below the area
                List<KnxLine> linesWithParticipants = knxArea.Lines.Where(l => LineHasParticipants(l.LineModel)).ToList();
                if (linesWithParticipants.Count == 1)
                {
                    KnxLine knxLine = linesWithParticipants.First();
                    knxLine.LineCoupler = DeleteDevice(knxLine.LineCoupler);

                    if (knxLine.Id != 0 && knxArea.Lines[0].LineModel != null)
                    {
                        InstallationDesigner.DeleteLine(installation, knxArea.Lines[0].LineModel);
                        knxArea.Lines[0].LineModel = null;
                        knxArea.Lines[0].PowerSupply = DeleteDevice(knxArea.Lines[0].PowerSupply);
                    }
                }
            }
            else if (areasWithParticipants.Count > 1)
            {
                //there's multiple areas with participants -> generate coupler & areas
                foreach (KnxArea area in areasWithParticipants)
                {
                    // Only areas still lacking an area router get their backbone line, line power
                    // supply and router; existing ones are kept as they are.
                    if (area.Id != 0 && area.LineCoupler == null)
                    {
                        if (KnxAreas[area.Id].Lines[0].LineModel == null)
                        {
                            CreateCoreLine(area.Id, 0);
                        }

                        if (KnxAreas[area.Id].Lines[0].PowerSupply == null)
                        {
                            CreateCorePowerSupply(area.Id, 0, 1, KnxLevel.Line);
                        }                        
                        CreateCoreRouter(area.Id, 0, KnxLevel.Area);
                    }

                    foreach (KnxLine knxLine in area.Lines)
                    {
                        if (knxLine.Id > 0 && knxLine.LineModel != null  && knxLine.LineCoupler == null)
                        {
                            CreateCoreCoupler(area.Id, knxLine.Id, KnxLevel.Line);
                        }
                    }
                }
            }

        }

        static void VerifyIpMainline()
        {

            int nbLineWithParticipants = KnxAreas.SelectMany(knxArea => knxArea.Lines)
                .Count(knxLine => knxLine.Id != 0 && LineHasParticipants(knxLine.LineModel));

            foreach (KnxArea area in KnxAreas)
            {
                area.HasParticipant = area.Lines.Count(l => l.Segments.Any(s => s.Devices.Count > 0)) > 0;

                foreach (KnxLine line in area.Lines)
                {
                    // With two or more populated lines, each line holding devices in its segments
                    // gets a router if it lacks one, and empty lines lose theirs. With one or
                    // none, every line coupler slot is cleared.
                    if (nbLineWithParticipants > 1)
                    {
                        if (line.Segments.Any(s => s.Devices.Count > 0))
                        {
                            if (line.LineCoupler != null)
                                continue;
                            CreateCoreRouter(area.Id, line.Id, KnxLevel.Line);
                        }
                        else
                        {
                            line.LineCoupler = DeleteDevice(line.LineCoupler);
                        }
                        
                    }
                    else
                    {
                        line.LineCoupler = DeleteDevice(line.LineCoupler);
                    }
                }
            }

        }

        /// <summary>
        /// Returns every device of segment 0.0.1 to the not-associated state, the same backbone
        /// line, segment 4 and IA 0 that RemoveDeviceFromSegment uses. It then clears area 0's flag
        /// and deletes its power supply. An empty segment returns before anything changes.
        /// </summary>
        public static void RemoveDevicesFromArea0()
        {
            // A copy is iterated because each device is removed from the segment list inside the
            // loop.
            List<KnxDevice> listDevices = new List<KnxDevice>(KnxAreas[0].Lines[0].Segments[0].Devices);

            Line backboneLine = installation.GetLines().FirstOrDefault(l => l.Address == 0);

            if (listDevices.Count == 0)
                return;

            foreach (KnxDevice device in listDevices)
            {
                SModeDeviceDesigner.UpdateIA(device.BusDevice, backboneLine, 4, 0);
                KnxAreas[0].Lines[0].Segments[0].Devices.Remove(device);

                AssociatedDevices.Remove(device);
                NotAssociatedDevices.Add(device);
            }

            KnxAreas[0].HasParticipant = false;
            KnxAreas[0].PowerSupply = DeleteDevice(KnxAreas[0].PowerSupply);

        }


        /// <summary>
        /// Change all line and area couplers to routers
        /// </summary>
        public static void SwapTpToIpBackbone()
        {
            // Each existing area coupler is replaced by a router in the same slot; areas without
            // one are left for VerifyIpBackbone to complete.
            foreach (KnxArea area in KnxAreas)
            {
                if (area.LineCoupler != null)
                {
                    area.LineCoupler = DeleteDevice(area.LineCoupler);
                    CreateCoreRouter(area.Id, 0, KnxLevel.Area);
                }
            }
            // The IP backbone has no backbone power supply, so area 0's is deleted before
            // verification.
            KnxAreas[0].PowerSupply = DeleteDevice(KnxAreas[0].PowerSupply);
            VerifyIpBackbone();
            ComputeTopologyConsumption();
        }

        /// <summary>
        /// Reverse swap: routers become line couplers. VerifyTpBackbone then recreates the backbone
        /// power supply through CheckConsumption when several areas have participants, or an
        /// area-level supply when area 0 alone has participants.
        /// </summary>
        public static void SwapIpToTpBackbone()
        {
            foreach (KnxArea area in KnxAreas)
            {
                if (area.LineCoupler != null)
                {
                    area.LineCoupler = DeleteDevice(area.LineCoupler);
                    CreateCoreCoupler(area.Id, 0, KnxLevel.Area);
                }
            }            
            VerifyTpBackbone();
            ComputeTopologyConsumption();
        }
    }
}
