// Stands in for JsonFx's JsonWriter, handing the writing on to Newtonsoft.Json.
using NJ = Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        /// <summary>
        /// Writes dictionaries as objects (keys as strings), lists and arrays as arrays, an object's
        /// public fields and properties as an object, enums as their numbers.
        /// </summary>
        public static string Serialize(object value)
        {
            return NJ.JsonConvert.SerializeObject(value);
        }
    }
}
