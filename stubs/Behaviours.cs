// Stand-in for Unity's Behaviour and MonoBehaviour, its coroutines and its frame loop. The scripts'
// messages (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy) are called by name
// through reflection, as Unity calls them. Engine is the host's part, not Unity's API: it advances
// the game by one frame and unloads everything as loading a new scene does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken || destroyed || !gameObject.activeInHierarchy) return;
                if (this is MonoBehaviour) ((MonoBehaviour)this).SetLive(value);
            }
        }

        internal virtual void OnActivated()
        {
            awoken = true;
        }

        internal virtual void OnDeactivated()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;
        private bool live;

        internal override void OnActivated()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && !destroyed && gameObject.activeInHierarchy) SetLive(true);
        }

        /// <summary>Deactivating the object disables its scripts and stops their coroutines.</summary>
        internal override void OnDeactivated()
        {
            SetLive(false);
            StopAllCoroutines();
        }

        /// <summary>OnEnable when the script comes alive, OnDisable only when it had.</summary>
        internal void SetLive(bool value)
        {
            if (live == value) return;
            live = value;
            Call(value ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls the named method, private or not, declared on this class or its bases.</summary>
        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = Find(GetType(), methodName);
            if (method == null) return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static MethodInfo Find(Type type, string methodName)
        {
            string key = type.FullName + "." + methodName;
            MethodInfo method;
            if (methods.TryGetValue(key, out method)) return method;
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                          .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
            }
            methods[key] = method;
            return method;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.routine == routine).ToArray()) c.Finish();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Finish();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine. It waits for the next frame on null, for game time on WaitForSeconds,
    /// and for the end of an AsyncOperation or another coroutine.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool finished;
        private int resumeFrame;
        private double resumeTime;
        private object waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get
            {
                if (waitingFor is AsyncOperation) return ((AsyncOperation)waitingFor).isDone;
                if (waitingFor is Coroutine) return ((Coroutine)waitingFor).finished;
                return Time.frameCount >= resumeFrame && Time.now >= resumeTime - 1e-5;
            }
        }

        internal void Advance()
        {
            if (!routine.MoveNext())
            {
                Finish();
                return;
            }
            object current = routine.Current;
            waitingFor = current;
            resumeFrame = Time.frameCount + 1;
            resumeTime = current is WaitForSeconds ? Time.now + ((WaitForSeconds)current).seconds : 0;
        }

        internal void Finish()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }
    }

    /// <summary>The host's part (not Unity's API): frames and unloading.</summary>
    public static class Engine
    {
        /// <summary>
        /// Advances the game by frames of the given length: pending Starts, then FixedUpdate and
        /// Update of enabled scripts on active objects, then scene loads and coroutines.
        /// </summary>
        public static void Step(float deltaTime = 0.02f, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.frameCount++;
                Time.deltaTime = deltaTime;
                Time.now += deltaTime;

                foreach (MonoBehaviour mb in Running(false))
                {
                    mb.started = true;
                    mb.Call("Start");
                }
                foreach (MonoBehaviour mb in Running(true)) mb.Call("FixedUpdate");
                foreach (MonoBehaviour mb in Running(true)) mb.Call("Update");
                Application.FinishLoads();
                foreach (Coroutine c in MonoBehaviour.all.SelectMany(mb => mb.coroutines).ToArray())
                {
                    if (!c.finished && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy && c.Ready) c.Advance();
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Running(bool started)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
            {
                if (!mb.destroyed && mb.started == started && mb.enabled && mb.gameObject.activeInHierarchy) yield return mb;
            }
        }

        /// <summary>Destroys every object and forgets pending loads, as loading a new scene does.</summary>
        public static void UnloadAll()
        {
            foreach (GameObject go in GameObject.all.Where(go => go.transform.parent == null).ToArray()) Object.Destroy(go);
            Application.pending.Clear();
        }

        /// <summary>The number of objects that still exist.</summary>
        public static int ObjectCount
        {
            get { return GameObject.all.Count; }
        }
    }

    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
