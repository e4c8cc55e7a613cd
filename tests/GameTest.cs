using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and no saved state, and leaves no objects behind.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.UnloadAll();
        PlayerPrefs.DeleteAll();
        ItemCache.Clear();
        DeviceTypeConfig.ScreenSize = DeviceTypeConfig.ScreenSizeEnum.Small;
    }

    public void Dispose()
    {
        Engine.UnloadAll();
        Assert.Equal(0, Engine.ObjectCount);
    }

    /// <summary>An active object with one component, set up before it wakes.</summary>
    protected static T Make<T>(string name = "Object", Action<T> setup = null) where T : Component
    {
        GameObject go = Level.Obj(name);
        T component = Level.Add(go, setup);
        go.SetActive(true);
        return component;
    }

    protected static T Private<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new ArgumentException(field);
    }
}
