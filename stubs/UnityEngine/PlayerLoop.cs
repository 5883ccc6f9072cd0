// Stands in for the Unity engine's frame loop. PlayerLoop is the stand-in's host hook, not Unity API:
// the host (start/ or a test) calls RunFrame or Run where Unity would run its player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // When > 0 each frame advances Time by this many seconds instead of the wall clock.
        public static float fixedFrameTime;
        // Set by Application.Quit; Run stops when it is set.
        public static bool quitRequested;

        static readonly List<Behaviour> s_pendingStart = new List<Behaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string name, float at)> s_invokes = new();
        static readonly List<(Object obj, float at)> s_destroys = new List<(Object, float)>();
        static readonly Stopwatch s_frameClock = Stopwatch.StartNew();
        static readonly List<Action> s_posted = new List<Action>();
        internal static int webRequestsInFlight;

        // One frame: pending Start calls, Update, coroutines and Invoke, LateUpdate, end-of-frame waits,
        // deferred destroys, then a pending scene load.
        public static void RunFrame()
        {
            double real = s_frameClock.Elapsed.TotalSeconds;
            s_frameClock.Restart();
            // Real frame time is capped at 0.1 s here, while Unity caps deltaTime by
            // Time.maximumDeltaTime, which is one third of a second by default.
            Time.Advance(fixedFrameTime > 0f ? fixedFrameTime : (float)Math.Min(real, 0.1));

            RunStarts();
            // No FixedUpdate is sent in this stub, while Unity calls FixedUpdate on its fixed
            // timestep within its player loop.
            foreach (MonoBehaviour mb in Behaviours()) Messages.Send(mb, "Update");
            RunInvokes();
            RunPosted();
            StepCoroutines(false);
            RunStarts();
            foreach (MonoBehaviour mb in Behaviours()) Messages.Send(mb, "LateUpdate");
            StepCoroutines(true);
            RunDestroys();
            SceneManager.RunPendingLoad();
        }

        // Runs frames until `seconds` of Time have passed, until() is true, or Application.Quit.
        // Fixed frames sleep 1 ms each (up to fixedFrameTime while a web request is in flight, so
        // real waits keep real time); wall-clock frames are paced at Application.targetFrameRate.
        public static void Run(double seconds, Func<bool> until = null)
        {
            double end = Time.unscaledTime + seconds;
            while (!quitRequested && Time.unscaledTime < end && (until == null || !until()))
            {
                var frame = Stopwatch.StartNew();
                RunFrame();
                double budget = fixedFrameTime > 0f ? 0.001 : 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
                do Thread.Sleep(1);
                while (frame.Elapsed.TotalSeconds < budget || (fixedFrameTime > 0f && webRequestsInFlight > 0 && frame.Elapsed.TotalSeconds < fixedFrameTime));
            }
        }

        // Destroys every object, clears registered scenes and test hooks, resets Time and the active scene.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.live.ToArray())
                if (go.transform.parent == null) go.DestroyNow();
            GameObject.live.Clear();
            s_pendingStart.Clear(); s_coroutines.Clear(); s_posted.Clear(); s_invokes.Clear(); s_destroys.Clear();
            SceneManager.ResetAll();
            Time.ResetAll();
            Resources.ResetAll();
            PlayerPrefs.ResetAll();
            Advertisements.Advertisement.testReady = false;
            Purchasing.UnityPurchasing.testPurchaseSucceeds = false;
            Social.ResetAll();
            fixedFrameTime = 0f;
            quitRequested = false;
            s_frameClock.Restart();
        }

        // Sends OnApplicationPause(paused) to every live behaviour, as Unity does when the app goes to the background.
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours(false)) Messages.Send(mb, "OnApplicationPause", paused);
        }

        internal static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in Behaviours(false)) Messages.Send(mb, "OnApplicationQuit");
        }

        // The enabled, started behaviours of a snapshot taken now, each checked again when its turn comes.
        static IEnumerable<MonoBehaviour> Behaviours(bool startedOnly = true)
        {
            foreach (MonoBehaviour mb in GameObject.live.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.enableSent && (mb.started || !startedOnly)) yield return mb;
        }

        // Runs a callback on the next frame, as Unity's services answer on the main thread.
        internal static void Post(Action action) { lock (s_posted) s_posted.Add(action); }

        static void RunPosted()
        {
            Action[] batch;
            lock (s_posted) { batch = s_posted.ToArray(); s_posted.Clear(); }
            foreach (Action a in batch)
                try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void QueueStart(Behaviour b)
        {
            if (!b.started) s_pendingStart.Add(b);
        }

        static void RunStarts()
        {
            while (s_pendingStart.Count > 0)
            {
                Behaviour[] batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.started || b.destroyed || !b.enableSent) continue;
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            }
        }

        // ---- coroutines ----

        internal static void StartCoroutine(Coroutine c)
        {
            s_coroutines.Add(c);
            Step(c);
        }

        internal static void StopCoroutines(Behaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
                if (c.owner == (object)owner && (match == null || match(c))) Stop(c);
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            s_coroutines.Remove(c);
            if (c.child != null && !c.child.done) Stop(c.child);
        }

        internal static void Forget(Component c)
        {
            if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvoke(mb, null); }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.waitingFor)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= c.resumeAt;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                default: return !endOfFrame && Time.frameCount > c.yieldFrame;
            }
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done) { Stop(c); return; }
            object y = c.routine.Current;
            c.waitingFor = y;
            c.yieldFrame = Time.frameCount;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested)
            {
                var child = new Coroutine(c.owner, nested, null);
                c.child = child;
                c.waitingFor = child;
                StartCoroutine(child);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time) => s_invokes.Add((owner, name, Time.time + time));

        internal static void CancelInvoke(MonoBehaviour owner, string name) =>
            s_invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (inv.at > Time.time || !s_invokes.Remove(inv)) continue;
                if (inv.owner.destroyed) continue;
                if (Messages.Find(inv.owner.GetType(), inv.name, 0) != null) Messages.Send(inv.owner, inv.name);
                else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float t) => s_destroys.Add((obj, Time.time + t));

        static void RunDestroys()
        {
            foreach (var d in s_destroys.ToArray())
            {
                if (d.at > Time.time) continue;
                s_destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && !(c is Transform)) c.DestroyNow(true);
            else if (!(obj is Component)) obj.destroyed = true;
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_real = Stopwatch.StartNew();
        static double s_time;
        /// <summary>
        /// unscaledTime is an internal field here, while Unity exposes Time.unscaledTime as a
        /// public read-only property.
        /// </summary>
        internal static double unscaledTime;

        public static float deltaTime { get; private set; }
        public static float time => (float)s_time;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// This counts from when the Time class is first initialized, not from the start of the
        /// game as Unity's does.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_real.Elapsed.TotalSeconds;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            s_time += deltaTime;
        }

        internal static void ResetAll()
        {
            s_time = unscaledTime = 0; deltaTime = 0f; timeScale = 1f; frameCount = 0;
        }
    }
}
