// Stand-in for the Unity engine (4.x API), not the engine itself: the player loop behind the object
// model. Messages (Awake, Start, Update, ...) are found by reflection, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
        static readonly List<Component> PendingAwake = new List<Component>();
        static int _deferDepth;

        internal static int Frame;

        internal static void Reset()
        {
            foreach (GameObject go in GameObjects.ToArray())
                if (go.transform.parent == null)
                    DestroyGameObject(go);
            GameObjects.Clear();
            Coroutines.Clear();
            DestroyQueue.Clear();
            PendingAwake.Clear();
            _deferDepth = 0;
        }

        #region Messages

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo method;
            if (Methods.TryGetValue(key, out method))
                return method;
            for (Type t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethod);
            Methods[key] = method;
            return method;
        }

        /// <summary>Calls the named method if the object has one; a method that returns an IEnumerator
        /// on a MonoBehaviour runs as a coroutine. Returns what the method returned.</summary>
        internal static object Message(object target, string name, object value = null)
        {
            object[] arguments = { value };
            MethodInfo method = value != null ? FindMethod(target.GetType(), name, 1) : null;
            if (method == null)
            {
                method = FindMethod(target.GetType(), name, 0);
                arguments = null;
            }
            if (method == null && value == null)
            {
                method = FindMethod(target.GetType(), name, 1);
                arguments = new object[] { null };
            }
            if (method == null)
                return null;
            object result;
            try
            {
                result = method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            return result;
        }

        static void Run(MonoBehaviour behaviour, string name)
        {
            var routine = Message(behaviour, name) as IEnumerator;
            if (routine != null)
                StartCoroutine(behaviour, routine, null);
        }

        #endregion

        #region Lifecycle

        internal static void BeginDeferred()
        {
            _deferDepth++;
        }

        /// <summary>Wakes what was added while deferred, in the order it was added.</summary>
        internal static void EndDeferred()
        {
            if (--_deferDepth > 0)
                return;
            Component[] pending = PendingAwake.ToArray();
            PendingAwake.Clear();
            foreach (Component component in pending)
            {
                component.AwakePending = false;
                if (!component.IsDestroyed && component.gameObject.activeInHierarchy)
                    Wake(component);
            }
        }

        internal static void Added(Component component)
        {
            if (_deferDepth > 0)
            {
                component.AwakePending = true;
                PendingAwake.Add(component);
            }
            else if (component.gameObject.activeInHierarchy)
            {
                Wake(component);
            }
        }

        static void Wake(Component component)
        {
            if (!component.Awoken)
            {
                component.Awoken = true;
                Message(component, "Awake");
            }
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && !component.IsDestroyed)
                Message(component, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component component in go.Components.ToArray())
            {
                if (component.AwakePending || component.IsDestroyed)
                    continue;
                if (active)
                {
                    Wake(component);
                }
                else
                {
                    var behaviour = component as Behaviour;
                    if (behaviour != null && behaviour.enabled && component.Awoken)
                        Message(component, "OnDisable");
                    StopCoroutines(c => c.Owner == component);
                }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    ActiveChanged(child.gameObject, active);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyComponent(Component component)
        {
            if (component.IsDestroyed)
                return;
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && component.Awoken && component.gameObject.activeInHierarchy)
                Message(component, "OnDisable");
            if (component.Awoken)
                Message(component, "OnDestroy");
            StopCoroutines(c => c.Owner == component);
            component.IsDestroyed = true;
            component.gameObject.Components.Remove(component);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.IsDestroyed)
                return;
            if (go.activeInHierarchy)
                ActiveChanged(go, false);
            DestroyTree(go);
            go.transform.RemoveFromParent();
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component component in go.Components.ToArray())
            {
                if (component.Awoken)
                    Message(component, "OnDestroy");
                component.IsDestroyed = true;
            }
            go.IsDestroyed = true;
            GameObjects.Remove(go);
            foreach (Transform child in go.transform)
                DestroyTree(child.gameObject);
        }

        internal static void RunDestroyQueue()
        {
            foreach (var entry in DestroyQueue.Where(e => e.Value <= Time.time).ToArray())
            {
                DestroyQueue.Remove(entry);
                Object.DestroyImmediate(entry.Key);
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (go.IsDestroyed || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component component in go.Components.ToArray())
                    if (type.IsInstanceOfType(component))
                        yield return component;
            }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return GameObjects.ToArray()
                .Where(go => !go.IsDestroyed && go.activeInHierarchy)
                .SelectMany(go => go.Components.OfType<MonoBehaviour>().ToArray())
                .Where(b => b.enabled && b.Awoken && !b.IsDestroyed)
                .ToArray();
        }

        /// <summary>One frame: Start for new behaviours, Update, coroutines, LateUpdate, OnGUI.</summary>
        internal static void RunFrame()
        {
            // No FixedUpdate runs in this stub's frame, unlike Unity, which calls FixedUpdate on
            // its own physics step.
            Frame++;
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (!behaviour.Started && !behaviour.IsDestroyed)
                {
                    behaviour.Started = true;
                    Run(behaviour, "Start");
                }
            }
            RunMessage("Update");
            RunCoroutines();
            RunMessage("LateUpdate");
            // OnGUI runs once per frame here, unlike Unity, which calls it at least twice per
            // frame, for layout and for repaint.
            RunMessage("OnGUI");
        }

        static void RunMessage(string name)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
                if (behaviour.Started && !behaviour.IsDestroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Message(behaviour, name);
        }

        internal static void Broadcast(string name)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
                Message(behaviour, name);
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutine.Done = true;
                Coroutines.Remove(coroutine);
                return;
            }
            object current = coroutine.Routine.Current;
            coroutine.ResumeFrame = Frame + 1;
            coroutine.ResumeTime = 0;
            coroutine.WaitingFor = null;
            // Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, only waits
            // until the next frame here, unlike Unity.
            if (current is WaitForSeconds)
                coroutine.ResumeTime = Time.time + ((WaitForSeconds)current).Seconds;
            else if (current is Coroutine)
                coroutine.WaitingFor = (Coroutine)current;
            else if (current is IEnumerator)
                coroutine.WaitingFor = StartCoroutine(coroutine.Owner, (IEnumerator)current, null);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (coroutine.Done || !Coroutines.Contains(coroutine))
                    continue;
                if (coroutine.Owner == null || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    Coroutines.Remove(coroutine);
                    continue;
                }
                bool ready = Frame >= coroutine.ResumeFrame && Time.time >= coroutine.ResumeTime
                    && (coroutine.WaitingFor == null || coroutine.WaitingFor.Done);
                if (ready)
                    Step(coroutine);
            }
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (Coroutine coroutine in Coroutines.Where(match).ToArray())
            {
                coroutine.Done = true;
                Coroutines.Remove(coroutine);
            }
        }

        #endregion

        #region Instantiate

        internal static Object Clone(Object original)
        {
            var component = original as Component;
            var go = original as GameObject;
            if (component != null)
                go = component.gameObject;
            if (go == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            BeginDeferred();
            try
            {
                GameObject clone = CloneTree(go, null, map);
                clone.name = go.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                return component != null ? map[component] : clone;
            }
            finally
            {
                EndDeferred();
            }
        }

        static GameObject CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(go.name) { layer = go.layer, tag = go.tag, KeptOnLoad = false };
            clone.SetActive(go.activeSelf);
            map[go] = clone;
            map[go.transform] = clone.transform;
            if (parent != null)
                clone.transform.parent = parent;
            clone.transform.localPosition = go.transform.localPosition;
            clone.transform.localRotation = go.transform.localRotation;
            clone.transform.localScale = go.transform.localScale;
            foreach (Component component in go.Components.Where(c => !(c is Transform)))
            {
                Component copy = clone.AddComponentQuietly(component.GetType());
                Added(copy);
                map[component] = copy;
            }
            foreach (Transform child in go.transform)
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        /// <summary>Copies what Unity serializes: public fields and [SerializeField] ones. References
        /// into the copied tree point at the copies; lists and arrays are new containers.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                        || field.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value != null && !value.GetType().IsValueType && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string) && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            // A reference to a class without [Serializable] is shared with the original here,
            // unlike Unity, which does not copy such a field.
            return value;
        }

        #endregion
    }
}
