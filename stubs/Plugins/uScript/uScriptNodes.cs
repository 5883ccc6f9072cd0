// Stands in for the uScript action and condition nodes that the graphs call (uScriptAct_*, uScriptCon_*).
using System;
using UnityEngine;

public class uScriptAct_AddFloat_v2 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(float A, float B, out float FloatResult, out int IntResult)
    {
        FloatResult = A + B;
        IntResult = (int)FloatResult;
    }
}

public class uScriptAct_AddInt_v2 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(int A, int B, out int IntResult, out float FloatResult)
    {
        IntResult = A + B;
        FloatResult = IntResult;
    }
}

public class uScriptAct_AddVector3_v2 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Vector3 A, Vector3 B, out Vector3 Result)
    {
        Result = A + B;
    }
}

public class uScriptAct_SubtractInt : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(int A, int B, out int IntResult, out float FloatResult)
    {
        IntResult = A - B;
        FloatResult = IntResult;
    }
}

public class uScriptAct_SubtractVector3 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Vector3 A, Vector3 B, out Vector3 Result)
    {
        Result = A - B;
    }
}

public class uScriptAct_MultiplyFloat_v2 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(float A, float B, out float FloatResult, out int IntResult)
    {
        FloatResult = A * B;
        IntResult = (int)FloatResult;
    }
}

public class uScriptAct_MultiplyInt_v2 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(int A, int B, out int IntResult, out float FloatResult)
    {
        IntResult = A * B;
        FloatResult = IntResult;
    }
}

public class uScriptAct_DivideFloat : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(float A, float B, out float FloatResult, out int IntResult)
    {
        FloatResult = A / B;
        IntResult = (int)FloatResult;
    }
}

public class uScriptAct_DivideInt : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(int A, int B, out int IntResult, out float FloatResult)
    {
        IntResult = A / B;
        FloatResult = (float)A / B;
    }
}

public class uScriptAct_InvertFloat : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(float Target, out float Value)
    {
        Value = -Target;
    }
}

public class uScriptAct_InvertVector3 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Vector3 Target, bool IgnoreX, bool IgnoreY, bool IgnoreZ, out Vector3 Value)
    {
        Value = new Vector3(IgnoreX ? Target.x : -Target.x, IgnoreY ? Target.y : -Target.y, IgnoreZ ? Target.z : -Target.z);
    }
}

public class uScriptAct_SetInt : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(int Value, out int Target)
    {
        Target = Value;
    }
}

public class uScriptAct_SetRandomInt : uScriptLogic
{
    public bool Out { get { return true; } }

    // Min and Max are both possible results.
    public void In(int Min, int Max, out int TargetInt)
    {
        TargetInt = UnityEngine.Random.Range(Min, Max + 1);
    }
}

public class uScriptAct_GetComponentsVector2 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Vector2 InputVector2, out float X, out float Y)
    {
        X = InputVector2.x;
        Y = InputVector2.y;
    }
}

public class uScriptAct_GetComponentsVector3 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Vector3 InputVector3, out float X, out float Y, out float Z)
    {
        X = InputVector3.x;
        Y = InputVector3.y;
        Z = InputVector3.z;
    }
}

public class uScriptAct_GetComponentsQuaternion : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Quaternion InputQuaternion, out float X, out float Y, out float Z, out float W)
    {
        X = InputQuaternion.x;
        Y = InputQuaternion.y;
        Z = InputQuaternion.z;
        W = InputQuaternion.w;
    }
}

public class uScriptAct_SetComponentsVector2 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(float X, float Y, out Vector2 OutputVector2)
    {
        OutputVector2 = new Vector2(X, Y);
    }
}

public class uScriptAct_SetComponentsVector3 : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(float X, float Y, float Z, out Vector3 OutputVector3)
    {
        OutputVector3 = new Vector3(X, Y, Z);
    }
}

public class uScriptAct_SetComponentsQuaternion : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(float X, float Y, float Z, float W, out Quaternion OutputQuaternion)
    {
        OutputQuaternion = new Quaternion(X, Y, Z, W);
    }
}

