using System.Text;

namespace Welsaria.Omega.Core.Configuration.Ets.Properties
{
    /// <summary>
    /// The default ETS files and the bus interface parameters that are written into the ETS user settings.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Default content of the ETS user settings file (user.settings).</summary>
        internal const string userSettings =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<EtsUserSettings>
  <Presentation><ShowSplashScreen>true</ShowSplashScreen></Presentation>
  <Update><AutomaticSoftwareUpdates>true</AutomaticSoftwareUpdates></Update>
  <ManagementData><CheckForUpdates>true</CheckForUpdates></ManagementData>
  <OnlineCatalog><EnableOnlineCatalog>true</EnableOnlineCatalog></OnlineCatalog>
  <Connection><FalconConnectionParametersForSerialization /></Connection>
  <ProjectCheck>
    <TopologyCheck>
      <GroupActive>true</GroupActive>
      <BackboneLineIpCheck>true</BackboneLineIpCheck>
      <ChokeCountCheck>true</ChokeCountCheck>
      <CouplerAddressCheck>true</CouplerAddressCheck>
      <PowerConsumptionCheck>true</PowerConsumptionCheck>
      <RepeaterCheck>true</RepeaterCheck>
      <RouterTopologyCheck>true</RouterTopologyCheck>
      <IdentifiersCheck>true</IdentifiersCheck>
    </TopologyCheck>
  </ProjectCheck>
  <Compatibility><EnableCompatibility>false</EnableCompatibility></Compatibility>
</EtsUserSettings>";

        /// <summary>Default ETS workspace (Default.workspace), showing one add-in page.</summary>
        internal static byte[] DefaultWorkspace => Encoding.UTF8.GetBytes(
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Workspace>
  <FileName />
  <TabPages>
    <TabPage>
      <ContentPanelSettings>
        <ContentPanelSettings><AddInId /></ContentPanelSettings>
      </ContentPanelSettings>
    </TabPage>
  </TabPages>
</Workspace>");

        /// <summary>User settings parameters of a USB bus interface.</summary>
        internal const string UsbParametersUser =
@"<FalconOpenParameters.UserSettingsFalconParameters xmlns=""http://schemas.datacontract.org/2004/07/Knx.Ets.ViewModel.OnlineOperations"">
  <IndividualAddress /><ManufacturerId />
  <Parameters><Name xmlns="""" /><DevicePath xmlns="""" /><KnxManufacturerId xmlns="""" /></Parameters>
</FalconOpenParameters.UserSettingsFalconParameters>";

        /// <summary>Bus connections (BusConnections.xml) with one IP/Tunneling bus interface.</summary>
        internal const string IpTunnelingParametersGlobal =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<ArrayOfFalconOpenParameters xmlns=""http://schemas.datacontract.org/2004/07/Knx.Ets.ViewModel.OnlineOperations"">
  <FalconOpenParameters>
    <IndividualAddress /><MacAddress />
    <Parameters><Name xmlns="""" /><IPAddress xmlns="""" /><IPPort xmlns="""" /></Parameters>
  </FalconOpenParameters>
</ArrayOfFalconOpenParameters>";

        /// <summary>User settings parameters of an IP/Tunneling bus interface.</summary>
        internal const string IpTunnelingParametersUser =
@"<FalconOpenParameters.UserSettingsFalconParameters xmlns=""http://schemas.datacontract.org/2004/07/Knx.Ets.ViewModel.OnlineOperations"">
  <IndividualAddress /><MacAddress />
  <Parameters><Name xmlns="""" /><IPAddress xmlns="""" /><IPPort xmlns="""" /></Parameters>
</FalconOpenParameters.UserSettingsFalconParameters>";
    }
}
