/*
 * Sets one public property of a stored object from a string. Callers configure the target object,
 * property name and value through the separate setters or SetData, then call Apply. Apply finds
 * the property by name through reflection on the object's runtime type and converts the string
 * according to the property's type.
 */
using System;
using System.Reflection;

using UnityEngine;

/// <summary>
/// DE-2477
/// TimerDestroy, SpriteAnimation, FollowerPoint 모두에게 이벤트로 프로퍼티 셋팅을 받기 위해 만각.
/// </summary>
public class PropertyValueSetting : MonoBehaviour
{
    private object _objectInstance;
    private string _settingValue;
    private string _propertyName                = string.Empty;

    public void SetObjectInstance(object objectInstance)
    {
        this._objectInstance = objectInstance;
    }

    public void SetPropertyName(string propertyName)
    {
        this._propertyName = propertyName;
    }

    public void SetValue(string value)
    {
        this._settingValue = value;
    }

    public void SetData(object objectInstance, string propertyName, string value)
    {
        this.SetObjectInstance(objectInstance);
        this.SetPropertyName(propertyName);
        this.SetValue(value);
    }

    public void Apply()
    {
        if(this._objectInstance == null)
        {
            Debug.LogError("[PropertyValueSetting] Apply, _objectInstance is null");
            return;
        }

        if(string.IsNullOrEmpty(this._propertyName) == true)
        {
            Debug.LogError("[PropertyValueSetting] Apply, _propertyName is empty or null");
            return;
        }

        var objectType = this._objectInstance.GetType();
        // GetProperty with only a name finds public properties.
        var target = objectType.GetProperty(this._propertyName);

        object value = null;
        // Supported types are int, float and bool through Convert, string as given, and a
        // ParticleSystem.MinMaxCurve built as a constant, so "2.5" gives a constant curve of 2.5.
        // A property of any other type receives null.
        if(target.PropertyType == typeof(int))
            value = Convert.ToInt32(this._settingValue);
        else if(target.PropertyType == typeof(float))
            value = Convert.ToSingle(this._settingValue);
        else if (target.PropertyType == typeof(bool))
            value = Convert.ToBoolean(this._settingValue);
        else if(target.PropertyType == typeof(string))
            value = this._settingValue;
        else if(target.PropertyType == typeof(ParticleSystem.MinMaxCurve))
            value = new ParticleSystem.MinMaxCurve(Convert.ToSingle(this._settingValue));

        target.SetValue(this._objectInstance, value, null);
    }

}
