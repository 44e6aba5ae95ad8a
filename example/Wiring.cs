// Fills a component's serialized references the way a scene file would: a reference the scene
// code left empty gets a child object named after the field holding that component type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Wiring
{
    public static readonly Assembly GameAssembly = typeof(Session).Assembly;
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly HashSet<Component> filled = new HashSet<Component>();
    // Project assets shared by every scene (one mixer, one clip per name, ...).
    static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();
    static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
    {
        { typeof(TMP_Text), typeof(TextMeshProUGUI) }, { typeof(Graphic), typeof(Image) }, { typeof(Renderer), typeof(MeshRenderer) },
    };
    // Fields the code sets while it runs; a scene leaves them empty.
    static readonly HashSet<string> runtime = new HashSet<string>
    {
        "MainMenu.currentScreen", "MainMenu.session", "BaseMenuPanel.selectedRow", "MenuListRow.previous", "MenuListRow.next",
        "Map.mesh", "Map.mainTexture", "CityLogic.mainCamera",
        "ScrollViewAutoSizer.content", "ScrollViewAutoSizer.self", "ColorPickerSVImageControl.rectTransform", "ColorPickerSVImageControl.pickerTransform",
    };
    // Components a type reads from its own object (GetComponent on itself).
    static readonly Dictionary<Type, Type[]> companions = new Dictionary<Type, Type[]>
    {
        { typeof(BackgroundManager), new[] { typeof(Image) } }, { typeof(ImageScalerEditor), new[] { typeof(Image) } },
        { typeof(SpriteSwitcher), new[] { typeof(Image) } }, { typeof(ScrollViewAutoSizer), new[] { typeof(ScrollRect) } },
        { typeof(Map), new[] { typeof(MeshFilter), typeof(MeshRenderer), typeof(RenderAreaLookout) } },
        { typeof(SettingsPanel), new[] { typeof(SettingsMenu) } }, { typeof(GameSounds), new[] { typeof(AudioSource) } }, { typeof(CanvasMatchModeManager), new[] { typeof(CanvasScaler) } },
    };

    /// <summary>Prefabs a scene gives to fields of their type whose name says prefab (the city label).</summary>
    public static readonly Dictionary<Type, Component> Prefabs = new Dictionary<Type, Component>();

    /// <summary>A new object under parent (with a RectTransform of no size when ui) holding the components.</summary>
    public static GameObject Obj(string name, Transform parent, bool ui, params Type[] types)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (ui) ((RectTransform)go.transform).sizeDelta = Vector2.zero;
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in types)
        {
            if (go.GetComponent(t) == null) go.AddComponent(t);
            if (companions.TryGetValue(t, out Type[] more))
                foreach (Type m in more) if (go.GetComponent(m) == null) go.AddComponent(m);
        }
        if (go.GetComponent<Button>() != null) Obj("Text", go.transform, true, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>().text = name;
        return go;
    }

    public static GameObject UI(string name, Transform parent, params Type[] types) => Obj(name, parent, true, types);
    public static Button Button(string name, Transform parent) => UI(name, parent, typeof(Button)).GetComponent<Button>();

    public static bool IsSerialized(FieldInfo f)
        => !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsDefined(typeof(HideInInspector))
           && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

    /// <summary>The serialized fields a game type declares (its own and its game base classes').</summary>
    public static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (Type t = type; t != null && t.Assembly == GameAssembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Declared))
                if (IsSerialized(f)) yield return f;
    }

    /// <summary>Fills every game component of the scene (prefabs included) that was not filled yet.</summary>
    public static void FillScene()
    {
        foreach (GameObject root in EngineHost.RootObjects().ToList())
            foreach (Component c in root.GetComponentsInChildren<Component>(true)) Fill(c);
    }

    public static void Fill(Component c) => Fill(c, 0, null);

    static void Fill(Component c, int depth, Component owner)
    {
        if (c.GetType().Assembly != GameAssembly || !filled.Add(c)) return;
        foreach (FieldInfo f in SerializedFields(c.GetType()))
        {
            object value = f.GetValue(c);
            if ((value is UnityEngine.Object o ? o != null : value != null) || runtime.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
            object made = owner != null && f.FieldType.IsInstanceOfType(owner) ? owner
                : typeof(Component).IsAssignableFrom(f.FieldType) && !typeof(Transform).IsAssignableFrom(f.FieldType) && c.GetComponent(f.FieldType) is Component own ? own
                : Make(f.FieldType, f.Name, c, depth);
            if (made != null) f.SetValue(c, made);
        }
    }

    /// <summary>What a scene gives a serialized field that nothing set: a child named after the field, a shared
    /// asset, an empty list or text; singletons and the camera are found, not made.</summary>
    static object Make(Type type, string name, Component owner, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) return null;
        if (type == typeof(AudioMixer)) return Asset("mixer", () => new AudioMixer { name = "MainMixer" });
        if (type == typeof(AudioClip)) return Asset("clip " + name, () => AudioClip.Create(name, 22050, 1, 44100, false));
        if (type == typeof(Texture2D) || type == typeof(Texture)) return Asset("texture " + name, () => new Texture2D(4, 4) { name = name });
        if (type == typeof(Sprite))
            return Asset("sprite " + name, () => Sprite.Create((Texture2D)Make(typeof(Texture2D), name, owner, depth), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)));
        if (type == typeof(Material)) return NewMaterial(name);
        if (type == typeof(Camera)) return Camera.main;
        if (type == typeof(EventSystem) || IsSingleton(type)) return Find(type);
        if (depth > 3 || !(typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))) return null;
        if (concrete.TryGetValue(type, out Type real)) type = real;
        if (type.IsAbstract) return null;
        bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
        if (prefab && Prefabs.TryGetValue(type, out Component known) && known != null) return known;
        Func<object> build = () =>
        {
            bool plain = type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform);
            GameObject g = Obj(name, prefab ? null : owner.transform, owner.transform is RectTransform || type == typeof(RectTransform), plain ? new Type[0] : new[] { type });
            if (type == typeof(GameObject)) return g;
            Component c = g.GetComponent(type);
            Fill(c, depth + 1, owner);
            return c;
        };
        return prefab ? EngineHost.BuildPrefab(build) : build();
    }

    static UnityEngine.Object Asset(string key, Func<UnityEngine.Object> make)
    {
        if (!assets.TryGetValue(key, out UnityEngine.Object a) || a == null) assets[key] = a = make();
        return a;
    }

    public static Material NewMaterial(string name)
    {
        var m = (Material)Activator.CreateInstance(typeof(Material), true);
        m.name = name;
        return m;
    }

    /// <summary>The first component of the type in the loaded scenes, inactive ones included.</summary>
    public static Component Find(Type type)
        => EngineHost.RootObjects().SelectMany(r => r.GetComponentsInChildren<Component>(true)).FirstOrDefault(type.IsInstanceOfType);

    /// <summary>A game type the code reaches through a static Instance: found in the scene, never made by wiring.</summary>
    public static bool IsSingleton(Type type)
    {
        if (type.Assembly != GameAssembly) return false;
        for (Type t = type; t != null; t = t.BaseType)
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(MySingleton<>) || t.GetGenericTypeDefinition() == typeof(MySingletonPersistent<>)))
                return true;
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public;
        return type.GetMember("Instance", statics).Length + type.GetMember("instance", statics).Length > 0;
    }
}
