// Stand-in for the JsonFx plug-in: reading and writing JSON is handed on to System.Text.Json,
// public fields included.
using System.Text.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T Deserialize<T>(string value) => JsonSerializer.Deserialize<T>(value, options);
    }

    public class JsonWriter
    {
        public static string Serialize(object data) => JsonSerializer.Serialize(data, data.GetType(), JsonReader.options);
    }
}
