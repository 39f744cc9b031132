// Stand-in for Unity's player loop and scene loading; the host ticks frames and prints the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine;

public static class Engine {
    internal static readonly List<Transform> roots = new();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> coroutines = new();
    internal static readonly List<(GameObject target, double at)> destroys = new();
    internal static double now;
    internal static string pendingScene;
    public static string sceneName;
    public static readonly Dictionary<string, Action> scenes = new();

    internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(g);

    static void Each(Func<MonoBehaviour, bool> due, string method, params object[] args) {
        foreach (MonoBehaviour b in roots.ToList().SelectMany(r => Tree(r.gameObject)).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) {
            if (b.gameObject.activeInHierarchy && due(b)) b.Call(method, args);
        }
    }

    internal static void Wake() => Each(b => !b.awoken && (b.awoken = true), "Awake");

    public static void Load(string name) {
        roots.Where(r => !r.gameObject.kept).ToList().ForEach(r => r.gameObject.Kill());
        sceneName = name;
        if (scenes.TryGetValue(name, out Action build)) build();
        Wake();
    }

    public static void Tick(float deltaTime) {
        Time.deltaTime = deltaTime;
        now += deltaTime;
        // Scripts created since the last tick get Awake here, a frame late; Unity calls Awake
        // inside AddComponent on an active object.
        Wake();
        Each(b => b.enabled && !b.started && (b.started = true), "Start");
        Each(b => b.enabled, "Update");
        foreach (var c in coroutines.ToList()) {
            bool alive = c.owner != null && c.owner.gameObject.activeInHierarchy;
            if (alive && now < c.at - 1e-6) continue;
            coroutines.Remove(c);
            if (alive) Step(c.owner, c.routine);
        }
        foreach (var d in destroys.Where(d => now >= d.at - 1e-6).ToList()) {
            destroys.Remove(d);
            d.target.Kill();
        }
        Input.down.Clear();
        string next = pendingScene;
        pendingScene = null;
        if (next != null) Load(next);
    }

    internal static void Step(MonoBehaviour owner, IEnumerator routine) {
        // Anything other than WaitForSeconds, a nested IEnumerator included, resumes next tick;
        // Unity runs a yielded IEnumerator as a nested coroutine first.
        if (routine.MoveNext()) coroutines.Add((owner, routine, now + (routine.Current is WaitForSeconds w ? w.seconds : 1e-5)));
    }

    public static void Pause(bool paused) => Each(b => true, "OnApplicationPause", paused);
    public static void PressKey(KeyCode key) => Input.down.Add(key);

    public static string Print() {
        StringBuilder text = new StringBuilder("scene " + sceneName + ", time " + Object.F(Time.time) + "\n");
        roots.ForEach(r => Print(r, "", text));
        return text.ToString();
    }

    static void Print(Transform t, string indent, StringBuilder text) {
        if (!t.gameObject.activeSelf) return;
        text.Append(indent + t.gameObject.name + string.Concat(t.gameObject.components.Select(c => c.Describe())) + "\n");
        t.children.ForEach(child => Print(child, indent + "  ", text));
    }
}
