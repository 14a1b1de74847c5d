using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a new user would and types commands into it.</summary>
static class Game
{
    /// <summary>A fresh start with no saved data and fixed draws.</summary>
    public static void Start(int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        Random.InitState(seed);
        Program.Boot();
    }

    /// <summary>Types the commands, one a line; returns what they print.</summary>
    public static string Do(params string[] commands) => string.Concat(commands.Select(Program.Do));

    /// <summary>The line of `show` that starts with the object's name (after its indent).</summary>
    public static string Line(string show, string name) =>
        show.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(name + " ") || l.Trim() == name);

    /// <summary>The text that line of `show` gives the object (null where the object is not shown).</summary>
    public static string Text(string show, string name) => Line(show, name)?.Split('"')[1];

    /// <summary>Whether SE_1's sound of that index is playing.</summary>
    public static bool Sound(int index) => Object.FindObjectOfType<SE_1>().GetComponents<AudioSource>()[index].isPlaying;
}
