// Test helper: runs the game as the host does (its scene set-ups, 60 frames a second) and records
// the scenes and sounds.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly List<string> Sounds = new List<string>();
    public readonly List<string> Scenes = new List<string>();

    /// <summary>A fresh process: no objects, the host's scenes and prefabs, and the given scene loaded.</summary>
    public Play(string scene = null)
    {
        Engine.Reset();
        // CPadManeger builds its button table once per process.
        typeof(CPadManeger).GetField("isCreate", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        global::Scenes.Register();
        Engine.SoundPlayed += Sounds.Add;
        Engine.SceneLoaded += Scenes.Add;
        if (scene != null) Engine.LoadScene(scene);
    }

    public void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(1f / 60f); }
    public void Seconds(float s) { Frames((int)(s * 60)); }

    /// <summary>Steps until the condition holds; fails after the given seconds.</summary>
    public void Until(Func<bool> done, float seconds = 10f)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (done()) return;
            Engine.Step(1f / 60f);
        }
        Assert.True(done(), "timed out");
    }

    /// <summary>One key press as the host makes it: held six frames, then released six.</summary>
    public void Press(char key)
    {
        var info = new ConsoleKeyInfo(key, Keys.FromChar(key), false, false, false);
        Keys.Apply(info, true);
        Frames(6);
        Keys.Apply(info, false);
        Frames(6);
    }
    public void Press(string keys) { foreach (char c in keys) Press(c); }

    /// <summary>Steps until the scene has loaded and its fade-in is over.</summary>
    public void WaitScene(string name)
    {
        Until(() => Application.loadedLevelName == name && !CSceneChange.Instance.isFadeFlag);
    }

    public static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(name);
    }
}
