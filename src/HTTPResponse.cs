using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// One value of a JSON reply as JsonFx reads it: an object is a Dictionary&lt;string, object&gt;,
/// an array a list of values, a number an int, long or double, then strings, bools and null.
/// The keyed reads take a field of an object and throw when the key is missing; the plain reads
/// take the value itself. Numbers are read into whatever numeric type is asked for.
/// </summary>
public class HTTPResponse
{
    private object _data;

    public HTTPResponse(object data)
    {
        _data = data;
    }

    public int DecodeInt() { return Convert.ToInt32(_data, CultureInfo.InvariantCulture); }
    public ulong DecodeUInt64() { return Convert.ToUInt64(_data, CultureInfo.InvariantCulture); }
    public float DecodeFloat() { return Convert.ToSingle(_data, CultureInfo.InvariantCulture); }
    public bool DecodeBool() { return Convert.ToBoolean(_data, CultureInfo.InvariantCulture); }
    public string DecodeStr() { return Convert.ToString(_data, CultureInfo.InvariantCulture); }

    public int DecodeInt(string key) { return GetField(key).DecodeInt(); }
    public ulong DecodeUInt64(string key) { return GetField(key).DecodeUInt64(); }
    public float DecodeFloat(string key) { return GetField(key).DecodeFloat(); }
    public bool DecodeBool(string key) { return GetField(key).DecodeBool(); }
    public string DecodeStr(string key) { return GetField(key).DecodeStr(); }
    public HTTPResponse[] DecodeArr(string key) { return GetField(key).DecodeArr(); }
    public Dictionary<string, HTTPResponse> DecodeDic(string key) { return GetField(key).DecodeDic(); }

    /// <summary>
    /// A null value reads as an empty array.
    /// </summary>
    public HTTPResponse[] DecodeArr()
    {
        IList list = _data as IList;
        HTTPResponse[] responseArray = new HTTPResponse[list == null ? 0 : list.Count];
        for (int i = 0; i < responseArray.Length; ++i)
        {
            responseArray[i] = new HTTPResponse(list[i]);
        }

        return responseArray;
    }

    public Dictionary<string, HTTPResponse> DecodeDic()
    {
        Dictionary<string, HTTPResponse> responseDictionary = new Dictionary<string, HTTPResponse>();
        foreach (KeyValuePair<string, object> field in (IDictionary<string, object>)_data)
        {
            responseDictionary.Add(field.Key, new HTTPResponse(field.Value));
        }

        return responseDictionary;
    }

    /// <summary>
    /// True when the object has no such key or its value is null.
    /// </summary>
    public bool IsEmpty(string key)
    {
        object value = null;
        return ((IDictionary<string, object>)_data).TryGetValue(key, out value) == false || value == null;
    }

    /// <summary>
    /// Fills a new T from the object's fields: each property of T or its bases, public or not,
    /// with a setter of any access, takes the field of the same name. Fields T has no property
    /// for are skipped, and properties with no field keep their default.
    /// </summary>
    public T Decode<T>()
    {
        IDictionary<string, object> fields = (IDictionary<string, object>)_data;
        T result = (T)Activator.CreateInstance(typeof(T), true);

        for (Type type = typeof(T); type != null; type = type.BaseType)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                object value = null;
                if (property.CanWrite == false || fields.TryGetValue(property.Name, out value) == false)
                {
                    continue;
                }

                property.SetValue(result, ConvertValue(value, property.PropertyType), null);
            }
        }

        return result;
    }

    private HTTPResponse GetField(string key)
    {
        return new HTTPResponse(((IDictionary<string, object>)_data)[key]);
    }

    private static object ConvertValue(object value, Type type)
    {
        if (value == null)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        if (type.IsEnum)
        {
            return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }

        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
