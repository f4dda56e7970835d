using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using JaldeMex.Omega.Services.AppSettings.PreferencesSettings;

namespace JaldeMex.Omega.Services.AppSettings
{
    /// <summary>
    /// Level the preferences are edited at
    /// </summary>
    public enum PreferencesLevel
    {
        Default,
        User,
        Project,
        StartPage
    }

    /// <summary>
    /// The user preferences, kept in Preferences.json of the user data folder (one entry per user)
    /// </summary>
    public class Preferences
    {
        public static Preferences Instance { get; } = new Preferences();

        /// <summary>
        /// The preferences of the current user
        /// </summary>
        public PreferencesUser Infos { get; set; } = new PreferencesUser();

        /// <summary>
        /// The users of the preferences file
        /// </summary>
        public List<PreferencesUser> JsonUsers { get; set; } = new List<PreferencesUser>();

        /// <summary>
        /// The content of the preferences file
        /// </summary>
        public PreferencesBase JsonUserSettings { get; set; } = new PreferencesBase();

        private static string FilePath => Path.Combine(ConfigSettings.ConfigSettings.UserDataFolder, ConfigSettings.ConfigSettings.PreferencesFileName);

        /// <summary>
        /// Read the preferences file and take the user's preferences (new ones if the user has none yet)
        /// </summary>
        public void Initialize(string userName)
        {
            if (File.Exists(FilePath))
            {
                JsonUserSettings = JsonConvert.DeserializeObject<PreferencesBase>(File.ReadAllText(FilePath)) ?? new PreferencesBase();
            }
            JsonUsers = JsonUserSettings.USERS ?? new List<PreferencesUser>();
            Infos = JsonUsers.FirstOrDefault(u => u.UserName == userName);
            if (Infos == null)
            {
                Infos = new PreferencesUser { UserName = userName };
                JsonUsers.Add(Infos);
            }
        }

        /// <summary>
        /// Write the preferences file
        /// </summary>
        public void Commit()
        {
            JsonUserSettings.USERS = JsonUsers;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(JsonUserSettings, Formatting.Indented));
        }
    }
}
