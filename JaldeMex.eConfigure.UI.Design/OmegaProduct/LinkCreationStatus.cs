namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
    /// <summary>
    /// Represents the status when trying to create a link between two objects.
    /// </summary>
    public enum LinkCreationStatus
    {
        /// <summary>
        /// No links are created anyway because the objects are simply not linkable.
        /// </summary>
        NotLinkable,

        /// <summary>
        /// No links are created anyway because user-information are missing.
        /// </summary>
        NotLinkableWithUserInformation,

        /// <summary>
        /// Provided objects are directly linkable.
        /// </summary>
        DirectlyLinkable,

        /// <summary>
        /// New member will be added to an existing group for the link creation.
        /// </summary>
        AddMember,

        /// <summary>
        /// User choice is required by adding new member or creating new group for the link creation.
        /// </summary>
        UserChoiceRequired,

        /// <summary>
        /// Cannot create a link between
        ///     One KNX device object and a Eta scene object
        ///     One KNX device object and one legacy device object.
        ///     One legacy device object and one legacy device object.
        /// </summary>
        NotCompatible,
    }
}
