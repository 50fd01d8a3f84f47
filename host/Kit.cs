// The host's shorthand for building scene objects the way a Unity scene file holds them.
using UnityEngine;

public static class Kit
{
    /// <summary>A new object, under parent if given, at a local position.</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields from name/value pairs.</summary>
    public static T Add<T>(this GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }
}
