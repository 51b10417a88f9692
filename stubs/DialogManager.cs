// Stand-in for the native dialog plug-in: it prints the dialog the device would show, with the button
// labels set by SetLabel, and keeps it open until the start program's yes or no answers it.
using System;

public class DialogManager
{
    public static DialogManager Instance { get; } = new DialogManager();

    string yes = "Yes", no = "No", close = "Close";
    Action<bool> answer;

    /// <summary>What the open dialog shows, or null when none is open.</summary>
    public string OpenDialog { get; private set; }

    public void SetLabel(string yes, string no, string close)
    {
        this.yes = yes;
        this.no = no;
        this.close = close;
    }

    public void ShowSelectDialog(string message, Action<bool> callback) => Show(message + " [" + yes + " / " + no + "]", callback);

    public void ShowSubmitDialog(string message, Action<bool> callback) => Show(message + " [" + close + "]", callback);

    void Show(string text, Action<bool> callback)
    {
        OpenDialog = text;
        answer = callback;
        Console.WriteLine("[dialog] " + text);
    }

    /// <summary>Closes the open dialog with that answer; false when none is open.</summary>
    public bool Answer(bool result)
    {
        if (OpenDialog == null) return false;
        Action<bool> callback = answer;
        OpenDialog = null;
        answer = null;
        callback(result);
        return true;
    }
}
