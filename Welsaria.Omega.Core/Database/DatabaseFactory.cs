using System;
using System.IO;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// The project "database": one project file (.opf, created from Database/template.odb) holding the
    /// installation as JSON. One file is open at a time; every change made through the designers is written to it
    /// before the call returns.
    /// </summary>
    public static class DatabaseFactory
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.None
        };

        private static string currentPath;
        private static Installation currentInstallation;

        /// <summary>
        /// Open the project file; its installation becomes the current one
        /// </summary>
        /// <exception cref="IOException">the file can't be read</exception>
        /// <exception cref="JsonException">the file doesn't hold an installation</exception>
        public static void OpenCurrentDatabase(string path)
        {
            CloseCurrentDatabase();
            var installation = JsonConvert.DeserializeObject<Installation>(File.ReadAllText(path), settings);
            currentInstallation = installation ?? throw new JsonSerializationException("The project file holds no installation: " + path);
            currentPath = path;
        }

        /// <summary>
        /// Close the current project file
        /// </summary>
        public static void CloseCurrentDatabase()
        {
            currentInstallation = null;
            currentPath = null;
        }

        /// <summary>
        /// The installation of the open project file
        /// </summary>
        internal static Installation CurrentInstallation =>
            currentInstallation ?? throw new InvalidOperationException("No project file is open");

        /// <summary>
        /// Write the installation to the open project file
        /// </summary>
        internal static void Save(Installation installation)
        {
            if (installation != currentInstallation)
            {
                throw new InvalidOperationException("The installation does not belong to the open project file");
            }

            File.WriteAllText(currentPath, JsonConvert.SerializeObject(installation, typeof(Installation), settings));
        }
    }
}
