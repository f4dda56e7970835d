using System.Collections.Generic;
using Newtonsoft.Json;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A scene of the installation: a link of the functions it drives and the values it sets on them.
    /// </summary>
    [JsonObject(MemberSerialization.Fields, IsReference = true)]
    public class Scene
    {
        private readonly int id;
        private readonly Link link;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        [JsonConstructor]
        private Scene() { }

        internal Scene(Installation installation, string name)
        {
            id = installation.NextId();
            Name = name;
            link = new Link(installation, null, name, LinkType.Scene);
            Categories = new string[0];
        }

        public int Id => id;
        public string Name { get; set; }
        public string Description { get; set; }
        public string[] Categories { get; set; }

        /// <summary>
        /// KNX scene number (1 to 64; 0: none given yet)
        /// </summary>
        internal int Number { get; set; }

        /// <summary>
        /// The link of the functions driven by the scene
        /// </summary>
        public Link Link => link;

        /// <summary>
        /// The value the scene sets on the given value index of a function, null when none
        /// </summary>
        public SceneValue GetValue(IFunction function, int index)
        {
            return values.TryGetValue(Key(function, index), out var value) ? new SceneValue(index, value) : null;
        }

        internal void SetValue(IFunction function, int index, string value)
        {
            values[Key(function, index)] = value;
        }

        private static string Key(IFunction function, int index)
        {
            return function.Id + "/" + index;
        }
    }
}
