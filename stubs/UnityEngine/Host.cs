// Stand-in for the Unity engine (UnityEngine), not Unity itself: the player loop that Unity runs for
// the scripts (Awake, Start, Update, LateUpdate, coroutines, 2D triggers, Destroy, Instantiate), with
// the few host-side calls that a start needs: run a frame, keep a prefab out of the scene, reset, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> destroys = new List<Object>();
        static List<(Object target, float time)> timedDestroys = new List<(Object, float)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Takes an object out of the scene, as a prefab asset: not found, not updated, no Awake.
        /// </summary>
        public static GameObject Prefab(GameObject original)
        {
            roots.Remove(original);
            return original;
        }

        /// <summary>
        /// Destroys the whole scene and sets time and keys back, so that a scene can be loaded anew.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in roots) MarkDestroyed(root.transform);
            roots.Clear();
            coroutines.Clear();
            destroys.Clear();
            timedDestroys.Clear();
            contacts.Clear();
            Time.timeScale = 1f;
            Input.Reset();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) Call(behaviour, "OnApplicationQuit");
        }

        public static void RunFrame()
        {
            List<MonoBehaviour> behaviours = Active<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Physics();
            foreach (MonoBehaviour behaviour in behaviours) if (Runs(behaviour)) Call(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToList()) Tick(coroutine);
            foreach (MonoBehaviour behaviour in behaviours) if (Runs(behaviour)) Call(behaviour, "LateUpdate");
            Input.EndFrame();

            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                timedDestroys[i] = (timedDestroys[i].target, timedDestroys[i].time - Time.deltaTime);
                if (timedDestroys[i].time <= 0f)
                {
                    destroys.Add(timedDestroys[i].target);
                    timedDestroys.RemoveAt(i);
                }
            }
            foreach (Object target in destroys) DestroyNow(target);
            destroys.Clear();
            Time.frameCount++;
        }

        internal static List<GameObject> Scene()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToList()) Collect(root.transform, all);
            return all;
        }

        static void Collect(Transform transform, List<GameObject> all)
        {
            all.Add(transform.gameObject);
            foreach (Transform child in transform.children) Collect(child, all);
        }

        internal static List<T> Active<T>() => Scene().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToList();

        static bool Runs(Behaviour behaviour) => behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        /// <summary>
        /// Calls a script's method by name, public or not; an exception is printed and play goes on.
        /// </summary>
        static void Call(Component target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                methods[(type, name)] = method = type.GetMethod(name, members);
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// Awake, once per script, for each active object in the scene from this one down.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            Transform top = go.transform;
            while (top.parent is not null) top = top.parent;
            if (!go.activeInHierarchy || !roots.Contains(top.gameObject)) return;

            List<GameObject> tree = new List<GameObject>();
            Collect(go.transform, tree);
            foreach (GameObject each in tree)
            {
                foreach (MonoBehaviour behaviour in each.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken && each.activeInHierarchy)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake");
                    }
                }
            }
        }

        /// <summary>
        /// Velocity moves each body; circle triggers that start to overlap, one of them with a body,
        /// call OnTriggerEnter2D on both objects.
        /// </summary>
        static void Physics()
        {
            // Bodies move by velocity times the frame's deltaTime inside each frame, where Unity
            // steps 2D physics at a fixed timestep.
            foreach (Rigidbody2D body in Active<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            // Only CircleCollider2D takes part, and only OnTriggerEnter2D is ever sent; Unity also
            // handles box, polygon and other 2D colliders and sends OnTriggerStay2D and
            // OnTriggerExit2D.
            List<CircleCollider2D> colliders = Active<CircleCollider2D>().Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (a.GetComponent<Rigidbody2D>() is null && b.GetComponent<Rigidbody2D>() is null) continue;
                    if (Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b)) || contacts.Contains((b, a))) continue;
                    Trigger(a, b);
                    Trigger(b, a);
                }
            }
            contacts = touching;
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(behaviour, "OnTriggerEnter2D", other);
        }

        /// <summary>
        /// Runs the routine to its first yield at once, as Unity does.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (Step(coroutine)) coroutines.Add(coroutine);
            return coroutine;
        }

        static bool Step(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
            // Any yielded value other than WaitForSeconds waits one frame here, even a yielded
            // Coroutine, which Unity waits on until it finishes.
            coroutine.wait = coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f;
            coroutine.frame = Time.frameCount;
            return true;
        }

        // WaitForSeconds counts scaled time, so a paused game holds its coroutines.
        static void Tick(Coroutine coroutine)
        {
            if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(coroutine);
                return;
            }
            if (coroutine.frame == Time.frameCount) return;
            coroutine.wait -= Time.deltaTime;
            if (coroutine.wait <= 1e-4f && !Step(coroutine)) coroutines.Remove(coroutine);
        }

        internal static void Destroy(Object target, float time)
        {
            if (time > 0f) timedDestroys.Add((target, time)); else destroys.Add(target);
        }

        static void DestroyNow(Object target)
        {
            if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            Transform transform = ((GameObject)target).transform;
            if (transform.parent is null) roots.Remove(transform.gameObject); else transform.parent.children.Remove(transform);
            MarkDestroyed(transform);
        }

        static void MarkDestroyed(Transform transform)
        {
            transform.gameObject.destroyed = true;
            foreach (Component component in transform.gameObject.components) component.destroyed = true;
            foreach (Transform child in transform.children) MarkDestroyed(child);
        }

        /// <summary>
        /// Clones an object with its children and its components' field values; references into the
        /// original point into the clone. The clone is a root of the scene, and wakes.
        /// </summary>
        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Clone(source.transform, null, map);
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(members | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object copy)) field.SetValue(component, copy);
                    }
                }
            }
            Awaken(clone);
            return (T)map[original];
        }

        static GameObject Clone(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            // The clone keeps the original's name, where Unity's Instantiate appends "(Clone)".
            GameObject clone = new GameObject(source.gameObject.name) { tag = source.gameObject.tag, activeSelf = source.gameObject.activeSelf };
            if (parent is not null) clone.transform.parent = parent;
            clone.transform.position = source.position;
            clone.transform.rotation = source.rotation;
            map[source.gameObject] = clone;
            map[source] = clone.transform;
            foreach (Component component in source.gameObject.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, private and unserialized ones too, where
                // Unity's Instantiate copies only serialized fields.
                Component copy = component.Clone();
                copy.awoken = copy.started = false;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.children) Clone(child, clone.transform, map);
            return clone;
        }
    }
}
