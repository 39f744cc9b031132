// Stand-in for Unity's object model: objects (a destroyed one equals null), components, transforms.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public string name;
    internal bool destroyed;

    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static GameObject Instantiate(GameObject original, Transform parent = null) {
        GameObject copy = Clone(original, parent);
        Engine.Wake();
        return copy;
    }

    static GameObject Clone(GameObject original, Transform parent) {
        GameObject copy = new GameObject(original.name + "(Clone)");
        copy.SetActive(original.activeSelf);
        Transform from = original.transform, to = copy.transform;
        to.SetParent(parent, false);
        (to.localPosition, to.localScale, to.localRotation) = (from.localPosition, from.localScale, from.localRotation);
        // Fields are copied as they are, so a reference into the original's hierarchy still points
        // there; Unity's Instantiate redirects such a reference to the copy.
        foreach (Component c in original.components.Skip(1)) copy.components.Add(c.Copy(copy));
        foreach (Transform child in from.children) Clone(child.gameObject, to);
        return copy;
    }

    /// <summary>
    /// With no delay the object dies at once, while Unity destroys it at the end of the frame.
    /// </summary>
    public static void Destroy(GameObject o, float delay = 0f) {
        if (delay > 0f) Engine.destroys.Add((o, Engine.now + delay));
        else o.Kill();
    }

    public static void DontDestroyOnLoad(GameObject o) => o.kept = true;

    internal static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
}

public class GameObject : Object {
    internal readonly List<Component> components = new();
    internal bool kept;
    public Transform transform;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name) {
        this.name = name;
        // Every object gets a RectTransform, while Unity gives a plain Transform to objects made
        // with new GameObject.
        transform = AddComponent<RectTransform>();
        Engine.roots.Add(transform);
    }

    public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// Only sets the flag; Unity also runs Awake and OnEnable at once.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public Component GetComponent(System.Type type) => components.Find(type.IsInstanceOfType);
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(System.Type type) {
        Component component = (Component)System.Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public void SendMessage(string method) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(method));

    /// <summary>
    /// The first name is matched only among root objects; Unity's Find also finds a plain name at
    /// any depth.
    /// </summary>
    public static GameObject Find(string path) {
        string[] names = path.Split('/');
        Transform t = Engine.roots.Find(r => r.gameObject.name == names[0]);
        foreach (string n in names.Skip(1)) t = t?.Find(n);
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    internal void Kill() {
        transform.Siblings.Remove(transform);
        foreach (GameObject g in Engine.Tree(this)) {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Copy(GameObject owner) {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }

    internal virtual string Describe() => "";
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

    internal void Call(string method, params object[] args) {
        MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
    }
}

// Rotation and scale stay local: world positions add up the local positions.
public class Transform : Component, IEnumerable {
    public Vector3 localPosition = Vector3.zero, localScale = Vector3.one;
    public Quaternion localRotation = Quaternion.identity;
    public Transform parent { get; private set; }
    internal readonly List<Transform> children = new();
    internal List<Transform> Siblings => parent == null ? Engine.roots : parent.children;
    public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

    public void SetParent(Transform p, bool worldPositionStays = true) {
        Vector3 world = position;
        Siblings.Remove(this);
        parent = p;
        Siblings.Add(this);
        if (worldPositionStays) localPosition = p == null ? world : world - p.position;
    }

    public Transform Find(string childName) => children.Find(c => c.gameObject.name == childName);
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

    internal override string Describe() =>
        (localPosition.Equals(Vector3.zero) ? "" : " pos " + localPosition)
        + (localScale.Equals(Vector3.one) ? "" : " scale " + F(localScale.x))
        + (localRotation.eulerAngles.z == 0f ? "" : " rot " + F(localRotation.eulerAngles.z));
}

public class RectTransform : Transform { public Vector2 sizeDelta; }
