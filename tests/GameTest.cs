using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh scene from the start, on PlayerPrefs of its own, and fails when a script
/// threw along the way.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string Salt = "ENCRYPTION_SALT_PLACEHOLDER";
    protected readonly string Dir = Directory.CreateTempSubdirectory("wordquiz").FullName;
    protected Scene Scene;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("WORDQUIZ_INSTALLED", null);
        Scene = Scene.Build(Path.Combine(Dir, "prefs.json"));
    }

    protected GameObjects O { get { return Scene.Objects; } }
    protected int Coins { get { return int.Parse(TextOf(O.CoinText[0])); } }
    protected string Answer { get { return string.Concat(InputKeyboardHandler.Instance.inputGo.Select(b => b.nativecharacter)); } }
    protected static string TextOf(GameObject go) { return (go.GetComponent<Text>() ?? go.GetComponentInChildren<Text>()).text; }
    protected static string SpriteOf(Component c) { return c.GetComponent<Image>().sprite.name; }

    protected string Do(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands) screen = Scene.Do(command);
        return screen;
    }

    protected void Type(string letters)
    {
        foreach (char c in letters) Do("tap " + c);
    }

    // Taps the first key that carries the letter, as Reveal and Remove look keys up in that order.
    protected PrefabClass TapFirstKey(char letter)
    {
        PrefabClass key = InputKeyboardHandler.Instance.keyboardGO.First(k => k.nativecharacter == letter.ToString());
        EngineHost.Tap(key.GetComponent<Button>());
        return key;
    }

    protected void PlayPastTutorial()
    {
        Do("tap Play", "tap Next", "tap Next", "tap Next", "tap Next", "tap Ok");
    }

    protected void SolveAndNext()
    {
        Type(Answer);
        Do("wait 2", "tap SolvedPuzzleNextCenter");
    }

    // The app stops (the engine writes PlayerPrefs) and starts again.
    protected void Restart()
    {
        PlayerPrefs.Save();
        Scene = Scene.Build(Path.Combine(Dir, "prefs.json"));
    }

    protected static bool Logged(string text) { return EngineHost.Log.Any(l => l.Contains(text)); }

    public void Dispose()
    {
        Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("exception"));
        Directory.Delete(Dir, true);
    }
}
