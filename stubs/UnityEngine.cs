// A plain stand-in for the Unity engine, with only the members that the project calls. It renders
// nothing and simulates no physics: bodies keep the velocity they are given and nothing moves them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 down => new Vector2(0f, -1f);
    public static Vector2 right => new Vector2(1f, 0f);
    public static Vector2 zero => new Vector2(0f, 0f);

    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 forward => new Vector3(0f, 0f, 1f);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

// Nothing is drawn, so a colour carries no value.
public struct Color
{
    public static Color green => new Color();
    public static Color red => new Color();
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

public enum KeyCode { Space, C, X }

public enum ForceMode2D { Impulse }

public struct LayerMask
{
    // The layer names of the project's settings; the index is the layer.
    public static List<string> layers = new List<string> { "Default" };

    public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = new GameObject(original.name + "(Clone)");
        copy.tag = original.tag;
        copy.layer = original.layer;
        copy.SetActive(original.activeSelf);
        copy.components.Clear();
        foreach (Component component in original.components)
        {
            copy.components.Add(component.CopyTo(copy));
        }
        copy.transform.parent = null;
        copy.transform.position = position;
        return copy;
    }
}

public class GameObject : Object
{
    // Every GameObject made joins the scene; the program that loads a scene clears it first.
    public static List<GameObject> scene = new List<GameObject>();

    public string tag = "Untagged";
    public int layer;
    internal List<Component> components = new List<Component>();
    private bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        scene.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf => active;

    public void SetActive(bool value)
    {
        active = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component
    {
        return (T)components.Find(component => component is T);
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
        return scene.Find(gameObject => gameObject.active && gameObject.tag == tag);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    // Calls the method of that name, public or not, on each MonoBehaviour of the object.
    public void SendMessage(string methodName)
    {
        foreach (Component component in gameObject.components)
        {
            MethodInfo method = component.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (component is MonoBehaviour && method != null)
            {
                method.Invoke(component, null);
            }
        }
    }

    internal Component CopyTo(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class MonoBehaviour : Component
{
}

// No rotation: position is the parent's position plus localPosition.
public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Vector3 eulerAngles;
    public Vector3 localScale = new Vector3(1f, 1f, 1f);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void Translate(Vector3 translation)
    {
        position = position + translation;
    }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;

    // With a mass of 1, an impulse adds itself to the velocity.
    public void AddForce(Vector2 force, ForceMode2D mode)
    {
        velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
    }
}

// A box of size centred on its object's position.
public class Collider2D : Component
{
    public Vector2 size;
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    // The nearest collider of an active object on a layer in layerMask that the segment from
    // origin, distance long along direction, crosses.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        RaycastHit2D hit = new RaycastHit2D();
        float nearest = float.MaxValue;
        float length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
        foreach (GameObject gameObject in GameObject.scene)
        {
            Collider2D box = gameObject.GetComponent<Collider2D>();
            if (box == null || !gameObject.activeSelf || (layerMask & (1 << gameObject.layer)) == 0)
            {
                continue;
            }
            Vector2 centre = gameObject.transform.position;
            float enter = 0f;
            float exit = distance;
            if (Slab(origin.x, direction.x / length, centre.x, box.size.x / 2, ref enter, ref exit)
                && Slab(origin.y, direction.y / length, centre.y, box.size.y / 2, ref enter, ref exit)
                && enter < nearest)
            {
                nearest = enter;
                hit.collider = box;
            }
        }
        return hit;
    }

    // Narrows enter..exit to the stretch of the ray that lies between the box's two sides on one axis.
    private static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float exit)
    {
        if (direction == 0f)
        {
            return Math.Abs(origin - centre) <= half;
        }
        float first = (centre - half - origin) / direction;
        float second = (centre + half - origin) / direction;
        enter = Math.Max(enter, Math.Min(first, second));
        exit = Math.Min(exit, Math.Max(first, second));
        return enter <= exit;
    }
}

// Keeps the bools it is given and the triggers fired since the program last cleared them.
public class Animator : Component
{
    public Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public List<string> triggers = new List<string>();

    public void SetBool(string name, bool value)
    {
        bools[name] = value;
    }

    public void SetTrigger(string name)
    {
        triggers.Add(name);
    }
}

// The program that runs the frames sets these in place of the keyboard.
public static class Input
{
    public static float horizontal;
    public static List<KeyCode> keys = new List<KeyCode>();
    public static List<KeyCode> keysLastFrame = new List<KeyCode>();

    public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0f;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysLastFrame.Contains(key);
}

public static class Time
{
    public static float deltaTime;
    public static float time;
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }

    public static void DrawRay(Vector3 start, Vector3 direction, Color color)
    {
    }
}
