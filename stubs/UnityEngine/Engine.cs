// Host-facing part of the Unity stand-in (not Unity API, not used by the game's scripts): the
// build's scenes, the frame loop with its messages and coroutines, and the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(string name, Action setup)> scenes = new List<(string, Action)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Button> presses = new List<Button>();
        static readonly List<Button> held = new List<Button>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static bool loading;
        internal static string pendingScene;
        internal static int sceneIndex = -1;
        internal static double time;
        internal static bool mouseDown;

        static int frames;
        public static int Exceptions { get; private set; }
        public static bool QuitRequested { get; set; }

        public static bool SceneLoadPending
        {
            get { return pendingScene != null; }
        }

        // The build list: a scene's index is its place in the order registered.
        public static void RegisterScene(string name, Action setup)
        {
            scenes.Add((name, setup));
        }

        public static void SetMouse(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
        }

        // A click in the world: the mouse goes down in the next frame and the UI selection clears.
        public static void Click(float x, float y)
        {
            SetMouse(x, y);
            mouseDown = true;
            if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        // Selects the active, enabled, interactable button whose path ends with the name. It is
        // held down for the next frame, whose Updates see it selected, and released in the one
        // after: its onClick runs there after the fixed step and before the Updates. Returns
        // null, or why it could not.
        public static string Press(string name)
        {
            Button button = objects.Where(g => g.activeInHierarchy && ("/" + Path(g)).EndsWith("/" + name)).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b);
            if (!button)
            {
                return "no button " + name;
            }
            if (!button.enabled || !button.interactable)
            {
                return name + " is not interactable";
            }
            if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(button.gameObject);
            }
            held.Add(button);
            return null;
        }

        public static string Path(GameObject obj)
        {
            Transform parent = obj.transform.parent;
            return parent == null ? obj.name : Path(parent.gameObject) + "/" + obj.name;
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            frames++;
            // A scene asked for replaces the current one, then Start, the fixed step with its
            // triggers, the pressed buttons, Update, coroutines, and the destroyed objects go.
            if (pendingScene != null)
            {
                LoadPending();
            }
            foreach (Behaviour behaviour in Live().OfType<Behaviour>().Where(b => !b.started).ToList())
            {
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                // One fixed step per frame with the frame's deltaTime, where Unity runs as many
                // fixed steps as fit into the elapsed time.
                SendAll("FixedUpdate");
                Triggers();
            }
            List<Button> pressed = presses.ToList();
            presses.Clear();
            foreach (Button button in pressed)
            {
                Guard(button.onClick.Invoke);
            }
            // Start, Awake, FixedUpdate, Update and the two trigger messages are the only messages
            // this class sends; Unity's LateUpdate, OnEnable, OnDisable and OnDestroy get no call,
            // not even when an object is destroyed or a scene is replaced.
            SendAll("Update");
            // One stopped or finished earlier in the pass does not resume; the stopped ones go
            // together at its end.
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.stopped && coroutine.resumeFrame < frames && coroutine.resumeAt <= time + 1e-6)
                {
                    Resume(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            foreach (Object obj in destroyQueue.ToList())
            {
                Remove(obj);
            }
            destroyQueue.Clear();
            mouseDown = false;
            keys.Clear();
            presses.AddRange(held);
            held.Clear();
        }

        static void LoadPending()
        {
            string name = pendingScene;
            int index = scenes.FindIndex(s => s.name == name);
            pendingScene = null;
            if (index < 0)
            {
                Debug.LogError("Scene is not in the build: " + name);
                return;
            }
            foreach (GameObject obj in objects.ToList())
            {
                obj.destroyed = true;
            }
            foreach (Component component in components)
            {
                component.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            presses.Clear();
            held.Clear();
            touching.Clear();
            sceneIndex = index;
            loading = true;
            Guard(scenes[index].setup);
            loading = false;
            foreach (Component component in components.ToList())
            {
                Awake(component);
            }
        }

        static IEnumerable<Component> Live()
        {
            return components.Where(c => !c.destroyed);
        }

        static bool Runs(Behaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        // Only behaviours that run when the step starts, and still run at their turn, get it.
        static void SendAll(string message)
        {
            foreach (Behaviour behaviour in Live().OfType<Behaviour>().Where(b => b.started && Runs(b)).ToList())
            {
                if (Runs(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        static void Triggers()
        {
            List<Collider2D> colliders = Physics2D.Colliders().ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        // No OnTriggerEnter2D is sent, so a new overlap first gets Stay, unlike
                        // Unity, which sends Enter in the first step of contact; pairs here also
                        // need no Rigidbody2D, which Unity requires.
                        Message(a.gameObject, "OnTriggerStay2D", b);
                        Message(b.gameObject, "OnTriggerStay2D", a);
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p)))
            {
                Message(a.gameObject, "OnTriggerExit2D", b);
                Message(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        static void Message(GameObject obj, string message, Collider2D other)
        {
            // Only started, enabled behaviours get the message, while Unity also sends trigger
            // messages to disabled ones.
            foreach (Behaviour behaviour in obj.components.OfType<Behaviour>().Where(b => b.started && Runs(b)).ToList())
            {
                Send(behaviour, message, other);
            }
        }

        // Messages are found by name whatever their access, the most derived first.
        static void Send(Component component, string message, params object[] args)
        {
            Type type = component.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                Guard(() => method.Invoke(component, args));
            }
        }

        // An exception is written to standard error and counted, and the frame goes on.
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exceptions++;
                Console.Error.WriteLine(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            bool more = false;
            Guard(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutine.stopped = true;
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeAt = time + (wait != null ? wait.seconds : 0);
            coroutine.resumeFrame = frames;
        }

        internal static void Stop(Func<Coroutine, bool> which)
        {
            foreach (Coroutine coroutine in coroutines.Where(which))
            {
                coroutine.stopped = true;
            }
        }

        internal static void Attach(GameObject obj, Component component)
        {
            component.gameObject = obj;
            obj.components.Add(component);
            components.Add(component);
            // Null serialized arrays and lists start empty, as Unity's serializer leaves them.
            foreach (FieldInfo field in Fields(component.GetType()).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
            {
                if (field.GetValue(component) == null && field.FieldType.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
                else if (field.GetValue(component) == null && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        // The fields below Component, the most derived type's first.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        // Awake runs once, when the object is first active, and waits while a scene is set up.
        internal static void Awake(Component component)
        {
            if (!loading && !component.awoken && !component.destroyed && component.gameObject.activeInHierarchy)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
        }

        internal static void ActiveChanged(GameObject obj)
        {
            foreach (GameObject child in Tree(obj).ToList())
            {
                if (child.activeInHierarchy)
                {
                    child.components.ToList().ForEach(Awake);
                }
                else
                {
                    Stop(c => c.owner.gameObject == child);
                }
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject obj)
        {
            yield return obj;
            foreach (Transform child in obj.transform.children.ToList())
            {
                foreach (GameObject below in Tree(child.gameObject))
                {
                    yield return below;
                }
            }
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (GameObject dead in Tree(gameObject).ToList())
                {
                    dead.components.ToList().ForEach(Remove);
                    dead.destroyed = true;
                    objects.Remove(dead);
                }
                if (gameObject.transform.parent != null)
                {
                    gameObject.transform.parent.children.Remove(gameObject.transform);
                }
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                components.Remove(component);
                component.gameObject.components.Remove(component);
                Stop(c => c.owner == component);
            }
        }

        // A deep copy: names get "(Clone)", references into the copied hierarchy point to the
        // copies, and collections are copied so that no state is shared.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                foreach (FieldInfo field in Fields(pair.Key.GetType()))
                {
                    // Every field is copied, private unserialized ones too, while Unity's
                    // Instantiate carries over only serialized fields.
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject obj in Tree(copy).ToList())
            {
                obj.components.ToList().ForEach(Awake);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = original.transform is RectTransform ? new GameObject(original.name, typeof(RectTransform)) : new GameObject(original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.active = original.active;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                Attach(copy, made);
                map[component] = made;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[entry.Key] = Remap(entry.Value, map);
                }
                return copy;
            }
            return value;
        }
    }
}