public class uScriptAct_QuaternionFromVectors : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Vector3 forward, Vector3 up, out Quaternion result)
    {
        result = LookRotation(forward, up);
    }

    // The rotation whose forward axis points along forward, with its up axis as near up as it can be
    // (the world's up when up is zero or along forward).
    private static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        Vector3 f = forward.normalized;
        if (f.sqrMagnitude == 0f) return Quaternion.identity;
        Vector3 r = Cross(up, f).normalized;
        if (r.sqrMagnitude == 0f) r = Cross(Vector3.up, f).normalized;
        if (r.sqrMagnitude == 0f) r = Vector3.right;
        Vector3 u = Cross(f, r);
        float trace = r.x + u.y + f.z;
        if (trace > 0f)
        {
            float s = Mathf.Sqrt(trace + 1f) * 2f;
            return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
        }
        if (r.x > u.y && r.x > f.z)
        {
            float s = Mathf.Sqrt(1f + r.x - u.y - f.z) * 2f;
            return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
        }
        if (u.y > f.z)
        {
            float s = Mathf.Sqrt(1f + u.y - r.x - f.z) * 2f;
            return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
        }
        float s2 = Mathf.Sqrt(1f + f.z - r.x - u.y) * 2f;
        return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, 0.25f * s2, (r.y - u.x) / s2);
    }

    private static Vector3 Cross(Vector3 a, Vector3 b)
    {
        return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
}

public class uScriptAct_GetVector3Distance : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Vector3 A, Vector3 B, out float Distance)
    {
        Distance = Vector3.Distance(A, B);
    }
}

public class uScriptAct_GetTransform : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(GameObject Target, out Transform targetTransform)
    {
        targetTransform = Target != null ? Target.transform : null;
    }
}

public class uScriptAct_GetPositionFromTransform : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(Transform target, bool getLocal, out Vector3 position, out Vector3 forward, out Vector3 right, out Vector3 up, out Matrix4x4 worldMatrix)
    {
        position = Vector3.zero;
        forward = Vector3.forward;
        right = Vector3.right;
        up = Vector3.up;
        worldMatrix = default(Matrix4x4);
        if (target == null) return;
        Quaternion rotation = target.rotation;
        position = getLocal ? target.localPosition : target.position;
        forward = rotation * Vector3.forward;
        right = rotation * Vector3.right;
        up = rotation * Vector3.up;
        Vector3 scale = target.localScale;
        for (Transform p = target.parent; p != null; p = p.parent) scale = new Vector3(scale.x * p.localScale.x, scale.y * p.localScale.y, scale.z * p.localScale.z);
        worldMatrix = LocalToWorld(target.position, rotation, scale);
    }

    // The matrix that takes a point of the object's space into the world: rotated, scaled axes as
    // its first three columns, the position as the fourth.
    private static Matrix4x4 LocalToWorld(Vector3 position, Quaternion rotation, Vector3 scale)
    {
        Vector3 x = rotation * new Vector3(scale.x, 0f, 0f);
        Vector3 y = rotation * new Vector3(0f, scale.y, 0f);
        Vector3 z = rotation * new Vector3(0f, 0f, scale.z);
        Matrix4x4 m = new Matrix4x4();
        m.m00 = x.x; m.m10 = x.y; m.m20 = x.z;
        m.m01 = y.x; m.m11 = y.y; m.m21 = y.z;
        m.m02 = z.x; m.m12 = z.y; m.m22 = z.z;
        m.m03 = position.x; m.m13 = position.y; m.m23 = position.z;
        m.m33 = 1f;
        return m;
    }
}

public class uScriptAct_GetPositionAndRotation : uScriptLogic
{
    public bool Out { get { return true; } }

