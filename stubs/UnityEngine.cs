// Stand-in for the Unity engine: only the members that the scripts, the example and the tests call.
// Nothing is drawn, heard or simulated; Frame.Run is the engine's frame for the objects built in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // The engine's existence test, as in if (effectToStart).
    public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
}

public class GameObject : Object
{
    private readonly List<Component> components = new List<Component>();
    public readonly Transform transform;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        if (component is MonoBehaviour script)
        {
            Frame.scripts.Add(script);
        }
        return component;
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    // Calls the method on each component that has it. As in the engine, an inactive object gets no messages.
    public void SendMessage(string methodName, object value = null)
    {
        if (activeSelf)
        {
            foreach (Component component in components.ToArray())
            {
                component.Call(methodName, value);
            }
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public bool CompareTag(string tag) => gameObject.tag == tag;

    internal void Call(string methodName, object value)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class Transform : Component
{
    private readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform parent)
    {
        parent.children.Add(this);
    }
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    // Runs the routine to its first yield; it goes on at the end of each frame until it ends.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Frame.endOfFrame.Add(routine);
        }
    }
}

public class Collider : Component { }

// There is no audio device here: nothing is heard.
public class AudioSource : Behaviour
{
    public void Play() { }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public class WaitForEndOfFrame { }

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
}

// Kept in memory for the run.
public static class PlayerPrefs
{
    private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

    public static void SetInt(string key, int value)
    {
        ints[key] = value;
    }

    public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

    public static void Save() { }
}

// The engine's frame: Awake and Start once for each script on an active object, then Update,
// then the coroutines that wait for the end of the frame.
public static class Frame
{
    internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    internal static readonly List<IEnumerator> endOfFrame = new List<IEnumerator>();

    // Leaves the scripts and coroutines of the last scene behind.
    public static void NewScene()
    {
        scripts.Clear();
        endOfFrame.Clear();
    }

    public static void Run()
    {
        List<MonoBehaviour> active = scripts.FindAll(s => s.gameObject.activeSelf);
        foreach (MonoBehaviour script in active)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                script.Call("Awake", null);
            }
        }
        foreach (MonoBehaviour script in active)
        {
            if (!script.started)
            {
                script.started = true;
                script.Call("Start", null);
            }
        }
        foreach (MonoBehaviour script in active)
        {
            script.Call("Update", null);
        }
        IEnumerator[] waiting = endOfFrame.ToArray();
        endOfFrame.Clear();
        foreach (IEnumerator routine in waiting)
        {
            if (routine.MoveNext())
            {
                endOfFrame.Add(routine);
            }
        }
    }
}
