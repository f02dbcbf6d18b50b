// Stand-in for UnityEngine.Events.UnityEvent: runtime listeners (AddListener, not cloned) and the
// persistent listeners a scene or prefab holds from the inspector (cloned, retargeted to the clone).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>An inspector call: a method of an object, with a fixed argument list or (null) the event's own.</summary>
        [Serializable]
        sealed class PersistentCall
        {
            internal Delegate method;
            internal object[] arguments;
        }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> runtimeCalls = new List<Delegate>();
        List<Delegate> Runtime => runtimeCalls ??= new List<Delegate>();

        internal void AddRuntime(Delegate call) => Runtime.Add(call);
        internal void RemoveRuntime(Delegate call) => Runtime.RemoveAll(d => d.Equals(call));
        /// <summary>Removes the listeners added from code; the persistent ones stay, as in the engine.</summary>
        public void RemoveAllListeners() => Runtime.Clear();

        /// <summary>Stand-in only: a persistent call without arguments, as the host's scene builders set it.</summary>
        public void AddPersistentListener(UnityAction call) => AddPersistent(call, Array.Empty<object>());
        /// <summary>Stand-in only: a persistent call with a fixed argument (an Object, int, float, string or bool).</summary>
        public void AddPersistentListener<T>(UnityAction<T> call, T argument) => AddPersistent(call, new object[] { argument });
        internal void AddPersistent(Delegate call, object[] arguments)
            => persistentCalls.Add(new PersistentCall { method = call ?? throw new ArgumentNullException(nameof(call)), arguments = arguments });

        /// <summary>Persistent calls, then runtime ones, as listed when the invoke starts; a call on a destroyed object is skipped.</summary>
        internal void InvokeAll(object[] args, Action<Delegate> runtime)
        {
            PersistentCall[] persistent = persistentCalls.ToArray();
            Delegate[] calls = Runtime.ToArray();
            foreach (PersistentCall p in persistent)
                if (Allowed(p.method))
                {
                    try { p.method.DynamicInvoke(p.arguments ?? args); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                }
            foreach (Delegate d in calls)
                if (Allowed(d)) runtime(d);
        }

        static bool Allowed(Delegate d) => !(d.Target is Object o) || o != null;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddRuntime(call);
        public void RemoveListener(UnityAction call) => RemoveRuntime(call);
        public void Invoke() => InvokeAll(Array.Empty<object>(), d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddRuntime(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveRuntime(call);
        /// <summary>Stand-in only: a persistent call that receives the event's value (a "dynamic" call).</summary>
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistent(call, null);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
    }
}
