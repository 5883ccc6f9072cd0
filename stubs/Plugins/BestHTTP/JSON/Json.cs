// Stands in for BestHTTP's JSON encoder, handing on to Newtonsoft.Json.
namespace BestHTTP.JSON
{
    public class Json
    {
        public static string Encode(object json)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(json);
        }
    }
}
