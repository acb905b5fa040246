using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests: a fresh stand-in world, and a short way to build a scene in code.</summary>
public abstract class SceneTest
{
    protected SceneTest() { World.Reset(); PlayerPrefs.DeleteAll(); }

    protected static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>The player as a scene holds it: tagged "Player" on its layer, with its box, a kinematic body, its mover and MainCharacter.</summary>
    protected static MainCharacter PlayerAt(float x, float y, float width = 1)
    {
        var p = Obj("player", x, y, "Player");
        p.layer = 9;
        Box(p, width, 1);
        Add<Rigidbody2D>(p, r => r.isKinematic = true);
        Add<Controller>(p);
        return Add<MainCharacter>(p);
    }

    protected static BoxCollider2D Box(GameObject go, float w = 1, float h = 1, bool trigger = false)
        => Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.isTrigger = trigger; });
}
