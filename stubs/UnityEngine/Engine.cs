// Plain stand-in for the Unity engine's player loop: frames at a fixed step with Unity's order of
// Awake, Start, physics messages, Update, Invoke and coroutines, tweens, then the end-of-frame
// destroys and scene loads. The host calls Frame or Run; nothing here draws anything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A fixed step here; Unity measures deltaTime from each frame's real duration.
        /// </summary>
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float smoothDeltaTime
        {
            // This equals deltaTime, with none of the smoothing across frames that Unity applies.
            get { return deltaTime; }
        }
        public static float time { get; internal set; }
    }

    public static class Engine
    {
        class Timer
        {
            public MonoBehaviour Owner;
            public float Due;
            public int Frame;
            public Action Action;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static int building;
        static readonly List<Timer> timers = new List<Timer>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frameCount;
        internal static string sceneToLoad;

        /// <summary>Takes an object and its children out of the scene: a prefab that scripts copy.</summary>
        public static T MarkAsset<T>(T asset) where T : Object
        {
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go == null) return asset;
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
            return asset;
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.deltaTime) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics();
            // Only Start and Update reach scripts each frame. FixedUpdate, LateUpdate and OnEnable
            // never run here, though Unity sends them.
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "Update");
            foreach (Timer timer in timers.Where(t => t.Frame <= frameCount && t.Due <= Time.time + 1e-4f).ToList())
            {
                timers.Remove(timer);
                if (!timer.Owner.destroyed) timer.Action();
            }
            DG.Tweening.DOTween.Update(Time.deltaTime);
            foreach (GameObject go in destroyQueue.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            Input.released.Clear();
            if (sceneToLoad != null) LoadScene();
        }

        /// <summary>Ends everything a run left: objects, timers, tweens, stored prefs and logins.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList()) DestroyNow(go);
            destroyQueue.Clear();
            timers.Clear();
            touching.Clear();
            sceneToLoad = null;
            DG.Tweening.DOTween.tweens.Clear();
            PlayerPrefs.DeleteAll();
            Input.released.Clear();
            Application.isEditor = false;
            Social.Active = new SocialPlatforms.Local();
            Purchasing.UnityPurchasing.paid = false;
            VR.VRSettings.enabled = true;
        }

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToList()) DestroyNow(go);
            SceneManager.activeScene = new Scene { name = name };
            building++;
            SceneManager.sceneLoaded?.Invoke(SceneManager.activeScene, LoadSceneMode.Single);
            building--;
            foreach (GameObject go in objects.ToList()) Wake(go);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && b.awoken).ToList();
        }

        internal static void Wake(GameObject go)
        {
            if (building > 0 || go.asset || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (MonoBehaviour b in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken))
            {
                Send(b, "OnDestroy");
            }
            go.transform.SetParent(null);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            timers.RemoveAll(t => t.Owner.destroyed);
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
        }

        internal static void Schedule(MonoBehaviour owner, float delay, Action action)
        {
            timers.Add(new Timer { Owner = owner, Due = Time.time + delay, Frame = frameCount + 1, Action = action });
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            // Any yield other than WaitForSeconds waits one frame here. A yielded nested coroutine
            // or WaitForEndOfFrame is therefore not waited for as Unity waits for it.
            float delay = routine.Current is WaitForSeconds wait ? wait.seconds : 0f;
            Schedule(owner, delay, () => Step(owner, routine));
        }

        /// <summary>Calls a script's message by name, whatever its access, as the engine does.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                if (method == null) continue;
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }

        /// <summary>
        /// Plain physics: colliders overlap when their centres are closer than their radii added.
        /// A trigger hears OnTriggerStay every frame of an overlap, two solid colliders hear
        /// OnCollisionEnter once when they start to overlap.
        /// </summary>
        static void Physics()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    // No OnTriggerEnter, OnTriggerExit, OnCollisionStay or OnCollisionExit is sent
                    // here, and no Rigidbody is needed for any message, unlike Unity.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (a.isTrigger) SendAll(a.gameObject, "OnTriggerStay", b);
                        if (b.isTrigger) SendAll(b.gameObject, "OnTriggerStay", a);
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    SendAll(a.gameObject, "OnCollisionEnter", new Collision(b));
                    SendAll(b.gameObject, "OnCollisionEnter", new Collision(a));
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
        }
    }
}
