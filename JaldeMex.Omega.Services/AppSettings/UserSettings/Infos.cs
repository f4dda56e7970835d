/*
 * Groups a user's token, profile and last-connection number, with the token and profile built by
 * their defaults so neither is null after construction.
 */
namespace JaldeMex.Omega.Services.AppSettings.UserSettings
{
    public class Infos
    {
        private Token token = new Token();
        private Profile profile = new Profile();
        private int lastConnection;

        public Token Token { get => token; set => token = value; }
        public Profile Profile { get => profile; set => profile = value; }
        public int LastConnection { get => lastConnection; set => lastConnection = value; }
    }
}
