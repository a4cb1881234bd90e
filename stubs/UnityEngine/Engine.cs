// Stand-in for the Unity player loop: the scenes, the frame in Unity's order, lifecycle messages and input, driven by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum Phase { Idle, Start, Physics, Mouse, Update, Coroutines, LateUpdate, EndOfFrame, Deferred }

        /// <summary>
        /// Every Frame adds exactly this to time and deltaTime, unlike Unity, where both follow
        /// each frame's real duration; so Run(1f) takes 30 frames.
        /// </summary>
        const float FrameTime = 1f / 30f;
        public static bool Echo = true;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly string[] layerNames = new string[32];
        static readonly List<string> log = new List<string>();
        static readonly List<Exception> exceptions = new List<Exception>();
        static string pendingLoad;
        static bool pendingQuit;
        static bool building;

        internal static Phase phase;
        internal static int frameCount;
        internal static double time;
        internal static float deltaTime;

        static readonly bool[] pendingDown = new bool[3], pendingUp = new bool[3];
        internal static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3];
        static readonly HashSet<string> pendingKeys = new HashSet<string>();
        internal static readonly HashSet<string> keysDown = new HashSet<string>();

        static Engine()
        {
            ResetLayers();
        }

        public static bool QuitRequested { get; private set; }
        public static List<string> Log { get { return log; } }
        public static List<Exception> Exceptions { get { return exceptions; } }
        public static string[] LayerNames { get { return layerNames; } }
        public static Vector3 MousePosition { get; set; }
        public static string PersistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "TowerDefence");

        /// <summary>Live scene objects (not prefabs, not destroyed), active or not, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return objects.FindAll(go => !go.destroyed && !go.isAsset); }
        }

        /// <summary>Build-settings order is registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void ClearScenes()
        {
            scenes.Clear();
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static int SceneCount { get { return scenes.Count; } }
        internal static string SceneName(int index) { return scenes[index].Key; }

        internal static void RequestLoad(string name) { pendingLoad = name; }

        /// <summary>Tears the current scene down, runs the builder with Awake deferred, then Awake/OnEnable for every active object it made.</summary>
        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = null;
            List<GameObject> doomed = objects.FindAll(go => !go.destroyed && !go.isAsset && !KeptOnLoad(go));
            foreach (GameObject go in doomed)
                foreach (Transform child in go.transform.children.ToArray())
                    if (KeptOnLoad(child.gameObject))
                    {
                        go.transform.children.Remove(child);
                        child.m_Parent = null;
                    }
            foreach (GameObject go in doomed) TearDown(go);
            Prune();
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
                if (IsLive(go)) Wake(go);
        }

        static bool KeptOnLoad(GameObject go)
        {
            for (Transform t = go.transform; (object)t != null; t = t.m_Parent)
                if (t.gameObject.keepOnLoad) return true;
            return false;
        }

        /// <summary>The hierarchy becomes an asset template: no messages, not found, survives loads; Instantiate clones it into the scene.</summary>
        public static void MarkPrefab(GameObject go)
        {
            go.isAsset = true;
            foreach (Component c in go.components)
                if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
            foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
        }

        /// <summary>One frame in Unity's order; a pending LoadLevel or Quit happens at its end.</summary>
        public static void Frame()
        {
            frameCount++;
            deltaTime = FrameTime;
            time += deltaTime;
            for (int b = 0; b < 3; b++)
            {
                mouseDown[b] = pendingDown[b];
                mouseUp[b] = pendingUp[b];
                pendingDown[b] = pendingUp[b] = false;
            }
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();

            phase = Phase.Start;
            List<MonoBehaviour> waiting = new List<MonoBehaviour>();
            List<MonoBehaviour> queue = startQueue;
            startQueue = waiting;
            foreach (MonoBehaviour mb in queue)
            {
                if (mb.destroyed || mb.started || mb.gameObject.isAsset) continue;
                if (!mb.enabledSent) { waiting.Add(mb); continue; }
                mb.started = true;
                Messages.Send(mb, "Start");
            }
            phase = Phase.Physics;
            // Physics.Step is called once per Frame, unlike Unity, whose physics runs on its fixed
            // timestep zero or several times per frame.
            Physics.Step();
            phase = Phase.Mouse;
            Physics.MouseEvents();
            phase = Phase.Update;
            SendToRunning("Update");
            phase = Phase.Coroutines;
            foreach (Coroutine c in coroutines.ToArray())
                if (c.IsDue(false)) c.Step();
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled || time + 1e-6 < e.at) continue;
                if (e.owner.destroyed) e.cancelled = true;
                else e.Run();
            }
            invokes.RemoveAll(e => e.cancelled);
            phase = Phase.LateUpdate;
            SendToRunning("LateUpdate");
            phase = Phase.EndOfFrame;
            foreach (Coroutine c in coroutines.ToArray())
                if (c.IsDue(true)) c.Step();
            coroutines.RemoveAll(c => c.done);
            phase = Phase.Deferred;
            ProcessDestroys();
            if (pendingLoad != null) LoadScene(pendingLoad);
            if (pendingQuit) Quit();
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            keysDown.Clear();
            phase = Phase.Idle;
        }

        static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabledSent && !mb.destroyed) Messages.Send(mb, message);
        }

        /// <summary>Frames until that much game time has passed (at least one); stops once quit is requested.</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds;
            do Frame();
            while (!QuitRequested && time + 1e-6 < end);
        }

        /// <summary>As Application.Quit, processed now: OnApplicationQuit to every behaviour.</summary>
        public static void Quit()
        {
            pendingQuit = false;
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && IsLive(mb.gameObject)) Messages.Send(mb, "OnApplicationQuit");
        }

        internal static void RequestQuit()
        {
            if (phase == Phase.Idle) Quit();
            else pendingQuit = true;
        }

        /// <summary>Sends OnApplicationPause(paused) to every behaviour, as a mobile player does when sent to the background.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && IsLive(mb.gameObject)) Messages.Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>For tests: forget every object (no messages), scene, log and input; time, layers and the collision matrix back to the start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            cameras.Clear();
            coroutines.Clear();
            invokes.Clear();
            startQueue.Clear();
            pendingDestroy.Clear();
            scenes.Clear();
            log.Clear();
            exceptions.Clear();
            pendingLoad = null;
            pendingQuit = building = false;
            QuitRequested = false;
            phase = Phase.Idle;
            frameCount = 0;
            time = 0;
            deltaTime = 0f;
            Array.Clear(pendingDown, 0, 3);
            Array.Clear(pendingUp, 0, 3);
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            pendingKeys.Clear();
            keysDown.Clear();
            MousePosition = Vector3.zero;
            ResetLayers();
            Physics.Reset();
            Application.loadedLevel = -1;
            Application.loadedLevelName = "";
            AudioListener.volume = 1f;
        }

        static void ResetLayers()
        {
            for (int i = 0; i < 32; i++) layerNames[i] = "";
            layerNames[0] = "Default";
            layerNames[1] = "TransparentFX";
            layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water";
            layerNames[5] = "UI";
        }

        public static void MouseDown(int button = 0) { pendingDown[button] = true; }
        public static void MouseUp(int button = 0) { pendingUp[button] = true; }
        public static void KeyDown(string name) { pendingKeys.Add(name); }

        internal static void Write(string line)
        {
            log.Add(line);
            if (Echo) Console.Out.WriteLine(line);
        }

        internal static void ReportException(Exception e)
        {
            exceptions.Add(e);
            // Unity logs the full stack trace. This line names only the exception type, the
            // message and the method on the trace's first frame, which is where the exception was
            // thrown.
            System.Reflection.MethodBase at = new System.Diagnostics.StackTrace(e, false).GetFrame(0)?.GetMethod();
            Write("Error: " + e.GetType().Name + ": " + e.Message + (at != null ? " (at " + at.DeclaringType?.Name + "." + at.Name + ")" : ""));
        }

        // ---- lifecycle ----

        internal static bool IsLive(GameObject go)
        {
            return (object)go != null && !go.destroyed && !go.isAsset && go.activeInHierarchy;
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            else if (c is Collider) colliders.Add((Collider)c);
            else if (c is Camera) cameras.Add((Camera)c);
        }

        /// <summary>Awake (once) and OnEnable for the object's behaviours; deferred while a scene is being built.</summary>
        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour) Wake((MonoBehaviour)c);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (building || mb.destroyed || !IsLive(mb.gameObject)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                startQueue.Add(mb);
                Messages.Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.enabledSent && !mb.destroyed && IsLive(mb.gameObject))
            {
                mb.enabledSent = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (building || go.isAsset) return;
            Wake(go);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.m_Active && IsLive(child.gameObject)) Activate(child.gameObject);
        }

        /// <summary>OnDisable for what was enabled, and every coroutine on the subtree stops.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null) continue;
                mb.StopAllCoroutines();
                if (mb.enabledSent)
                {
                    mb.enabledSent = false;
                    Messages.Send(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.m_Active) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Enabled)
            {
                if (mb.awoken && !mb.enabledSent && !building && IsLive(mb.gameObject))
                {
                    mb.enabledSent = true;
                    Messages.Send(mb, "OnEnable");
                }
            }
            else if (mb.enabledSent)
            {
                mb.enabledSent = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    if (obj.destroyed) continue;
                    GameObject go = obj as GameObject;
                    if ((object)go != null)
                    {
                        Transform p = go.transform.m_Parent;
                        if ((object)p != null) p.children.Remove(go.transform);
                        go.transform.m_Parent = null;
                        TearDownTree(go);
                    }
                    else if (obj is Component)
                    {
                        Component c = (Component)obj;
                        TearDownComponent(c);
                        c.gameObject.components.Remove(c);
                    }
                    else obj.destroyed = true;
                }
            }
            Prune();
        }

        static void TearDownTree(GameObject go)
        {
            TearDown(go);
            foreach (Transform child in go.transform.children.ToArray()) TearDownTree(child.gameObject);
        }

        /// <summary>OnDisable and OnDestroy for one object's behaviours, then it and its components are destroyed.</summary>
        static void TearDown(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) TearDownComponent(c);
            go.destroyed = true;
        }

        static void TearDownComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && !mb.destroyed)
            {
                mb.StopAllCoroutines();
                if (mb.enabledSent)
                {
                    mb.enabledSent = false;
                    Messages.Send(mb, "OnDisable");
                }
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        static void Prune()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }
    }
}