    public void In(GameObject Target, bool GetLocal, out Vector3 Position, out Quaternion Rotation, out Vector3 EulerAngles, out Vector3 Forward, out Vector3 Up, out Vector3 Right)
    {
        Position = Vector3.zero;
        Rotation = Quaternion.identity;
        EulerAngles = Vector3.zero;
        Forward = Vector3.forward;
        Up = Vector3.up;
        Right = Vector3.right;
        if (Target == null) return;
        Transform t = Target.transform;
        Position = GetLocal ? t.localPosition : t.position;
        Rotation = GetLocal ? t.localRotation : t.rotation;
        EulerAngles = Rotation.eulerAngles;
        Forward = t.rotation * Vector3.forward;
        Up = t.rotation * Vector3.up;
        Right = t.rotation * Vector3.right;
    }
}

public class uScriptAct_SetGameObjectPosition : uScriptLogic
{
    public void In(GameObject[] Target, Vector3 Position, bool AsOffset, bool AsLocal)
    {
        foreach (GameObject go in Target)
        {
            if (go == null) continue;
            Transform t = go.transform;
            if (AsLocal) t.localPosition = AsOffset ? t.localPosition + Position : Position;
            else t.position = AsOffset ? t.position + Position : Position;
        }
    }
}

public class uScriptAct_SetGameObjectRotation : uScriptLogic
{
    public void In(GameObject[] Target, float XDegrees, float YDegrees, float ZDegrees, bool IgnoreX, bool IgnoreY, bool IgnoreZ, Space CoordinateSystem, bool AsOffset)
    {
        foreach (GameObject go in Target)
        {
            if (go == null) continue;
            Transform t = go.transform;
            if (AsOffset)
            {
                t.Rotate(new Vector3(IgnoreX ? 0f : XDegrees, IgnoreY ? 0f : YDegrees, IgnoreZ ? 0f : ZDegrees), CoordinateSystem);
                continue;
            }
            Vector3 euler = CoordinateSystem == Space.Self ? t.localEulerAngles : t.rotation.eulerAngles;
            if (!IgnoreX) euler.x = XDegrees;
            if (!IgnoreY) euler.y = YDegrees;
            if (!IgnoreZ) euler.z = ZDegrees;
            if (CoordinateSystem == Space.Self) t.localEulerAngles = euler;
            else t.rotation = Quaternion.Euler(euler);
        }
    }
}

public class uScriptAct_SetGameObjectRotationQ : uScriptLogic
{
    public void In(GameObject[] Target, Quaternion Rotation, Space CoordinateSystem, bool AsOffset)
    {
        foreach (GameObject go in Target)
        {
            if (go == null) continue;
            Transform t = go.transform;
            if (CoordinateSystem == Space.Self) t.localRotation = AsOffset ? t.localRotation * Rotation : Rotation;
            else t.rotation = AsOffset ? t.rotation * Rotation : Rotation;
        }
    }
}

public class uScriptAct_SetGameObjectScale : uScriptLogic
{
    public void In(GameObject[] Target, Vector3 Scale)
    {
        foreach (GameObject go in Target)
        {
            if (go != null) go.transform.localScale = Scale;
        }
    }
}

public class uScriptAct_AnimatorSetParameterInt : uScriptLogic
{
    public void In(GameObject[] Target, string Name, int Value)
    {
        foreach (GameObject go in Target)
        {
            Animator animator = go != null ? go.GetComponent<Animator>() : null;
            if (animator != null) animator.SetInteger(Name, Value);
        }
    }
}

public class uScriptAct_Log : uScriptLogic
{
    public void In(object Prefix, object[] Target, object Postfix)
    {
        Debug.Log(Prefix + string.Concat(Target) + Postfix);
    }
}

public class uScriptAct_CloneGameObject : uScriptLogic
{
    public delegate void uScriptEventHandler(object sender, EventArgs args);

    public event uScriptEventHandler FinishedCloning;

    // Cloning is done within In, so the immediate output always fires.
    public bool Immediate { get { return true; } }

