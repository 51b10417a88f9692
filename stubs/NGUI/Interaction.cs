// Replacement for NGUI's event delegates, buttons, popup list, sound on click, NGUITools and
// Localization, written from the game's calls. Clicks arrive as the OnPress and OnClick messages that
// the start program sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>A method to call later: a callback, or a script's method by name with its parameters.</summary>
public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public object obj;
    }

    public Parameter[] parameters = new Parameter[0];
    MonoBehaviour target;
    string methodName;
    Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = method.GetParameters().Select(p => new Parameter()).ToArray();
    }

    public void Execute()
    {
        if (callback != null) callback();
        else if (target) Engine.Call(target, methodName, parameters.Select(p => p.obj).ToArray());
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list != null) foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    public static void Add(List<EventDelegate> list, Callback callback) => list.Add(new EventDelegate(callback));
}

/// <summary>Runs its onClick list on a click while it and its collider are enabled.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get => enabled && GetComponent<BoxCollider>() is BoxCollider c && c.enabled;
        set { if (GetComponent<BoxCollider>() is BoxCollider c) c.enabled = value; }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;

    void OnClick()
    {
        if (enabled) Console.WriteLine("[sound] " + (audioClip ? audioClip.name : "(no clip)"));
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string selected;

    /// <summary>Setting the value runs onChange with current set to this list.</summary>
    public string value
    {
        get => selected;
        set
        {
            selected = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab under parent, at local zero, awake if the parent is active in the scene.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        Engine.Awaken(go);
        return go;
    }

    public static void SetActive(GameObject go, bool state) => go.SetActive(state);
}

/// <summary>The languages named in the header line of Resources/Localization.csv ("KEY,lang,lang").</summary>
public static class Localization
{
    static string[] languages;
    static string chosen;

    public static string[] knownLanguages => languages ??=
        File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv")).First().Split(',').Skip(1).ToArray();

    public static string language
    {
        get => chosen ?? knownLanguages.FirstOrDefault();
        set { chosen = value; Console.WriteLine("[language] " + value); }
    }
}
