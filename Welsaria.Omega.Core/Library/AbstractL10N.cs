using System.Collections.Generic;
using Newtonsoft.Json;

namespace Welsaria.Omega.Core.Library
{
    /// <summary>
    /// Localized texts of a library item in one language, by item ("label", "shortLabel", "desc", ...).
    /// </summary>
    [JsonConverter(typeof(L10NConverter))]
    public abstract class AbstractL10N
    {
        public abstract string this[string item] { get; set; }
    }

    /// <summary>
    /// Localized texts held in a dictionary.
    /// </summary>
    public class SimpleL10N : AbstractL10N
    {
        public Dictionary<string, string> Items { get; set; } = new Dictionary<string, string>();

        public override string this[string item]
        {
            get { return Items.TryGetValue(item, out string value) ? value : null; }
            set { Items[item] = value; }
        }
    }
}

namespace Welsaria.Omega.Core.Library
{
    /// <summary>
    /// Reads and writes the localized texts of a language as a plain JSON object.
    /// </summary>
    public class L10NConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(AbstractL10N).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, (value as SimpleL10N)?.Items);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            return new SimpleL10N { Items = serializer.Deserialize<Dictionary<string, string>>(reader) ?? new Dictionary<string, string>() };
        }
    }
}
