using System.Collections.Generic;

/// <summary>
/// A request to one of the JSON servers. Type is the API path added to the server address, and
/// Params holds the body's fields, sent as one JSON object. Encoding a key again replaces its
/// value, so a resent request keeps one of each field.
/// </summary>
public class HTTPRequest
{
    private string _type;
    private Dictionary<string, object> _params = new Dictionary<string, object>();

    public HTTPRequest(string type)
    {
        _type = type;
    }

    public string Type { get { return _type; } }
    public Dictionary<string, object> Params { get { return _params; } }

    public void EncodeStr(string key, string value)
    {
        _params[key] = value;
    }

    public void EncodeInt(string key, int value)
    {
        _params[key] = value;
    }

    public void EncodeUInt64(string key, ulong value)
    {
        _params[key] = value;
    }

    public void EncodeBool(string key, bool value)
    {
        _params[key] = value;
    }

    /// <summary>
    /// Each item goes out as a JSON object of its public properties.
    /// </summary>
    public void EncodeList<T>(string key, List<T> value)
    {
        _params[key] = value;
    }
}
