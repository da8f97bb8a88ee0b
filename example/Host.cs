/*
 * Drives the game from text: Main starts the MainMenu scene, prints the screen, then passes each
 * input line to Do and prints either the error Do returns or the new screen. Do runs one command
 * and then lets frames pass through Frames, so the command can take effect. Find picks the script
 * a command targets. Screen, Path and Digits turn the visible texts and number displays into lines
 * of text. _looked is shared state: a look command sets it, Start clears it, and Frames uses it on
 * every frame to move the AimController onto that transform.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part: loads MainMenu, runs frames, and takes the player's input as typed
/// commands, one a line.
/// </summary>
public static class Host
{
    /// <summary>Game time each command is given to take effect, scene changes included.</summary>
    private const float _settleTime = 0.1f;

    /// <summary>
    /// Transform the aim is held on while set; null leaves the aim where the game puts it.
    /// </summary>
    private static Transform _looked;

    public static void Start()
    {
        // Register must come before the load, because its sceneLoaded handler builds MainMenu; on
        // a second Start it returns at once.
        Layouts.Register();
        _looked = null;
        SceneManager.LoadScene(GameManager.SceneName.MainMenu.ToString());
        Frames(_settleTime);
    }

    public static void Frames(float seconds)
    {
        // Adds Time.deltaTime until the sum reaches seconds, so any positive time runs at least
        // one frame and zero or less runs none.
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            // The aim is looked up again on every frame because the scene can change between
            // frames; it is moved before Engine.Frame so that frame sees it over the looked-at
            // transform.
            AimController aim = _looked == null ? null : Object.FindObjectOfType<AimController>();
            if (aim != null)
            {
                aim.transform.position = _looked.position;
            }
            Engine.Frame();
        }
    }

    /// <summary>
    /// `wait S`, `key NAME`, `look Type#n`, or a handler: `[Type#n] Handler [int]`. Returns what
    /// went wrong, or null.
    /// </summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }

        switch (words[0])
        {
            case "wait":
                // InvariantCulture makes "0.5" parse the same whatever the machine's locale.
                Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
                return null;
            case "key":
                Input.Release(Enum.Parse<KeyCode>(words[1]));
                Frames(_settleTime);
                return null;
            case "look":
                // A look that resolves to nothing clears _looked, so the aim stops being moved.
                _looked = Find(words[1], null)?.transform;
                Frames(_settleTime);
                return _looked == null ? "nothing to look at: " + words[1] : null;
        }

        // Only a first word containing '#' is a target: in "LocationScene#0 OnClickLocation 2",
        // the target is LocationScene#0, the handler is OnClickLocation and the args are {2}.
        string target = words[0].Contains('#') ? words[0] : null;
        string[] call = words.Skip(target == null ? 0 : 1).ToArray();
        // Every argument after the handler must be an integer, or int.Parse throws.
        object[] args = call.Skip(1).Select(a => (object)int.Parse(a)).ToArray();
        // argCount matters only without a target; with a target, the type name and index alone
        // choose the script.
        MonoBehaviour script = Find(target, call[0], args.Length);
        if (script == null)
        {
            return "no handler: " + line;
        }

        try
        {
            // A TargetInvocationException wraps an exception thrown inside the handler; on that
            // path no settle frames run.
            script.GetType().GetMethod(call[0], BindingFlags.Public | BindingFlags.Instance).Invoke(script, args);
        }
        catch (TargetInvocationException e)
        {
            return line + " failed: " + e.InnerException;
        }
        Frames(_settleTime);
        return null;
    }

    private static MonoBehaviour Find(string target, string handler, int argCount = 0)
    {
        // Only scripts whose GameObject lies in the active scene count, so scripts in any other
        // scene are left out.
        MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>()
            .Where(s => s.gameObject.scene.name == SceneManager.GetActiveScene().name).ToArray();
        if (target == null)
        {
            return scripts.FirstOrDefault(s => s.GetType().GetMethods()
                .Any(m => m.Name == handler && m.GetParameters().Length == argCount));
        }

        string[] parts = target.Split('#');
        // "Type#n" takes the n-th script whose exact type name matches, in FindObjectsOfType
        // order; an n past the count gives null.
        return scripts.Where(s => s.GetType().Name == parts[0]).ElementAtOrDefault(int.Parse(parts[1]));
    }

    /// <summary>What the screen shows: the scene, each active Text and each number display.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            screen.Append(Path(text.transform) + ": " + text.text + "\n");
        }
        foreach (UINumberController number in Object.FindObjectsOfType<UINumberController>())
        {
            screen.Append(Path(number.transform) + ": " + Digits(number) + "\n");
        }
        return screen.ToString();
    }

    public static string Digits(UINumberController number)
    {
        // _numbers holds one SpriteRenderer per digit and each sprite is named after its digit; an
        // empty slot becomes a space and outer spaces are trimmed, so slots empty, "1", "2" give
        // "12".
        var digits = (SpriteRenderer[])typeof(UINumberController)
            .GetField("_numbers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(number);
        return string.Concat(digits.Select(d => d.sprite == null ? " " : d.sprite.name)).Trim();
    }

    private static string Path(Transform t)
    {
        // Recursive, so the Music label under Settings prints as Settings/Music.
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        // ReadLine returns null at the end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            string error = Do(line);
            Console.Write(error == null ? Screen() : error + "\n");
        }
    }
}
