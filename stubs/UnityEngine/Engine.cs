// Stand-in for the game engine's runtime: it keeps the scene's objects, calls the scripts' lifecycle
// methods in the engine's order (Awake, OnEnable, Start, FixedUpdate, Update, coroutines, OnGUI,
// OnDisable), runs coroutines, delayed calls and end-of-frame destruction. The player program builds
// the scene and calls step() for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal float resumeAt;
        internal int lastStep;
        internal bool done;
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

    public static class Engine
    {
        public const float fixedStep = 0.02f;

        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<GameObject> all = new List<GameObject>();
        private static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> enabledCalled = new HashSet<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Action>> scheduled = new List<KeyValuePair<float, Action>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<Type> widgets = new HashSet<Type>
        {
            typeof(UI.Text), typeof(UI.Image), typeof(UI.RawImage), typeof(UI.Button), typeof(UI.InputField),
            typeof(UI.Toggle), typeof(UI.Slider), typeof(UI.ScrollRect), typeof(CanvasGroup), typeof(Canvas),
            typeof(UI.CanvasScaler), typeof(UI.GraphicRaycaster), typeof(UI.Outline), typeof(UI.Shadow),
            typeof(AudioSource), typeof(EventSystems.EventTrigger)
        };

        private static bool loading = true;
        private static float fixedTime;
        private static int pending;

        public static int frameCount { get; private set; }
        public static float unscaledTime { get; private set; }

        // Requests in flight; while any is, frames keep pace with the real clock.
        public static bool networkBusy
        {
            get { return Volatile.Read(ref pending) > 0; }
        }

        internal static void networkStarted()
        {
            Interlocked.Increment(ref pending);
        }

        internal static void networkEnded()
        {
            Interlocked.Decrement(ref pending);
        }

        // Clears the scene and every engine state; the next scene is built before loadScene().
        public static void reset()
        {
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            all.Clear();
            byName.Clear();
            behaviours.Clear();
            enabledCalled.Clear();
            coroutines.Clear();
            scheduled.Clear();
            destroyQueue.Clear();
            loading = true;
            frameCount = 0;
            unscaledTime = 0;
            fixedTime = 0;
            Time.reset();
            Input.reset();
            Application.quitRequested = false;
        }

        // The scene is loaded: every active object gets Awake and OnEnable, roots in creation order.
        public static void loadScene()
        {
            loading = false;
            foreach (GameObject go in all.ToArray())
            {
                if (go.transform.parent == null)
                    activateTree(go.transform);
            }
        }

        // One frame; input, the player's tap, is handled after the Starts, as the event system does.
        public static void step(float dt, Action input = null)
        {
            if (networkBusy)
                Thread.Sleep((int)(dt * 1000));
            frameCount++;
            unscaledTime += dt;
            Time.advance(dt);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && isLive(mb))
                {
                    mb.started = true;
                    object result = call(mb, "Start");
                    if (result is IEnumerator routine)
                        startCoroutine(mb, routine);
                }
            }
            if (input != null)
                guard(input);
            // The frame's delta is not capped here, unlike Unity, which limits it to
            // Time.maximumDeltaTime, so one long dt runs as many FixedUpdate calls as whole fixed
            // steps fit in it.
            float frameDelta = Time.deltaTime;
            fixedTime += frameDelta;
            Time.deltaTime = fixedStep;
            while (fixedTime >= fixedStep)
            {
                fixedTime -= fixedStep;
                callAll("FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            callAll("Update");
            runCoroutines();
            runScheduled();
            callAll("OnGUI");
            processDestroyed();
            Input.endFrame();
        }

        // Runs an action after the given seconds of unscaled time, on the frame loop.
        public static void schedule(float seconds, Action action)
        {
            scheduled.Add(new KeyValuePair<float, Action>(unscaledTime + seconds, action));
        }

        private static void runScheduled()
        {
            foreach (KeyValuePair<float, Action> entry in scheduled.ToArray())
            {
                if (entry.Key <= unscaledTime && scheduled.Remove(entry))
                    guard(entry.Value);
            }
        }

        public static void guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private static void logException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;
            string trace = ex.StackTrace ?? string.Empty;
            int cut = trace.IndexOf('\n');
            // Only the first line of the stack trace is logged, unlike Unity, which logs the whole
            // trace.
            Debug.LogError("Exception: " + ex.GetType().Name + ": " + ex.Message + " " + (cut > 0 ? trace.Substring(0, cut) : trace).Trim());
        }

        private static bool isLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.owner.activeInHierarchy;
        }

        private static MethodInfo method(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = found;
            }
            return found;
        }

        internal static object call(MonoBehaviour mb, string name)
        {
            if (name == "OnEnable" && !enabledCalled.Add(mb))
                return null;
            if (name == "OnDisable" && !enabledCalled.Remove(mb))
                return null;
            MethodInfo m = method(mb.GetType(), name);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(mb, null);
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        private static void callAll(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && isLive(mb) && method(mb.GetType(), name) != null)
                    call(mb, name);
            }
        }

        internal static void register(GameObject go)
        {
            all.Add(go);
            rename(go, null, go.name);
        }

        internal static void rename(GameObject go, string oldName, string newName)
        {
            List<GameObject> list;
            if (oldName != null && byName.TryGetValue(oldName, out list))
                list.Remove(go);
            if (newName == null)
                return;
            if (!byName.TryGetValue(newName, out list))
                byName[newName] = list = new List<GameObject>();
            list.Add(go);
        }

        internal static bool isWidget(Type type)
        {
            return widgets.Contains(type);
        }

        internal static void componentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            behaviours.Add(mb);
            if (!loading && c.owner.activeInHierarchy)
            {
                mb.awoken = true;
                call(mb, "Awake");
                if (isLive(mb))
                    call(mb, "OnEnable");
            }
        }

        /// <summary>
        /// Matches the whole name only, unlike Unity's GameObject.Find, which treats a name
        /// containing '/' as a path through the hierarchy.
        /// </summary>
        internal static GameObject find(string name)
        {
            List<GameObject> list;
            if (name == null || !byName.TryGetValue(name, out list))
                return null;
            foreach (GameObject go in list)
            {
                if (!go.destroyed && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        internal static GameObject[] findWithTag(string tag)
        {
            // An unknown tag gives an empty array here, unlike Unity, which throws a
            // UnityException for a tag that is not defined.
            return all.FindAll(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal static void collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.owner.activeInHierarchy)
                return;
            foreach (Component c in t.owner.components)
            {
                if (c is T match)
                    found.Add(match);
            }
            foreach (Transform child in t.children.ToArray())
                collect(child, includeInactive, found);
        }

        internal static void activationChanged(GameObject go, bool nowActive)
        {
            if (loading)
                return;
            if (nowActive)
                activateTree(go.transform);
            else
                deactivateTree(go.transform);
        }

        private static void activateTree(Transform t)
        {
            GameObject go = t.owner;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !go.activeInHierarchy || mb.destroyed)
                    continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    call(mb, "Awake");
                }
                if (isLive(mb))
                    call(mb, "OnEnable");
            }
            foreach (Transform child in t.children.ToArray())
            {
                if (child.owner.activeInHierarchy)
                    activateTree(child);
            }
        }

        private static void deactivateTree(Transform t)
        {
            foreach (Component c in t.owner.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    call(mb, "OnDisable");
                    coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                if (child.owner.activeSelf)
                    deactivateTree(child);
            }
        }

        internal static Coroutine startCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(co);
            advance(co);
            return co;
        }

        private static void advance(Coroutine co)
        {
            co.lastStep = frameCount;
            co.waitFor = null;
            co.resumeAt = 0;
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
                co.done = true;
                return;
            }
            object current = co.routine.Current;
            if (current is WaitForSeconds wait)
                co.resumeAt = Time.time + wait.seconds;
            else if (current is IEnumerator nested)
                co.waitFor = startCoroutine(co.owner, nested);
            else if (current is WWW || current is Coroutine)
                co.waitFor = current;
        }

        private static void runCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed)
                {
                    coroutines.Remove(co);
                    continue;
                }
                if (co.lastStep == frameCount || Time.time < co.resumeAt)
                    continue;
                if (co.waitFor is WWW www && !www.isDone)
                    continue;
                if (co.waitFor is Coroutine inner && inner != null && !inner.done)
                    continue;
                advance(co);
            }
        }

        /// <summary>
        /// Destroyed scripts get OnDisable at most and never OnDestroy, unlike Unity, which also
        /// calls OnDestroy on each destroyed script that had been awoken.
        /// </summary>
        private static void processDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed)
                    continue;
                if (obj is GameObject go)
                {
                    if (go.activeInHierarchy)
                        deactivateTree(go.transform);
                    go.transform.parentTransform?.children.Remove(go.transform);
                    go.transform.parentTransform = null;
                    markDestroyed(go.transform);
                }
                else if (obj is Component c)
                {
                    if (c is MonoBehaviour mb)
                    {
                        call(mb, "OnDisable");
                        behaviours.Remove(mb);
                    }
                    c.owner.components.Remove(c);
                    c.destroyed = true;
                }
                else
                {
                    obj.destroyed = true;
                }
            }
        }

        private static void markDestroyed(Transform t)
        {
            GameObject go = t.owner;
            go.destroyed = true;
            all.Remove(go);
            rename(go, go.name, null);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    behaviours.Remove(mb);
                    enabledCalled.Remove(mb);
                }
            }
            foreach (Transform child in t.children)
                markDestroyed(child);
        }

        internal static GameObject cloneHierarchy(GameObject source, Transform parent, string name)
        {
            GameObject copy = new GameObject(name);
            copy.active = source.active;
            copy.tag = source.tag;
            RectTransform from = source.rect, to = copy.rect;
            to.localScale = from.localScale;
            to.eulerAngles = from.eulerAngles;
            to.anchoredPosition = from.anchoredPosition;
            to.offsetMin = from.offsetMin;
            to.offsetMax = from.offsetMax;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                // Field values are copied as the engine copies a prefab's serialized fields.
                Component k = (Component)c.memberwiseCopy();
                k.owner = copy;
                if (k is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                    behaviours.Add(mb);
                }
                if (k is UI.Cloned widget)
                    widget.afterClone();
                copy.components.Add(k);
            }
            if (parent != null)
            {
                to.parentTransform = parent;
                parent.children.Add(to);
            }
            foreach (Transform child in from.children)
                cloneHierarchy(child.owner, to, child.owner.name);
            return copy;
        }
    }
}
