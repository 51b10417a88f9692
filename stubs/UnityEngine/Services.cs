// Stand-in for the game engine's services: Debug and Application print to the console (there is no
// browser or mailer here, so OpenURL prints the address), PlayerPrefs keeps its numbers in a file,
// and Resources.Load finds the placeholder files in Resources/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    public static class Application
    {
        /// <summary>The frame rate the game asks for; Engine makes it the length of a frame.</summary>
        public static int targetFrameRate = -1;

        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
    }

    /// <summary>Whole numbers by key, read from the file at path on first use and written back by Save.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(path, Values.Select(kv => kv.Key + "=" + kv.Value));
    }

    public static class Resources
    {
        /// <summary>An asset named after the file Resources/path.* beside the program, or null when there is none.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            bool found = Directory.Exists(folder) && Directory.EnumerateFiles(folder, name + ".*").Any();
            return found ? new T { name = name } : null;
        }
    }
}
