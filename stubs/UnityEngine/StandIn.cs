// Stand-in for the Unity engine's player loop: the host surface that plays Unity's part here
// (scenes, prefabs, frames of 1/60 s, messages, coroutines, contacts, touches, saved prefs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double due)> destructions = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool buildingPrefab;
        internal static int building;
        internal static double time;
        internal static int frame;
        internal static bool tapNow;
        static Vector3? tap;

        public static string SceneName { get; private set; }
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();

        /// <summary>PlayerPrefs file: read when set, written by PlayerPrefs.Save and when the program ends.</summary>
        public static string PrefsFile
        {
            get => PlayerPrefs.file;
            set { PlayerPrefs.file = value; PlayerPrefs.Read(); }
        }

        public static void Scene(string name, Action build) => scenes[name] = build;
        public static void Prefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;

        /// <summary>Destroys everything and clears prefs, time, input and loaded assets; seeds Random.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) Kill(o);
            coroutines.Clear();
            destructions.Clear();
            assets.Clear();
            PlayerPrefs.values.Clear();
            time = 0;
            frame = 0;
            tap = null;
            tapNow = false;
            pendingScene = null;
            SceneName = null;
            Random.Seed(1);
        }

        internal static void Register(GameObject o)
        {
            if (!buildingPrefab) objects.Add(o);
        }

        internal static GameObject Template(string path)
        {
            if (assets.TryGetValue(path, out Object asset)) return asset as GameObject;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            bool outer = buildingPrefab;
            buildingPrefab = true;
            building++;
            try { assets[path] = build(); }
            finally { buildingPrefab = outer; building--; }
            return (GameObject)assets[path];
        }

        internal static void RequestLoad(string name) => pendingScene = name;

        /// <summary>Loads a scene now: every object not kept is destroyed, the builder makes the new ones, Awake runs in creation order.</summary>
        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("no scene " + name);
                return;
            }
            foreach (GameObject o in objects.Where(o => !Kept(o)).ToList()) Kill(o);
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            SceneName = name;
            Console.WriteLine("scene: " + name);
            int first = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            AwakeAll(objects.Skip(first).ToList());
        }

        static bool Kept(GameObject o) => o.kept || (o.transform.parent != null && Kept(o.transform.parent.gameObject));

        internal static void Keep(Object target)
        {
            GameObject o = target as GameObject ?? (target as Component)?.gameObject;
            if (o != null) o.kept = true;
        }

        internal static void AwakeAll(IEnumerable<GameObject> list)
        {
            foreach (GameObject o in list.ToList())
            {
                if (o.destroyed || !o.activeInHierarchy) continue;
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList()) AwakeOne(b);
                AwakeAll(o.transform.children.Select(t => t.gameObject));
            }
        }

        internal static void AwakeOne(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static GameObject Clone(GameObject template)
        {
            building++;
            GameObject clone;
            try
            {
                clone = new GameObject(template.name + "(Clone)", template.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
                clone.transform.position = template.transform.position;
                clone.transform.rotation = template.transform.rotation;
                foreach (Component c in template.Components.Where(c => !(c is Transform)))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    if (copy is Behaviour behaviour) behaviour.enabled = ((Behaviour)c).enabled;
                    clone.Attach(copy);
                }
                List<Component> from = template.Components.ToList(), to = clone.components;
                for (int i = 1; i < from.Count; i++)
                {
                    foreach (FieldInfo f in CopiedFields(from[i].GetType()))
                    {
                        object value = f.GetValue(from[i]);
                        if (value is GameObject g && g == template) value = clone;
                        else if (value is Component vc && vc.gameObject == template) value = to[from.IndexOf(vc)];
                        // Values are copied by reference, so a list or array held in a copied
                        // field is shared by template and clone, unlike Unity, which gives the
                        // clone its own copy.
                        f.SetValue(to[i], value);
                    }
                }
            }
            finally { building--; }
            // The clone is always active, unlike Unity, where cloning an inactive object gives an
            // inactive clone.
            clone.activeSelfValue = true;
            AwakeAll(new[] { clone });
            return clone;
        }

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(StandIn).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
                }
            }
        }

        internal static void Destroy(Object target, float t)
        {
            if (target is null || target.destroyed) return;
            destructions.Add((target, time + t));
        }

        static void Kill(Object target)
        {
            if (target.destroyed) return;
            // Destruction sends no OnDestroy message, unlike Unity, which calls OnDestroy on each
            // behaviour of a destroyed object.
            target.destroyed = true;
            if (target is GameObject o)
            {
                objects.Remove(o);
                foreach (Component c in o.components) c.destroyed = true;
                foreach (Transform child in o.transform.children.ToList()) Kill(child.gameObject);
                o.transform.parent?.children.Remove(o.transform);
            }
        }

        static IEnumerable<Behaviour> Live() =>
            objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled && !b.destroyed).ToList();

        /// <summary>Calls a message on a behaviour: the most-derived declaration of that name, at any access level.</summary>
        internal static void Send(Behaviour b, string message, params object[] args)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(b.GetType(), message)] = method;
            }
            if (method == null) return;
            // A message method returning IEnumerator, such as a coroutine Start, only creates its
            // iterator here and its body never runs, unlike Unity, which starts it as a coroutine.
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            // Any yielded value other than WaitForSeconds, a Coroutine included, waits just one
            // frame, unlike Unity, which waits for a yielded coroutine to finish.
            c.due = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
            c.dueFrame = frame + 1;
        }

        /// <summary>Runs frames of 1/60 s for the given game time.</summary>
        public static void Step(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            frame++;
            time += Time.fixedDeltaTime;
            tapNow = tap != null;
            if (tapNow) Input.mousePosition = tap.Value;
            tap = null;
            StartAll();
            foreach (Behaviour b in Live()) if (b.isActiveAndEnabled) Send(b, "FixedUpdate");
            foreach (Rigidbody2D body in objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                body.Simulate(Time.fixedDeltaTime);
            }
            foreach (Behaviour b in Live()) if (b.isActiveAndEnabled && b.started) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                // Coroutines of a deactivated object keep running here, unlike Unity, which stops
                // them when the object is set inactive.
                if (c.owner.gameObject.destroyed || c.owner.destroyed) coroutines.Remove(c);
                else if (coroutines.Contains(c) && frame >= c.dueFrame && time >= c.due - 1e-6) Resume(c);
            }
            tapNow = false;
            Destructions();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
                Destructions();
            }
        }

        static void StartAll()
        {
            foreach (Behaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        static void Destructions()
        {
            foreach (var d in destructions.Where(d => d.due <= time + 1e-6).ToList())
            {
                destructions.Remove(d);
                Kill(d.target);
            }
        }

        /// <summary>A and B touch: both get OnTriggerEnter2D if either collider is a trigger, else OnCollisionEnter2D.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            Collider2D ca = a ? a.GetComponent<Collider2D>() : null, cb = b ? b.GetComponent<Collider2D>() : null;
            // Contact needs no Rigidbody2D, unlike Unity, which reports a contact only when one of
            // the two colliders has one.
            if (!ca || !cb || !ca.enabled || !cb.enabled) return;
            StartAll();
            bool trigger = ca.isTrigger || cb.isTrigger;
            foreach (var (self, other, otherCollider) in new[] { (a, b, cb), (b, a, ca) })
            {
                foreach (Behaviour behaviour in self.Components.OfType<Behaviour>().ToList())
                {
                    // Disabled behaviours are skipped, unlike Unity, which sends collision and
                    // trigger messages to disabled MonoBehaviours as well.
                    if (!behaviour.enabled) continue;
                    if (trigger) Send(behaviour, "OnTriggerEnter2D", otherCollider);
                    else Send(behaviour, "OnCollisionEnter2D", new Collision2D(other));
                }
            }
        }

        /// <summary>One touch at screen point (x, y): GetMouseButtonDown(0) is true for the next frame.</summary>
        public static void Tap(float x, float y) => tap = new Vector3(x, y, 0);
    }
}
