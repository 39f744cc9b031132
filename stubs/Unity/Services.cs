// Stand-in for Unity's services; PlayerPrefs live in a file, Resources are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class Time {
    public static float deltaTime;
    public static float time => (float)Engine.now;
}

public class WaitForSeconds(float seconds) { internal readonly float seconds = seconds; }
public class AsyncOperation { }
public class Logger { public bool logEnabled = true; }

public static class Debug {
    public static readonly Logger unityLogger = new();
    public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
}

public enum KeyCode { X }
public static class Input {
    public static bool multiTouchEnabled = true;
    internal static readonly HashSet<KeyCode> down = new();
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

public static class SleepTimeout { public const int NeverSleep = -1; }
public static class Screen { public static int sleepTimeout, width = 1080, height = 1920; }
public static class Application { public static string persistentDataPath = "."; }

public static class PlayerPrefs {
    static string loadedFrom;
    static Dictionary<string, string> values;
    static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

    static Dictionary<string, string> Values() {
        if (loadedFrom != FilePath) {
            loadedFrom = FilePath;
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new();
        }
        return values;
    }

    static string Get(string key, string none) => Values().GetValueOrDefault(key, none);

    static void Set(string key, object value) {
        Values()[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        // Each set writes the whole file at once, while Unity keeps changes in memory until
        // PlayerPrefs.Save or quit.
        File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
    }

    public static string GetString(string key) => Get(key, "");
    public static int GetInt(string key) => int.Parse(Get(key, "0"));
    public static float GetFloat(string key) => float.Parse(Get(key, "0"), CultureInfo.InvariantCulture);
    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value);
}

/// <summary>
/// This stub always returns a new blank object named after the path, unlike Unity, which returns
/// null when no asset is there.
/// </summary>
public static class Resources { public static T Load<T>(string path) where T : Object, new() => new T { name = path }; }