    public void In(GameObject Target, bool DoNotRename, out GameObject Clone, out Transform CloneTransform, out int InstanceID)
    {
        Clone = null;
        CloneTransform = null;
        InstanceID = 0;
        if (Target == null) return;
        Clone = UnityEngine.Object.Instantiate(Target);
        if (!DoNotRename) Clone.name = Target.name;
        CloneTransform = Clone.transform;
        InstanceID = Clone.GetInstanceID();
        if (FinishedCloning != null) FinishedCloning(this, EventArgs.Empty);
    }

    public void Update()
    {
    }
}

public class uScriptAct_Destroy : uScriptLogic
{
    private GameObject[] _targets;
    private float _remaining;

    // Destroys the targets once DelayTime has passed; WaitOneTick counts it down once a frame.
    public void In(GameObject[] Target, float DelayTime)
    {
        _targets = (GameObject[])Target.Clone();
        _remaining = DelayTime;
        if (_remaining <= 0f) DestroyTargets();
    }

    // True while the delay is still running.
    public bool WaitOneTick()
    {
        if (_targets == null) return false;
        _remaining -= Time.deltaTime;
        if (_remaining > 0f) return true;
        DestroyTargets();
        return false;
    }

    private void DestroyTargets()
    {
        foreach (GameObject go in _targets)
        {
            if (go != null) UnityEngine.Object.Destroy(go);
        }
        _targets = null;
    }
}

public class uScriptAct_SendCustomEventVector3 : uScriptLogic
{
    // Sends the "CustomEvent" message to the sender (or the graph's owner when none is given).
    public void SendCustomEvent(string EventName, Vector3 EventValue, uScriptCustomEvent.SendGroup sendGroup, GameObject EventSender)
    {
        GameObject sender = EventSender != null ? EventSender : _parent;
        if (sender == null) return;
        uScriptCustomEvent.CustomEventArgs args = new uScriptCustomEvent.CustomEventArgs();
        args.EventName = EventName;
        args.EventData = EventValue;
        args.Sender = sender;
        uScriptCustomEvent.Send(sender, args);
    }
}

public class uScriptCon_CompareBool : uScriptLogic
{
    private bool _value;

    public bool True { get { return _value; } }
    public bool False { get { return !_value; } }

    public void In(bool Bool)
    {
        _value = Bool;
    }
}

public class uScriptCon_CompareFloat : uScriptLogic
{
    private float _a;
    private float _b;

    public bool GreaterThan { get { return _a > _b; } }
    public bool GreaterThanOrEqualTo { get { return _a >= _b; } }
    public bool LessThan { get { return _a < _b; } }
    public bool LessThanOrEqualTo { get { return _a <= _b; } }

    public void In(float A, float B)
    {
        _a = A;
        _b = B;
    }
}

public class uScriptCon_CompareInt : uScriptLogic
{
    private int _a;
    private int _b;

    public bool GreaterThan { get { return _a > _b; } }
    public bool GreaterThanOrEqualTo { get { return _a >= _b; } }
    public bool EqualTo { get { return _a == _b; } }
    public bool NotEqualTo { get { return _a != _b; } }
    public bool LessThan { get { return _a < _b; } }
    public bool LessThanOrEqualTo { get { return _a <= _b; } }

    public void In(int A, int B)
    {
        _a = A;
        _b = B;
    }
}

public class uScriptCon_StringSwitch : uScriptLogic
{
    private string[] _targets = new string[0];
    private string _a;
    private string _b;
    private string _c;
    private string _d;

    public bool AMatch { get { return Array.IndexOf(_targets, _a) >= 0; } }
    public bool BMatch { get { return Array.IndexOf(_targets, _b) >= 0; } }
    public bool CMatch { get { return Array.IndexOf(_targets, _c) >= 0; } }
    public bool DMatch { get { return Array.IndexOf(_targets, _d) >= 0; } }

    public void In(string[] Targets, string A, string B, string C, string D)
    {
        _targets = Targets;
        _a = A;
        _b = B;
        _c = C;
        _d = D;
    }
}
