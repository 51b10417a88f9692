using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start program does, from empty prefs and with the game's static
/// flags reset, and reads what the game prints.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    int seen;

    protected SceneTest()
    {
        Console.SetOut(output);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "scene-test-prefs.txt");
        PlayerPrefs.DeleteAll();
        UnderUIManager.canSceneMove = false;
        FeverManager.isFerver = false;
        FeverManager._CountOfGetCrystal = 0;
        GameConsole.Open(1);
    }

    public void Dispose()
    {
        while (DialogManager.Instance.Answer(false)) { }
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    /// <summary>What the game has printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString().Substring(seen);
        seen += text.Length;
        return text;
    }

    protected static void Click(string name) => GameConsole.Click(name);
    protected static void Wait(double seconds) => GameConsole.Run(FormattableString.Invariant($"wait {seconds}"));
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Script<T>() => GameObject.FindWithTag("Script").GetComponent<T>();
    protected static string Sprite(string name) => Find(name).GetComponent<UI2DSprite>().sprite2D.name;
    protected static string Text(string name) => Find(name).GetComponent<UILabel>().text;
    protected static bool Enabled(string name) => Find(name).GetComponent<UIButton>().isEnabled;

    protected static void Open(string menuButton)
    {
        Click(menuButton);
        Wait(0.6);
    }
}
