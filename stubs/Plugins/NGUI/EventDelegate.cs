// Stands in for NGUI's EventDelegate: a callback, or a method found by name on a target with its parameters, run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public object value;
    }

    public bool oneShot;
    public Parameter[] parameters = new Parameter[0];

    private Callback _callback;
    private MonoBehaviour _target;
    private string _methodName;
    private MethodInfo _method;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    // Finds the named method on the target (its own class or a base, public or not) and makes one
    // Parameter slot for each of its parameters.
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        _methodName = methodName;
        for (Type type = target != null ? target.GetType() : null; type != null && _method == null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == methodName)
                {
                    _method = method;
                    break;
                }
            }
        }
        if (_method == null) return;
        parameters = new Parameter[_method.GetParameters().Length];
        for (int i = 0; i < parameters.Length; i++) parameters[i] = new Parameter();
    }

    public bool Execute()
    {
        if (_callback != null)
        {
            _callback();
            return true;
        }
        if (_method == null || _target == null) return false;
        object[] args = new object[parameters.Length];
        for (int i = 0; i < args.Length; i++) args[i] = parameters[i] != null ? parameters[i].value : null;
        _method.Invoke(_target, args);
        return true;
    }

    public override bool Equals(object obj)
    {
        EventDelegate other = obj as EventDelegate;
        if (other == null) return false;
        if (_callback != null || other._callback != null) return Equals(_callback, other._callback);
        return ReferenceEquals(_target, other._target) && _methodName == other._methodName;
    }

    public override int GetHashCode()
    {
        return _callback != null ? _callback.GetHashCode() : (_methodName ?? "").GetHashCode();
    }

    // Runs each delegate of the list in order; a oneShot one is removed after it has run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null) del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del)
            {
                continue;
            }
            if (del != null && del.oneShot)
            {
                list.RemoveAt(i);
                continue;
            }
            i++;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        Set(list, del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        Add(list, del);
        return del;
    }

    // A delegate equal to one already in the list (same callback, or same target and method) is not added twice.
    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list.Contains(del)) return;
        list.Add(del);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return Remove(list, new EventDelegate(callback));
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate del)
    {
        return list != null && list.Remove(del);
    }
}
