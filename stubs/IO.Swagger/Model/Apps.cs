// Stand-in for the app and user models of IO.Swagger.Model (the Swagger-generated controller client).
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    public class App
    {
        public string Name { get; set; }
        public bool? Hidden { get; set; }
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserAccessType
    {
        Admin
    }

    // A user account as the controller lists it.
    public class User
    {
        public string Login { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public UserAccessType? AccessSchedulers { get; set; }
        public UserAccessType? AccessTrends { get; set; }
        public UserAccessType? AccessVis { get; set; }
    }

    // A user account as it is sent to be created.
    public class UserCreate : User
    {
        public UserCreate()
        {
        }

        public UserCreate(string password, string login, UserAccessType? accessSchedulers,
            UserAccessType? accessTrends, string name, UserAccessType? accessVis)
        {
            Password = password;
            Login = login;
            AccessSchedulers = accessSchedulers;
            AccessTrends = accessTrends;
            Name = name;
            AccessVis = accessVis;
        }
    }
}
