// Stands in for MiniJSON's Json: the same parse as the JsonFx stand-in's JsonReader.
namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Object graph as JsonFx.Json.JsonReader.Deserialize(string) gives it.
        /// </summary>
        public static object Deserialize(string json)
        {
            return JsonFx.Json.JsonReader.Deserialize(json);
        }
    }
}
