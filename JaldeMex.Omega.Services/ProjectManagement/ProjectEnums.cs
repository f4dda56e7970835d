namespace JaldeMex.Omega.Services.ProjectManagement
{
    /// <summary>
    /// Kind of building the project is for
    /// </summary>
    public enum ProjectTypeEnum
    {
        Residential,
        Offices,
        Hotel,
        Education,
        HealthCare,
        Retail,
        Other
    }

    /// <summary>
    /// Progress of the project
    /// </summary>
    public enum ProjectStatusEnum
    {
        AllSelected
    }

    /// <summary>
    /// Side panel of the design tab left open in the project
    /// </summary>
    public enum SidePanelEnum
    {
        None,
        Catalog,
        Scene,
        EquipmentCatalogPanel
    }
}
