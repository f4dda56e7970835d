namespace JaldeMex.Omega.UI.Design.Scene
{
    /// <summary>
    /// Represents the different types of scene templates
    /// </summary>
    public enum SceneTemplate
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Scene to leave building
        /// </summary>
        LeaveBuilding,

        /// <summary>
        /// Scene to Enter building
        /// </summary>
        EnterBuilding,

        /// <summary>
        /// Scene to switch off building
        /// </summary>
        LightOffBuilding,

        /// <summary>
        /// Scene to switch on building
        /// </summary>
        LightOnBuilding,

        /// <summary>
        /// Scene to switch off floor
        /// </summary>
        LightOffFloor,

        /// <summary>
        /// Scene to switch on floor
        /// </summary>
        LightOnFloor,

        /// <summary>
        /// Scene to down blind building
        /// </summary>
        BlindDownBuilding,

        /// <summary>
        /// Scene to up blind building
        /// </summary>
        BlindUpBuilding,

        /// <summary>
        /// Scene to down blind floor
        /// </summary>
        BlindDownFloor,

        /// <summary>
        /// Scene to up blind floor
        /// </summary>
        BlindUpFloor,
    }
}
