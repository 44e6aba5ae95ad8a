// The user's actions, one a line, acted out on the running scene; Run returns what was printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Every command runs inside one Run call, which points Console.Out at a fresh StringWriter, so
/// each Console.WriteLine made while a command runs, by this class or by game code, ends up in the
/// returned string.
/// </summary>
public static class Shell
{
    /// <summary>
    /// The help command prints this text unchanged. Each command listed here has a case of the same
    /// name in Execute.
    /// </summary>
    public const string Help = @"Commands (objects by path /Canvas/MainMenu/newGameTgl, or by a unique name or path end):
  scene NAME                      load a scene (Menu, MapEditor, Game) and run one frame
  frames [N] [SECONDS]            run N frames (1) of SECONDS each (1/60)
  click OBJ                       click a button, toggle or anything clickable
  toggle OBJ on|off               set a toggle
  slider OBJ VALUE                drag a slider to VALUE
  type OBJ TEXT                   type TEXT into an input field (replacing its text)
  choose OBJ INDEX                pick a dropdown option
  key KEY [FRAMES]                press a key (Space, Escape, Keypad1, A, ...) for FRAMES frames (1)
  mouse X Y                       move the mouse to world coordinates X Y
  press [BUTTON] [FRAMES]         press mouse button 0/1/2 (0) for FRAMES frames (1), then release
  drag X Y [BUTTON]               press at the mouse, move it to world X Y over 5 frames, release
  call OBJ|TYPE METHOD [ARGS...]  call a public method of a component of OBJ, or a static one of a game type
                                  (out values and arrays printed after; arrays as a;b;c, tiles as x,y)
  spawn OBJ FIELD                 instantiate the prefab held in a field, as the game's spawners do
  set OBJ FIELD VALUE             set a component's field or property (objects by path, null, x,y[,z])
  texture OBJ FIELD FILE.png      load a PNG into a texture or sprite field
  get OBJ FIELD                   print a field or property
  show OBJ                        print the object's state and its children's
  tree [OBJ] [DEPTH]              print the hierarchy with components
  png OBJ FIELD FILE.png          write a texture field (or a renderer's _DataTex-style material texture) as PNG
  help | quit";

    /// <summary>Runs one command line and returns what was printed. The first call starts the player,
    /// which loads the first scene ("Menu") as a built game does.</summary>
    public static string Run(string line)
    {
        // The real writer is kept so that finally can restore it. This happens even when the
        // command throws, so Program's own writes still reach the terminal.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // A null SceneBuilder is how the first call is recognised. The builder is set before
            // the first LoadScene, so it is already in place when "Menu" loads, and later calls
            // skip this block.
            if (EngineHost.SceneBuilder == null)
            {
                EngineHost.SceneBuilder = Scenes.Build;
                UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
                // One frame runs after the load, as the scene command does, before the first
                // command line is executed.
                Frames(1);
            }
            Execute(Split(line));
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Failures become an output line instead of escaping, so Program's read loop carries
            // on. Reflection wrappers are peeled off first so that the name and message are those
            // of the exception actually thrown.
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message + Where(e));
        }
        finally { Console.SetOut(console); }
        // The result holds both what the command printed and any error line.
        return output.ToString();
    }

    // The game's frame that threw, so a failure names its place.
    static string Where(Exception e)
    {
        // This takes the first stack frame whose method is declared in the game's assembly,
        // passing over the shell's and the engine's frames. The file and line are added only when
        // the frame has a file name, giving for example " (at Map.Load, Map.cs:42)".
        var frame = new System.Diagnostics.StackTrace(e, true).GetFrames().FirstOrDefault(f => f.GetMethod()?.DeclaringType?.Assembly == Wiring.GameAssembly);
        return frame == null ? "" : " (at " + frame.GetMethod().DeclaringType.Name + "." + frame.GetMethod().Name
            + (frame.GetFileName() != null ? ", " + Path.GetFileName(frame.GetFileName()) + ":" + frame.GetFileLineNumber() : "") + ")";
    }

    /// <summary>
    /// Whitespace separates words except inside double quotes, and the quote characters themselves
    /// are dropped. For example, type /Canvas/name "New Map" splits into type, /Canvas/name and New
    /// Map.
    /// </summary>
    static List<string> Split(string line)
    {
        var parts = new List<string>();
        var current = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char ch in line.Trim())
        {
            // A quote also sets any, so "" on its own yields an empty word rather than nothing.
            if (ch == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(ch) && !quoted) { if (any) parts.Add(current.ToString()); current.Clear(); any = false; }
            else { current.Append(ch); any = true; }
        }
        // The last word has no whitespace after it to flush it, so it is added here.
        if (any) parts.Add(current.ToString());
        return parts;
    }

    /// <summary>
    /// The first word is matched without regard to case. Empty lines and lines starting with # do
    /// nothing.
    /// </summary>
    static void Execute(List<string> a)
    {
        if (a.Count == 0 || a[0].StartsWith("#")) return;
        // Arg throws with the missing index and the command name instead of letting an
        // out-of-range error escape.
        string Arg(int i) => i < a.Count ? a[i] : throw new ArgumentException("missing argument " + i + " of " + a[0] + " (see help)");
        // rest joins the remaining words with single spaces, so runs of spaces in unquoted text
        // shrink to one; quoting keeps them.
        string rest(int i) => string.Join(" ", a.Skip(i));
        switch (a[0].ToLowerInvariant())
        {
            case "help": Console.WriteLine(Help); break;
            case "quit": case "exit": Application.Quit(); break;
            case "scene":
                UnityEngine.SceneManagement.SceneManager.LoadScene(Arg(1));
                Frames(1);
                Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                break;
            // The frame count and frame length are optional. SECONDS is parsed in the invariant
            // culture, so 0.5 means half a second on every system.
            case "frames": Frames(a.Count > 1 ? int.Parse(a[1]) : 1, a.Count > 2 ? Float(a[2]) : 1f / 60f); break;
            // Each UI action goes through EngineHost.Act and is followed by exactly one frame.
            case "click": EngineHost.Act(() => Click(Obj(Arg(1)))); Frames(1); break;
            // Only "on" or "true" turn the toggle on; "off", "false" or any other word turns it
            // off.
            case "toggle": EngineHost.Act(() => Get<Toggle>(Arg(1)).isOn = Arg(2) == "on" || Arg(2) == "true"); Frames(1); break;
            case "slider": EngineHost.Act(() => Get<Slider>(Arg(1)).Drag(Float(Arg(2)))); Frames(1); break;
            case "type": EngineHost.Act(() => Get<TMP_InputField>(Arg(1)).Type(rest(2))); Frames(1); break;
            case "choose": EngineHost.Act(() => Get<TMP_Dropdown>(Arg(1)).Choose(int.Parse(Arg(2)))); Frames(1); break;
            // Key names are parsed without regard to case, so space and Space both name
            // KeyCode.Space.
            case "key": Hold((KeyCode)Enum.Parse(typeof(KeyCode), Arg(1), true), a.Count > 2 ? int.Parse(a[2]) : 1); break;
            case "mouse":
                // The arguments are world coordinates; ScreenAt turns them into the screen point
                // that the mouse position holds.
                Input.mousePosition = ScreenAt(Arg(1), Arg(2));
                Frames(1);
                Console.WriteLine("mouse at screen " + Input.mousePosition.x.ToString("0.#") + ", " + Input.mousePosition.y.ToString("0.#"));
                break;
            // The button number is added to Mouse0, so press 1 holds Mouse1 and press 2 holds
            // Mouse2.
            case "press": Hold(KeyCode.Mouse0 + (a.Count > 1 ? int.Parse(a[1]) : 0), a.Count > 2 ? int.Parse(a[2]) : 1); break;
            case "drag":
                KeyCode held = KeyCode.Mouse0 + (a.Count > 3 ? int.Parse(a[3]) : 0);
                // The drag starts wherever the mouse already is, so it is usually preceded by a
                // mouse command.
                Vector3 from = Input.mousePosition, to = ScreenAt(Arg(1), Arg(2));
                Input.SetKey(held, true);
                // The loop runs six frames with i from 0 to 5, putting the pointer 0, 0.2, ... 1.0
                // of the way along while the button stays held. Releasing it then takes one more
                // frame.
                for (int i = 0; i <= 5; i++) { Input.mousePosition = Vector3.Lerp(from, to, i / 5f); Frames(1); }
                Input.SetKey(held, false);
                Frames(1);
                break;
            case "spawn":
                // The field must hold a UnityEngine.Object, because the cast fails otherwise.
                // Instantiate makes a new object and leaves the prefab in the field as it was.
                var (owner, prefab) = Member(Arg(1), Arg(2));
                Console.WriteLine("spawned " + Show(UnityEngine.Object.Instantiate((UnityEngine.Object)prefab.Get(owner))));
                Frames(1);
                break;
            case "call": EngineHost.Act(() => Call(Arg(1), Arg(2), a.Skip(3).ToList())); Frames(1); break;
            case "set": Set(Arg(1), Arg(2), rest(3)); Frames(1); break;
            case "texture":
                // The 2x2 size is only a start, because LoadImage resizes the texture to the
                // image's own size. The texture's name comes from the file name without its
                // extension.
                var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(Arg(3)) };
                // LoadImage returns false when the bytes are not an image it can decode, and this
                // is reported as an error.
                if (!tex.LoadImage(File.ReadAllBytes(Arg(3)))) throw new ArgumentException(Arg(3) + " is no PNG");
                var (target, member) = Member(Arg(1), Arg(2));
                // A Sprite field gets a sprite that covers the whole texture with its pivot at the
                // centre; any other field gets the Texture2D itself.
                member.Set(target, member.Type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex);
                Console.WriteLine(Arg(2) + " = " + tex.width + "x" + tex.height + " from " + Arg(3));
                break;
            case "get": var (t, m) = Member(Arg(1), Arg(2)); Console.WriteLine(Arg(2) + " = " + Show(m.Get(t))); break;
            // show prints in state mode and to full depth, which differs from tree.
            case "show": Print(Obj(Arg(1)), 0, int.MaxValue, true); break;
            case "tree":
                // With no OBJ, or with "/", every root object is printed. The optional depth is
                // read from the third word in both cases.
                if (a.Count > 1 && a[1] != "/") Print(Obj(a[1]), 0, a.Count > 2 ? int.Parse(a[2]) : int.MaxValue, false);
                else foreach (GameObject root in EngineHost.RootObjects()) Print(root, 0, a.Count > 2 ? int.Parse(a[2]) : int.MaxValue, false);
                break;
            case "png":
                // TextureOf decides whether the name refers to a material texture or a component
                // member.
                Texture2D png = TextureOf(Arg(1), Arg(2));
                File.WriteAllBytes(Arg(3), png.EncodeToPNG());
                Console.WriteLine("wrote " + Arg(3) + " (" + png.width + "x" + png.height + ")");
                break;
            default: throw new ArgumentException("unknown command " + a[0] + " (see help)");
        }
    }

    /// <summary>
    /// The invariant culture makes the decimal point a dot whatever the system's locale.
    /// </summary>
    static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The screen point of world x, y; the mouse position has no depth (z 0), as Unity's.
    static Vector3 ScreenAt(string x, string y)
    {
        // World points on the plane z = 0 are projected through the camera tagged MainCamera. The
        // depth the projection returns is dropped.
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(Float(x), Float(y), 0));
        return new Vector3(p.x, p.y, 0);
    }

    static void Frames(int n, float dt = 1f / 60f)
    {
        // The loop stops early once a quit has been requested, so no frames run after quit.
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Frame(dt);
    }

    static void Hold(KeyCode key, int frames)
    {
        Input.SetKey(key, true);
        // A key is held for at least one frame even when FRAMES is 0 or negative. It is then
        // released and one more frame runs so that the release is seen.
        Frames(Math.Max(frames, 1));
        Input.SetKey(key, false);
        Frames(1);
    }

    static void Click(GameObject go)
    {
        // This check only prints a notice. The presses below still run for an inactive or
        // non-interactable control.
        if (go.GetComponent<Selectable>() is Selectable s && !(s.IsActive() && s.IsInteractable()))
            Console.WriteLine(go.name + " is " + (s.IsActive() ? "not interactable" : "not active") + ": nothing happens");
        // A user's click presses and releases the pointer on it first (click sounds and the like).
        if (go.GetComponent<Selectable>() != null)
        {
            // The pointer data is tied to the current EventSystem, and the same object is used for
            // the down and the up event.
            var data = new PointerEventData(EventSystem.current);
            EventSystem.Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            EventSystem.Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
        }
        // A Button is pressed and a Toggle is clicked. Any other object receives
        // EventSystem.Click.
        if (go.TryGetComponent(out Button b)) b.Press();
        else if (go.TryGetComponent(out Toggle t)) t.Click();
        else EventSystem.Click(go);
    }

    // ----- finding objects and members -----
    static IEnumerable<GameObject> All() => EngineHost.RootObjects().SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);

    /// <summary>
    /// The path is built by walking up the parents: a root named Canvas with a child MainMenu gives
    /// /Canvas/MainMenu, always with a leading slash.
    /// </summary>
    public static string PathOf(GameObject go) => (go.transform.parent == null ? "" : PathOf(go.transform.parent.gameObject)) + "/" + go.name;

    /// <summary>
    /// An exact path is looked up first. Only when none matches is the word taken as a bare name or
    /// as the end of a path.
    /// </summary>
    static GameObject Obj(string name)
    {
        var found = All().Where(g => PathOf(g) == name).ToList();
        // A leading slash is trimmed and then "/" is put back, so the suffix matches whole names:
        // MainMenu/newGameTgl finds /Canvas/MainMenu/newGameTgl, but Tgl does not.
        if (found.Count == 0) found = All().Where(g => g.name == name || PathOf(g).EndsWith("/" + name.TrimStart('/'))).ToList();
        // When several objects match but exactly one of them is active in the hierarchy, that one
        // wins.
        if (found.Count > 1 && found.Count(g => g.activeInHierarchy) == 1) found = found.Where(g => g.activeInHierarchy).ToList();
        if (found.Count == 1) return found[0];
        if (found.Count == 0) throw new ArgumentException("no object " + name);
        // The error lists at most six of the matching paths.
        throw new ArgumentException(name + " is ambiguous: " + string.Join(", ", found.Take(6).Select(PathOf)));
    }

    static T Get<T>(string name) where T : Component
        => Obj(name).GetComponent<T>() ?? throw new ArgumentException(name + " has no " + typeof(T).Name);

    /// <summary>
    /// Accessor hides the difference between a field and a property, so get, set, spawn and texture
    /// handle both in the same way.
    /// </summary>
    sealed class Accessor
    {
        public Type Type;
        public Func<object, object> Get;
        public Action<object, object> Set;
    }

    /// <summary>
    /// Any takes in private and static members as well as public instance ones.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// The walk goes up the base types one at a time with DeclaredOnly, so private members declared
    /// in base classes are found too. At each level a field is tried before a property, and a
    /// derived class's member comes before a base one. The result is null when no level has the
    /// name.
    /// </summary>
    static Accessor Access(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
            if (f != null) return new Accessor { Type = f.FieldType, Get = f.GetValue, Set = f.SetValue };
            PropertyInfo p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
            if (p != null) return new Accessor { Type = p.PropertyType, Get = o => p.GetValue(o), Set = (o, v) => p.SetValue(o, v) };
        }
        return null;
    }

    /// <summary>FIELD or Component.FIELD on the object's components (game components first), or a game type's static member.</summary>
    static (object target, Accessor member) Member(string obj, string name)
    {
        // In Component.FIELD form the first part filters components by type name and the last part
        // is the member name; any middle parts are ignored.
        string[] parts = name.Split('.');
        string field = parts.Last();
        // A static member of a type is tried first, but IsType gives a type only when no object
        // has that name or path.
        if (IsType(obj) is Type st && Access(st, field) is Accessor sa) return (null, sa);
        // The first target that has the member wins, so a game component's field is found before
        // an engine component's field of the same name.
        foreach (object c in Targets(Obj(obj), parts.Length > 1 ? parts[0] : null))
            if (Access(c.GetType(), field) is Accessor acc) return (c, acc);
        // The error message quotes the member name as given, including any Component. prefix.
        throw new ArgumentException(obj + " has no member " + name);
    }

    /// <summary>The object's game components first, then the engine's, then the GameObject itself.</summary>
    static IEnumerable<object> Targets(GameObject go, string typeName)
        => go.GetComponents<Component>().OrderBy(c => c.GetType().Assembly == Wiring.GameAssembly ? 0 : 1).Cast<object>().Append(go)
            .Where(c => typeName == null || c.GetType().Name == typeName);

    /// <summary>A game type (or an engine one, e.g. Time) of that name when no object is so named.</summary>
    static Type IsType(string name) => All().Any(g => g.name == name || PathOf(g) == name) ? null
        : Wiring.GameAssembly.GetTypes().Concat(typeof(Time).Assembly.GetTypes()).FirstOrDefault(t => t.FullName == name || t.Name == name);

    static void Set(string obj, string name, string value)
    {
        // Member resolves the object and member the same way get does.
        var (target, member) = Member(obj, name);
        // The text is converted to the member's declared type before it is assigned.
        member.Set(target, Convert(value, member.Type));
        // The printed value is read back from the member after the set, not the text that was
        // given.
        Console.WriteLine(name + " = " + Show(member.Get(target)));
    }

    static void Call(string obj, string method, List<string> args)
    {
        IEnumerable<(object target, MethodInfo m)> candidates;
        // On a type only public static methods are candidates. On an object they are the public
        // instance methods of its components and of the GameObject itself, in Targets order.
        if (IsType(obj) is Type st) candidates = st.GetMethods(BindingFlags.Static | BindingFlags.Public).Select(m => ((object)null, m));
        else candidates = Targets(Obj(obj), null).SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Select(m => (c, m)));
        // Type.METHOD narrows the candidates to a component type or a declaring type with that
        // name.
        string name = method.Split('.').Last();
        string typeName = method.Contains('.') ? method.Split('.')[0] : null;
        // Candidates with exactly as many parameters as there are arguments sort first (false
        // orders before true), and otherwise the Targets order is kept. For example, with one
        // argument Foo(int) is chosen over Foo(int, int = 0).
        var (target, chosen) = candidates.Where(x => x.m.Name == name && Takes(x.m, args.Count)
                                                    && (typeName == null || x.m.DeclaringType.Name == typeName || x.target?.GetType().Name == typeName))
                                         .OrderBy(x => x.m.GetParameters().Length != args.Count).FirstOrDefault();
        // Both a wrong name and a wrong argument count end up here.
        if (chosen == null) throw new ArgumentException("no public method " + method + " with " + args.Count + " arguments on " + obj);
        // The arguments fill the parameters in order: out ones are skipped, a params array takes the rest, left-out optional ones keep their defaults.
        ParameterInfo[] ps = chosen.GetParameters();
        // Out slots are left null; MethodInfo.Invoke writes out and ref results back into this
        // array, and the printing below reads them.
        var values = new object[ps.Length];
        // Type.Missing makes Invoke use an optional parameter's declared default.
        for (int i = 0, next = 0; i < ps.Length; i++)
        {
            if (ps[i].IsOut) continue;
            // A params array takes all the remaining words, and next jumps to the end so nothing
            // further is read.
            if (ps[i].IsDefined(typeof(ParamArrayAttribute))) { values[i] = Items(ps[i].ParameterType, args.Skip(next).ToList()); next = args.Count; }
            else values[i] = next < args.Count ? Convert(args[next++], ps[i].ParameterType) : Type.Missing;
        }
        object result = chosen.Invoke(target, values);
        // A method that returns an IEnumerator on a MonoBehaviour is started as a coroutine
        // instead of having its result printed.
        if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        else if (chosen.ReturnType != typeof(void)) Console.WriteLine(method + " returned " + Show(result));
        // Out values and arrays passed in (except a params array) are printed after the call.
        for (int i = 0; i < ps.Length; i++)
            if (ps[i].IsOut || (ps[i].ParameterType.IsArray && !ps[i].IsDefined(typeof(ParamArrayAttribute)))) Console.WriteLine(ps[i].Name + " = " + Show(values[i]));
    }

    /// <summary>
    /// Out parameters take no words. For (int a, int b = 0, params string[] c), the required count
    /// is a and c minus the params one, which is 1, and with params there is no upper limit, so one
    /// or more words fit.
    /// </summary>
    static bool Takes(MethodInfo m, int count)
    {
        var inputs = m.GetParameters().Where(p => !p.IsOut).ToList();
        bool rest = inputs.Count > 0 && inputs.Last().IsDefined(typeof(ParamArrayAttribute));
        return count >= inputs.Count(p => !p.IsOptional) - (rest ? 1 : 0) && (rest || count <= inputs.Count);
    }

    /// <summary>
    /// Each word is converted to the array's element type with the same rules as a single value.
    /// </summary>
    static Array Items(Type arrayType, List<string> items)
    {
        Array array = Array.CreateInstance(arrayType.GetElementType(), items.Count);
        for (int i = 0; i < items.Count; i++) array.SetValue(Convert(items[i], arrayType.GetElementType()), i);
        return array;
    }

    /// <summary>
    /// The checks run in order. "null" comes first, so it gives null for any type, value types
    /// included.
    /// </summary>
    static object Convert(string s, Type type)
    {
        if (s == "null") return null;
        if (type == typeof(string)) return s;
        // "on" is true; any other text must be true or false in any case, as bool.Parse accepts.
        if (type == typeof(bool)) return s == "on" || bool.Parse(s);
        // Arrays are written as a;b;c, and an empty string gives an empty array.
        if (type.IsArray) return Items(type, s.Length == 0 ? new List<string>() : s.Split(';').ToList());
        if (type.IsEnum) return Enum.Parse(type, s, true);
        // Vector and colour parts are comma separated, and the same parsing serves all four types.
        if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector2Int) || type == typeof(Color))
        {
            float[] v = s.Split(',').Select(Float).ToArray();
            if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
            // Vector2Int casts each part, which drops fractions: 2.7,3 gives (2, 3).
            if (type == typeof(Vector2Int)) return new Vector2Int((int)v[0], (int)v[1]);
            // Alpha defaults to 1 and a Vector3's z defaults to 0 when left out.
            if (type == typeof(Color)) return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1);
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }
        // A LandTile is written as x,y and taken from the live Map.grid.
        if (type == typeof(LandTile)) { int[] cell = s.Split(',').Select(int.Parse).ToArray(); return Map.grid.GetValue(cell[0], cell[1]); }
        if (type == typeof(GameObject)) return Obj(s);
        // A component argument is named by its object, and the object must carry a component of
        // that type.
        if (typeof(Component).IsAssignableFrom(type)) return Obj(s).GetComponent(type) ?? throw new ArgumentException(s + " has no " + type.Name);
        // All other types go through ChangeType in the invariant culture, so numbers use a dot.
        return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    static Texture2D TextureOf(string obj, string name)
    {
        GameObject go = Obj(obj);
        // A name starting with an underscore on an object that has a Renderer is read as a
        // material texture, for example _DataTex. Member fields are not tried in that case.
        if (name.StartsWith("_") && go.GetComponent<Renderer>() is Renderer r) return r.material.GetTexture(name) as Texture2D ?? throw new ArgumentException("no texture " + name);
        object v = Member(obj, name) is var (t, m) ? m.Get(t) : null;
        // A field may hold a Texture2D, a Sprite or an Image, and the last two give the sprite's
        // texture.
        return (v as Texture2D) ?? (v as Sprite)?.texture ?? (v as Image)?.sprite?.texture ?? throw new ArgumentException(name + " holds no texture");
    }

    // ----- printing -----
    static string Show(object v)
    {
        // Order matters here. A destroyed UnityEngine.Object compares false and is caught before
        // the Component and GameObject cases, and a string is caught before IEnumerable.
        switch (v)
        {
            case null: return "null";
            case string s: return "\"" + s + "\"";
            case UnityEngine.Object o when !o: return "null (destroyed)";
            case Component c: return c.GetType().Name + " on " + PathOf(c.gameObject);
            case GameObject g: return PathOf(g);
            case Texture2D t: return "texture " + t.name + " " + t.width + "x" + t.height;
            // Only the first 20 items are shown, each printed with these same rules.
            case IEnumerable e when !(v is string): return "[" + string.Join(", ", e.Cast<object>().Take(20).Select(Show)) + "]";
            // Floats keep at most three decimals: 0.12345 prints 0.123 and 2 prints 2.
            case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
            default: return System.Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>One line per object: name, active state, then what a user sees of its components.</summary>
    static void Print(GameObject go, int depth, int maxDepth, bool state)
    {
        // parts collects the inactive mark and the component texts that follow the name.
        var parts = new List<string>();
        if (!go.activeSelf) parts.Add("(inactive)");
        foreach (Component c in go.GetComponents<Component>())
        {
            // In state mode each component prints its State text or nothing. Otherwise every
            // component type name except Transform is printed.
            string s = state ? State(c) : c is Transform ? null : c.GetType().Name;
            if (s != null) parts.Add(s);
        }
        Console.WriteLine(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? "  " + string.Join("  ", parts) : ""));
        // Children stop at maxDepth. In state mode an inactive object's children are left out as
        // well.
        if (depth >= maxDepth || (state && !go.activeSelf)) return;
        foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, maxDepth, state);
    }

    static string State(Component c)
    {
        // The suffix is added only by the Selectable cases below.
        string off = c is Selectable sel && !sel.interactable ? " (not interactable)" : "";
        switch (c)
        {
            // Newlines are written as \n so that each object stays on one line.
            case TMP_Text t: return "text=\"" + t.text.Replace("\n", "\\n") + "\"" + (t.color != Color.white ? " color=" + Hex(t.color) : "");
            case Toggle t: return "Toggle " + (t.isOn ? "on" : "off") + off;
            case Button _: return "Button" + off;
            case Slider s: return "Slider " + Show(s.value) + " [" + Show(s.minValue) + ".." + Show(s.maxValue) + "]" + off;
            case TMP_InputField f: return "Input \"" + f.text + "\"" + off;
            case TMP_Dropdown d: return "Dropdown " + d.value + " of [" + string.Join(", ", d.options.Select(o => o.text)) + "]" + off;
            case Image i: return "Image" + (i.sprite != null ? " " + i.sprite.name : "") + (i.color != Color.white ? " color=" + Hex(i.color) : "");
            // An enabled Canvas prints nothing, and only a disabled one is mentioned.
            case Canvas cv: return cv.enabled ? null : "Canvas (disabled)";
            // Any other disabled Behaviour is shown by its type name.
            case Behaviour b when !b.enabled: return c.GetType().Name + " (disabled)";
            default: return null;
        }
    }

    /// <summary>
    /// Each channel is clamped, scaled to 255, rounded and written as two hex digits. For example
    /// (1, 0.5, 0, 1) gives 127.5, which Math.Round makes 128, so the result is #FF8000FF.
    /// </summary>
    static string Hex(Color c) => "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(x => ((int)Math.Round(Mathf.Clamp01(x) * 255)).ToString("X2")));
}
