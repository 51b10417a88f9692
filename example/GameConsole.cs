using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part that a person drives: loads the scene, runs frames of simulated time, and passes
/// typed clicks, dialog answers and popup choices on, as NGUI's input and the device would.
/// </summary>
public static class GameConsole
{
    public const string Help = "commands: click NAME | wait SECONDS | yes | no | choose NAME VALUE | look | quit";

    /// <summary>Loads a new scene with the random numbers seeded, and runs its first frame.</summary>
    public static void Open(int seed)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Engine.Load(Scene.Build());
        Engine.Frame();
    }

    /// <summary>Carries out one typed line; false after quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "click" when words.Length == 2: Click(words[1]); break;
            case "wait" when words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds): Engine.Run(seconds); break;
            case "yes": Answer(true); break;
            case "no": Answer(false); break;
            case "choose" when words.Length == 3: Choose(words[1], words[2]); break;
            case "look": Console.Write(Look()); break;
            case "quit": Quit(); return false;
            default: Console.WriteLine(Help); break;
        }
        return true;
    }

    /// <summary>The first active object of that name whose collider is enabled gets OnPress(true),
    /// OnPress(false) and OnClick.</summary>
    public static void Click(string name)
    {
        Engine.RunStarts();
        GameObject target = Engine.Objects().FirstOrDefault(go => go.name == name && go.activeInHierarchy && go.GetComponent<BoxCollider>() is BoxCollider c && c.enabled);
        if (target == null)
        {
            Console.WriteLine("There is nothing called " + name + " to click.");
            return;
        }
        target.SendMessage("OnPress", true);
        target.SendMessage("OnPress", false);
        target.SendMessage("OnClick");
        Engine.Flush();
    }

    public static void Answer(bool yes)
    {
        if (!DialogManager.Instance.Answer(yes)) Console.WriteLine("No dialog is open.");
    }

    public static void Choose(string name, string value)
    {
        Engine.RunStarts();
        UIPopupList list = GameObject.Find(name)?.GetComponent<UIPopupList>();
        if (list == null) Console.WriteLine("There is no popup list called " + name + " on screen.");
        else if (!list.items.Contains(value)) Console.WriteLine(name + " has no " + value + "; it has " + string.Join(", ", list.items) + ".");
        else list.value = value;
    }

    /// <summary>Each active object, indented by depth, with what it shows; then the open dialog.</summary>
    public static string Look()
    {
        var screen = new StringBuilder();
        foreach (GameObject go in Engine.Objects().Where(go => go.activeInHierarchy))
        {
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
            screen.Append(new string(' ', depth * 2)).Append(go.name);
            if (go.transform.localScale.x == 0) screen.Append(" (shrunk to nothing)");
            if (go.GetComponent<UILabel>() is UILabel label) screen.Append(" \"").Append(label.text).Append('"');
            if (go.GetComponent<UI2DSprite>() is UI2DSprite sprite)
                screen.Append(" sprite ").Append(sprite.sprite2D ? sprite.sprite2D.name : "none").Append(sprite.width != 100 ? " width " + sprite.width : "");
            if (go.GetComponent<UIButton>() is UIButton button) screen.Append(button.isEnabled ? " [enabled]" : " [disabled]");
            if (go.GetComponent<UIPopupList>() is UIPopupList list) screen.Append(" value ").Append(list.value).Append(" of ").Append(string.Join(", ", list.items));
            if (go.GetComponent<Enemy>() is Enemy enemy) screen.Append(enemy.isSordsman ? " (swordsman)" : " (not a swordsman)");
            screen.AppendLine();
        }
        if (DialogManager.Instance.OpenDialog != null) screen.AppendLine("Dialog: " + DialogManager.Instance.OpenDialog);
        return screen.ToString();
    }

    /// <summary>Sends OnApplicationQuit and saves the prefs.</summary>
    public static void Quit()
    {
        Engine.Quit();
        PlayerPrefs.Save();
        Console.WriteLine("Saved to " + PlayerPrefs.path + ". Bye.");
    }
}
