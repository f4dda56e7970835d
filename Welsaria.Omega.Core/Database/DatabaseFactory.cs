using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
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
            Formatting = Formatting.None,
            SerializationBinder = new ProjectTypeBinder()
        };

        // resolves only the types of the model (and generic collections and arrays of them) named in a project file
        private sealed class ProjectTypeBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                if (!IsAllowed(type))
                {
                    throw new JsonSerializationException("The project file names a type that is not part of the model: " + typeName);
                }
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    var definition = type.GetGenericTypeDefinition();
                    return (definition.Assembly == typeof(Installation).Assembly || definition.Namespace == "System.Collections.Generic")
                        && type.GetGenericArguments().All(IsAllowed);
                }
                return type.Assembly == typeof(Installation).Assembly || type.IsPrimitive || type == typeof(string);
            }
        }

        private static string currentPath;
        private static Installation currentInstallation;
        private static string currentText;
        // the installations of the files closed, with what each file held: a file opened again unchanged keeps its
        // installation, so that what holds it stays valid (the current project reopened after another was read)
        private static readonly Dictionary<string, Tuple<Installation, string>> closed = new Dictionary<string, Tuple<Installation, string>>();

        /// <summary>
        /// Open the project file; its installation becomes the current one
        /// </summary>
        /// <exception cref="IOException">the file can't be read</exception>
        /// <exception cref="JsonException">the file doesn't hold an installation</exception>
        public static void OpenCurrentDatabase(string path)
        {
            CloseCurrentDatabase();
            var text = File.ReadAllText(path);
            if (closed.TryGetValue(Path.GetFullPath(path), out var kept) && kept.Item2 == text)
            {
                currentInstallation = kept.Item1;
            }
            else
            {
                var installation = JsonConvert.DeserializeObject<Installation>(text, settings);
                currentInstallation = installation ?? throw new JsonSerializationException("The project file holds no installation: " + path);
            }
            currentPath = path;
            currentText = text;
        }

        /// <summary>
        /// Close the current project file
        /// </summary>
        public static void CloseCurrentDatabase()
        {
            if (currentPath != null)
            {
                closed[Path.GetFullPath(currentPath)] = Tuple.Create(currentInstallation, currentText);
            }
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

            currentText = JsonConvert.SerializeObject(installation, typeof(Installation), settings);
            File.WriteAllText(currentPath, currentText);
        }
    }
}
