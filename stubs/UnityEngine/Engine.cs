// Stand-in for the engine's player loop: object registry, scene loading, the script life cycle
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines,
// Invoke, and destruction at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the objects of two scenes, the active one and DontDestroyOnLoad, and drives the script
    /// messages by reflection through Send. Frame runs one frame in a fixed order: Start, as many
    /// FixedUpdate steps as the accumulated deltaTime allows, Update, then coroutines, Invoke
    /// calls, engine components, the Tick event and LateUpdate, then end-of-frame coroutines, and
    /// last the queued destroys and any scene load. Code run inside Build defers Awake and OnEnable
    /// until it returns, as a scene load would.
    /// </summary>
    internal sealed class SceneData
    {
        internal string name;
        internal int buildIndex;
        internal bool loaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    internal static partial class Engine
    {
        internal static readonly List<Object> assets = new List<Object>();
        internal static readonly Dictionary<int, (string name, Action build)> buildScenes = new Dictionary<int, (string, Action)>();
        internal static SceneData activeScene = new SceneData { name = "", buildIndex = -1, loaded = true };
        internal static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
        internal static SceneData ActiveSceneForNewObjects => building ? buildTarget : activeScene;
        static bool building;
        static SceneData buildTarget;
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> engineComponents = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float time, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(Object obj, float time)> timedDestroys = new List<(Object, float)>();
        internal static (int index, AsyncOperation op)? pendingLoad;
        internal static readonly List<(int index, AsyncOperation op)> asyncLoads = new List<(int, AsyncOperation)>();
        static float fixedAccumulator;
        internal static event Action Tick;

        internal static readonly List<string> log = new List<string>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        internal static System.IO.TextWriter echo;

        internal static void Echo(string kind, string text) => echo?.WriteLine("[" + kind + "] " + text);

        // ---------------- registry ----------------
        internal static IEnumerable<SceneData> LoadedScenes()
        {
            // Objects are looked up only in these two scenes, whereas Unity's registry spans every
            // loaded scene, additive ones included.
            yield return activeScene;
            yield return dontDestroyScene;
        }

        internal static IEnumerable<GameObject> AllObjects(bool includeInactive)
            => LoadedScenes().SelectMany(s => s.roots.ToArray()).SelectMany(r => r.transform.SelfAndDescendants())
                .Select(t => t.gameObject).Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy));

        internal static void AddRoot(GameObject go, SceneData scene)
        {
            SetSceneRecursive(go.transform, scene);
            if (scene != null && !scene.roots.Contains(go)) scene.roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go) => go.sceneData?.roots.Remove(go);

        internal static void SetSceneRecursive(Transform t, SceneData scene)
        {
            foreach (Transform d in t.SelfAndDescendants())
            {
                bool wasLive = d.gameObject.sceneData != null;
                d.gameObject.sceneData = scene;
                if (scene != null && !wasLive)
                    foreach (Component c in d.gameObject.components) Register(c);
            }
        }

        static void Register(Component c)
        {
            if (c is MonoBehaviour mb) { if (!behaviours.Contains(mb)) behaviours.Add(mb); }
            else if (!engineComponents.Contains(c)) engineComponents.Add(c);
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            RemoveRoot(root);
            AddRoot(root, dontDestroyScene);
        }

        // ---------------- life cycle ----------------
        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.sceneData == null) return;
            Register(c);
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void WakeTree(GameObject root)
        {
            if (root.sceneData == null) return;
            foreach (Transform t in root.transform.SelfAndDescendants())
                if (t.gameObject.activeInHierarchy)
                    foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (building) { deferred.Add(mb); return; }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable");
            }
            if (!mb.started && !mb.startQueued) mb.startQueued = true;
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.sceneData == null) return;
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                if (t.gameObject.activeInHierarchy != nowActive) continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (nowActive) Wake(mb);
                    else
                    {
                        Sleep(mb);
                        StopCoroutines(mb, c => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.gameObject.sceneData == null || !b.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb); else Sleep(mb);
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Messages.Find(mb.GetType(), message);
            if (m == null) return null;
            try
            {
                object[] pass = m.GetParameters().Length == 0 ? null : args;
                object result = m.Invoke(mb, pass);
                // Any message whose method returns IEnumerator is started as a coroutine here,
                // Awake and Update included; Unity allows this for Start but not for Awake or
                // Update.
                if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, routine, null);
                return result;
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) { Report(e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Runs code that builds objects, then wakes them as a scene load would.</summary>
        internal static void Build(SceneData target, Action build)
        {
            bool was = building; SceneData wasTarget = buildTarget;
            building = true; buildTarget = target;
            try { build(); }
            finally { building = was; buildTarget = wasTarget; }
            if (building) return;
            var list = deferred.ToList();
            deferred.Clear();
            foreach (MonoBehaviour mb in list)
                if (!mb.destroyed && mb.gameObject.sceneData != null && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        // ---------------- destruction ----------------
        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        internal static void ScheduleDestroy(Object o, float time) => timedDestroys.Add((o, time));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                    foreach (Transform t in go.transform.SelfAndDescendants().Reverse())
                        foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>()) Sleep(mb);
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToArray())
                {
                    foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                else RemoveRoot(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) Sleep(mb);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.mb == mb);
                if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            else engineComponents.Remove(c);
            c.destroyed = true;
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitFor = y is WaitForSeconds w ? (object)(Time.time + w.seconds) : y;
                c.readyFrame = Time.frameCount + 1;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        /// <summary>Resumes the coroutines whose wait is over for this point of the frame.</summary>
        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !ready(c)) continue;
                c.waitFor = null;
                Step(c);
            }
        }

        static bool ReadyAfterUpdate(Coroutine c)
        {
            switch (c.waitFor)
            {
                case null: return Time.frameCount >= c.readyFrame;
                case float until: return Time.time >= until - 1E-4f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case WaitForEndOfFrame _: return false;
                case WaitForFixedUpdate _: return false;
                default: return Time.frameCount >= c.readyFrame;
            }
        }

        // ---------------- Invoke ----------------
        internal static void ScheduleInvoke(MonoBehaviour mb, string method, float time, float repeat) => invokes.Add((mb, method, time, repeat));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.mb == mb && i.method == method);

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => Time.time >= i.time - 1E-4f).ToList())
            {
                invokes.Remove(inv);
                if (inv.mb.destroyed) continue;
                if (inv.repeat > 0f) invokes.Add((inv.mb, inv.method, inv.time + inv.repeat, inv.repeat));
                Send(inv.mb, inv.method);
            }
        }

        // ---------------- the frame ----------------
        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (!mb.startQueued || mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                mb.startQueued = false;
                Send(mb, "Start");
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, message);
        }

        static void EngineComponents(bool fixedStep)
        {
            foreach (Component c in engineComponents.ToList())
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
                try { if (fixedStep) c.EngineFixedUpdate(); else c.EngineUpdate(); }
                catch (Exception e) { Report(e); }
            }
        }

        internal static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1E-6f && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                CallAll("FixedUpdate");
                EngineComponents(true);
                Time.inFixedStep = false;
                ResumeCoroutines(c => c.waitFor is WaitForFixedUpdate);
            }
            RunStarts();
            CallAll("Update");
            ResumeCoroutines(ReadyAfterUpdate);
            RunInvokes();
            EngineComponents(false);
            try { Tick?.Invoke(); } catch (Exception e) { Report(e); }
            CallAll("LateUpdate");
            ResumeCoroutines(c => c.waitFor is WaitForEndOfFrame);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var td in timedDestroys.Where(t => Time.time >= t.time).ToList())
            {
                timedDestroys.Remove(td);
                QueueDestroy(td.obj);
            }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            foreach (var al in asyncLoads.ToList())
            {
                // Progress here grows by a fixed 0.3 at each end of frame and stops at 0.9, so a
                // load starting from 0 is ready on the third frame whatever the scene, unlike
                // Unity, where progress follows the real background load. Only the first ready
                // load with activation allowed becomes pendingLoad.
                al.op.progressValue = Mathf.Min(0.9f, al.op.progressValue + 0.3f);
                if (al.op.progressValue >= 0.9f && al.op.allowSceneActivation && pendingLoad == null) pendingLoad = al;
            }
            if (pendingLoad.HasValue)
            {
                var (index, op) = pendingLoad.Value;
                pendingLoad = null;
                asyncLoads.Clear();
                LoadSceneNow(index);
                op?.Complete();
            }
        }

        // ---------------- scenes ----------------
        internal static void LoadSceneNow(int index)
        {
            var (sceneName, build) = buildScenes[index];
            foreach (GameObject root in activeScene.roots.ToList()) DestroyNow(root);
            activeScene.loaded = false;
            activeScene = new SceneData { name = sceneName, buildIndex = index, loaded = true };
            Echo("scene", sceneName);
            Build(activeScene, build);
            SceneManager.RaiseSceneLoaded(new Scene(activeScene));
        }

        /// <summary>The build index of a scene name, or -1 with the engine's error: nothing is loaded.</summary>
        internal static int SceneIndex(string name)
        {
            foreach (var kv in buildScenes) if (kv.Value.name == name) return kv.Key;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return -1;
        }

        /// <summary>Forgets every object, scene, coroutine and callback: a fresh start for the host.</summary>
        internal static void Reset()
        {
            foreach (SceneData s in new[] { activeScene, dontDestroyScene })
                foreach (GameObject root in s.roots.ToList()) DestroyNow(root);
            dontDestroyScene.roots.Clear();
            activeScene = new SceneData { name = "", buildIndex = -1, loaded = true };
            behaviours.Clear(); engineComponents.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); timedDestroys.Clear(); asyncLoads.Clear(); pendingLoad = null;
            deferred.Clear(); buildScenes.Clear(); assets.Clear(); log.Clear(); exceptions.Clear();
            fixedAccumulator = 0f;
            Tick = null;
            Time.Reset();
            Screen.Reset();
            Resources.folders.Clear();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Application.quitRequested = false;
            SceneManager.ClearHandlers();
        }
    }
}
