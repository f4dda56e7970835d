/*
 * Holds an access token, token type, expiry and refresh token, all as plain strings. The
 * constructor sets each one to empty, so none is null at first.
 */
namespace JaldeMex.Omega.Services.AppSettings.UserSettings
{
    public class Token
    {
        string _access_token;
        string _token_type;
        /// <summary>
        /// Expires_in is a string, so any numeric use of the expiry needs parsing elsewhere.
        /// </summary>
        string _expires_in;
        string _refresh_token;

        public string Access_token { get => _access_token; set => _access_token = value; }
        public string Token_type { get => _token_type; set => _token_type = value; }
        public string Expires_in { get => _expires_in; set => _expires_in = value; }
        public string Refresh_token { get => _refresh_token; set => _refresh_token = value; }

        public Token()
        {
            Access_token = "";
            Token_type = "";
            Expires_in = "";
            Refresh_token = "";
        }
    }
}
