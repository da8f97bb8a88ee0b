// Plain stand-in for the Unity engine's services that the scripts call: stored prefs (in memory),
// Resources (what the host registers), input (what the host presses), the console, scenes, the VR
// switch, UI components, the event-system names, and Social with its local platform.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, unlike Unity, which
        /// keeps PlayerPrefs on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();

        /// <summary>The host's part: what a path serves (a prefab is marked as an asset).</summary>
        public static void Add(string path, params Object[] items)
        {
            assets[path] = items.Select(Engine.MarkAsset).ToArray();
        }

        public static T Load<T>(string path) where T : Object
        {
            return LoadAll<T>(path).FirstOrDefault();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object[] items) ? items.OfType<T>().ToArray() : new T[0];
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        F3,
        F5,
        F12,
    }

    public static class Input
    {
        internal static readonly HashSet<string> released = new HashSet<string>();

        /// <summary>The host's part: the key or button is up in the next frame.</summary>
        public static void Release(KeyCode key)
        {
            released.Add(key.ToString());
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key.ToString());
        }

        public static bool GetMouseButtonUp(int button)
        {
            return released.Contains("Mouse" + button);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        OSXPlayer,
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        /// <summary>
        /// Both are plain fields that the host can set, unlike Unity, where isEditor and platform
        /// are read-only; here isEditor starts false and platform starts as LinuxPlayer, whatever
        /// machine runs the code.
        /// </summary>
        public static bool isEditor;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to the process's standard output, and errors with a prefix to standard
        /// error, not to Unity's console and player log.
        /// </summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>
    /// A platform on this machine: its user signs in without credentials, what is reported is kept
    /// and answered with success, and the UI calls are counted.
    /// </summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public int AchievementsUIShown;
        public int LeaderboardUIShown;

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress[achievementID] = progress;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            AchievementsUIShown++;
        }

        public void ShowLeaderboardUI()
        {
            LeaderboardUIShown++;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        public static Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.VR
{
    public static class VRSettings
    {
        /// <summary>
        /// Starts true here whatever device is present, unlike Unity, where it reflects whether a
        /// VR device is loaded.
        /// </summary>
        public static bool enabled = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 spacing;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public class EventSystem : Behaviour
    {
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public struct RaycastResult
    {
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
    }
}
