// Stand-in for the Unity engine's player loop and scene registry: the host registers a builder per
// scene name (what a scene file would hold), loads the first scene and steps the frames. Each frame:
// host contacts and physics, Start, Update, coroutines and Invoke, end of frame (WaitForEndOfFrame,
// Destroy, scene load).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float remaining;
            internal int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building;
        internal static int frame;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pendingScene;

        /// <summary>The name of the loaded scene.</summary>
        public static string SceneName { get; private set; }

        /// <summary>Every exception a script threw in this run, logged as Unity's console would.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static void Report(Exception e)
        {
            errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Every object of the loaded scene, for the host's look-ups (inactive ones too).</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return objects.FindAll(o => !o.destroyed); } }

        /// <summary>Loads a scene now, as the player does with the first scene.</summary>
        public static void Load(string name)
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                foreach (Component c in o.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            SceneName = name;
            building = true;
            try
            {
                builders[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject o in objects.ToArray())
            {
                if (o.transform.parent == null)
                {
                    o.WakeUp();
                }
            }
        }

        internal static void RequestLoad(string name)
        {
            if (!builders.ContainsKey(name))
            {
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
            pendingScene = name;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Runs one frame of dt real seconds. fixedStep, if given, runs at the physics step
        /// (the host's trigger and collision contacts).</summary>
        public static void Step(float dt, Action fixedStep = null)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;

            if (fixedStep != null)
            {
                fixedStep();
            }
            foreach (GameObject o in objects.ToArray())
            {
                Rigidbody rb = o.GetComponent<Rigidbody>();
                if (rb != null && o.activeInHierarchy && !o.destroyed)
                {
                    rb.Move(Time.deltaTime);
                }
            }

            // Start for every behaviour that runs and has not started, including those enabled by
            // another Start in the same frame.
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.started && Runs(mb))
                    {
                        mb.started = true;
                        mb.SendMessageTo("Start");
                        again = true;
                    }
                }
            }

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Runs(mb))
                {
                    mb.SendMessageTo("Update");
                }
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.frameYielded == frame || c.waitingOn is WaitForEndOfFrame)
                {
                    continue;
                }
                if (c.waitingOn is WaitForSeconds)
                {
                    c.remaining -= Time.deltaTime;
                    if (c.remaining > 1e-5f)
                    {
                        continue;
                    }
                }
                else if (c.waitingOn is Coroutine && !((Coroutine)c.waitingOn).done)
                {
                    continue;
                }
                Advance(c);
            }

            foreach (Invocation i in invokes.ToArray())
            {
                if (i.frame == frame)
                {
                    continue;
                }
                i.remaining -= Time.deltaTime;
                if (i.remaining <= 1e-5f)
                {
                    invokes.Remove(i);
                    if (!i.owner.destroyed)
                    {
                        i.owner.SendMessageTo(i.method);
                    }
                }
            }

            // End of frame.
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.waitingOn is WaitForEndOfFrame)
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Object o in destroyQueue.ToArray())
            {
                Kill(o);
            }
            destroyQueue.Clear();
            Input.EndFrame();

            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        static void Kill(Object o)
        {
            GameObject go = o as GameObject;
            if (go == null)
            {
                o.destroyed = true;
                if (o is Component)
                {
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            objects.Remove(go);
            behaviours.RemoveAll(b => b.gameObject == go);
        }

        /// <summary>Runs a coroutine up to its next yield. Unity stops the coroutines of a destroyed
        /// or deactivated object.</summary>
        internal static void Advance(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            IEnumerator nested = y as IEnumerator;
            if (nested != null)
            {
                y = c.owner.StartCoroutine(nested);
            }
            c.waitingOn = y;
            c.frameYielded = frame;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null)
            {
                c.remaining = w.seconds;
            }
        }

        /// <summary>The host's trigger or collision contact: the message goes to the enabled
        /// behaviours of both objects, each handed the other's collider (or collision).</summary>
        public static void Contact(GameObject a, GameObject b, string message)
        {
            bool collision = message.StartsWith("OnCollision");
            Send(a, message, collision ? (object)new Collision(b) : b.GetComponent<Collider>());
            Send(b, message, collision ? (object)new Collision(a) : a.GetComponent<Collider>());
        }

        static void Send(GameObject target, string message, object arg)
        {
            foreach (Component c in target.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && Runs(mb))
                {
                    mb.SendMessageTo(message, arg);
                }
            }
        }
    }
}
