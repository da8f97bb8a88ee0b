using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new install: nothing stored, no objects, the example's assets registered.
/// </summary>
public abstract class Scene
{
    protected Scene()
    {
        Engine.Reset();
        Layouts.Register();
        Random.InitState(1);
    }

    protected static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    protected static PlayGamesPlatform Platform
    {
        get { return (PlayGamesPlatform)Social.Active; }
    }

    /// <summary>Starts the game as the player does, at MainMenu, and plays the given commands.</summary>
    protected static void Play(params string[] commands)
    {
        Host.Start();
        Do(commands);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Null(Host.Do(command));
        }
    }

    protected static string Loaded
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }

    /// <summary>The active Texts under the named object.</summary>
    protected static string[] Texts(string parent)
    {
        return Object.FindObjectsOfType<Text>().Where(t => Under(t.transform, parent)).Select(t => t.text).ToArray();
    }

    private static bool Under(Transform t, string name)
    {
        return t != null && (t.name == name || Under(t.parent, name));
    }

    /// <summary>Counts the notifications of that id sent from now on.</summary>
    protected static List<Notification> Listen(Notification.ID id)
    {
        var heard = new List<Notification>();
        NotificationCenter.Subscribe(id, heard.Add);
        return heard;
    }
}
