// Stands in for the Unity engine's MonoBehaviour: coroutines, Invoke by name, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? -1 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            PlayerLoop.StartCoroutine(c);
            return c;
        }

        public void StopCoroutine(string methodName) => PlayerLoop.StopCoroutines(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopCoroutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => PlayerLoop.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time);
        public void CancelInvoke() => PlayerLoop.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
        internal int yieldFrame;
        internal Coroutine child;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = this.routine = routine;
            this.methodName = methodName;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        volatile bool _isDone;
        internal float progressValue;

        public bool isDone { get => _isDone; internal set => _isDone = value; }
        public float progress => _isDone ? 1f : progressValue;
        public bool allowSceneActivation { get; set; } = true;
    }

    // Finds and calls the Unity messages (Awake, Start, Update...) by name on any access level.
    internal static class Messages
    {
        static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> s_cache = new();

        // argCount -1 takes the method with no parameter, else one with an optional single one.
        internal static MethodInfo Find(Type type, string name, int argCount) =>
            s_cache.GetOrAdd((type, name, argCount), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = m.GetParameters().Length;
                        if (m.Name == key.Item2 && (n == 0 || (n == 1 && key.Item3 != 0))) return m;
                    }
                return null;
            });

        // Calls the message if the component has it; an exception is logged and the caller goes on.
        internal static void Send(Component target, string name, object arg = null)
        {
            if (!(target is MonoBehaviour mb)) return;
            MethodInfo m = Find(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator e && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }
    }
}
