/*
 * Holds one social identity as three strings, each starting empty, so a new instance has no null
 * values.
 */
namespace JaldeMex.Omega.Services.AppSettings.UserSettings
{
    /// <summary>
    /// class
    ///     SocialIdentities
    ///     
    /// goal
    ///     handle socialIdentities info
    /// </summary>
    public class SocialIdentities
    {
        private string _providerName = "";
        private string _providerUserId = "";
        private string _userPictureUrl = "";

        /// <summary>
        /// These lower-case properties read and write the private fields declared just above.
        /// </summary>
        public string providerName { get => _providerName; set => _providerName = value; }
        public string providerUserId { get => _providerUserId; set => _providerUserId = value; }
        public string userPictureUrl { get => _userPictureUrl; set => _userPictureUrl = value; }
    }
}
