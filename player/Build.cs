// Helpers for the scene builders: objects by name under a parent, components with their fields, and the
// placeholder objects Unity would hold in reference fields a builder leaves empty.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Build
{
    /// <summary>An object named name under parent at a local position.</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) g.tag = tag;
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>An object with a component of type T.</summary>
    public static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = null) where T : Component
    {
        return Obj(name, parent, x, y, active, tag).AddComponent<T>();
    }

    /// <summary>
    /// The asset packs as the menu leaves them for a shop scene started directly: the AssetBundleManager kept
    /// across scenes (its Awake loads the vegetable pack) and shop pack `pack` (1 flower, 2 grain, 3 fruit),
    /// from its downloaded file or, when it was never downloaded, from the web stand-in's copy.
    /// </summary>
    public static void Bundles(int pack)
    {
        AssetBundleManager manager = AssetBundleManager.bundleManagerInstance;
        if (manager == null)
        {
            manager = Add<AssetBundleManager>("AssetBundleManager");
            manager.bundle = new AssetBundle[4];
        }
        if (pack == 0 || manager.bundle[pack] != null) return;
        string name = new[] { "", "FlowerShop", "GrainShop", "FruitShop" }[pack];
        string downloaded = Path.Combine(Engine.PersistentDataPath, "Resources", "_" + name + ".unity3d");
        manager.bundle[pack] = AssetBundle.LoadFromFile(File.Exists(downloaded) ? downloaded
            : Path.Combine(Engine.WebRoot, "assets.farmgame.example/media/mobile-apps/farmfest/assetbundles/v1.3", name.ToLower() + ".unity3d"));
    }

    /// <summary>
    /// What Unity's serialization gives fields a scene leaves empty: "" for strings, empty arrays and lists,
    /// and a placeholder object of the engine type for references (a game script's field of another game
    /// script stays empty).
    /// </summary>
    public static void Fill()
    {
        var holder = Engine.Find("Placeholders") ?? Obj("Placeholders", null, -10000, -10000);
        foreach (MonoBehaviour mb in Engine.Roots().SelectMany(r => r.GetComponentsInChildrenAll()).ToList())
        {
            if (mb.GetType().Assembly == typeof(Engine).Assembly) continue;
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(mb) is object existing && !(existing is UnityEngine.Object o && o == null)) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(mb, "");
                else if (t.IsArray) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType) f.SetValue(mb, Activator.CreateInstance(t));
                else if (t == typeof(GameObject)) f.SetValue(mb, Obj(f.Name, holder));
                else if (t == typeof(Transform)) f.SetValue(mb, Obj(f.Name, holder).transform);
                else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Engine).Assembly && !t.IsAbstract)
                    f.SetValue(mb, Obj(f.Name, holder).AddComponent(t));
                else if (typeof(UnityEngine.Object).IsAssignableFrom(t) && t.Assembly == typeof(Engine).Assembly && !typeof(Component).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(mb, Activator.CreateInstance(t));
            }
        }
    }

    static MonoBehaviour[] GetComponentsInChildrenAll(this GameObject g)
    {
        return g.GetComponents<MonoBehaviour>().Concat(g.transform.Cast<Transform>().SelectMany(c => c.gameObject.GetComponentsInChildrenAll())).ToArray();
    }
}
