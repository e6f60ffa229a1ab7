// Stand-in for the Unity player: sets the data folder and the platform, builds the stand-in scene,
// runs frames and takes typed commands on standard input, one a line, until the end of input or
// quit. Usage: Player [DATA_FOLDER] [--android]
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the game from the console: Main takes the data folder from the first argument not starting
/// with -- (default data) and Android from --android, Start resets the engine and builds the scene
/// with one frame, and each input line goes to Execute until it returns false. Execute reports bad
/// commands and paths instead of stopping, and flushes pending destroys after each command. Pointer
/// commands start at the named object and go up its parents to the first one with enabled handlers,
/// whereas Unity's event system finds the object by raycast.
/// </summary>
public static class Player
{
    public static void Main(string[] args)
    {
        Start(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "data", args.Contains("--android"));
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line)) { }
        // When input ends without a quit command, quit is run anyway so scripts still get
        // OnApplicationQuit.
        if (!Application.isQuitting) Execute("quit");
    }

    /// <summary>Starts the game as the Unity player would: the scene is loaded and its first frame runs.</summary>
    public static void Start(string dataFolder, bool android)
    {
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Application.persistentDataPath = dataFolder;
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        Scene.Build();
        Engine.Frame();
    }

    /// <summary>Runs one typed command; false once the game has quit.</summary>
    public static bool Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                case "frames":
                    for (int n = int.Parse(words[1]); n > 0 && !Application.isQuitting; n--) Engine.Frame();
                    break;
                case "click":
                    Pointer<IPointerDownHandler>(words[1], (h, e) => h.OnPointerDown(e));
                    Pointer<IPointerUpHandler>(words[1], (h, e) => h.OnPointerUp(e));
                    Pointer<IPointerClickHandler>(words[1], (h, e) => h.OnPointerClick(e));
                    break;
                case "press": Pointer<IPointerDownHandler>(words[1], (h, e) => h.OnPointerDown(e)); break;
                case "release": Pointer<IPointerUpHandler>(words[1], (h, e) => h.OnPointerUp(e)); break;
                case "enter": Pointer<IPointerEnterHandler>(words[1], (h, e) => h.OnPointerEnter(e)); break;
                case "exit": Pointer<IPointerExitHandler>(words[1], (h, e) => h.OnPointerExit(e)); break;
                case "touch":
                    Input.SetTouch(Enum.Parse<TouchPhase>(words[1], true), new Vector2(float.Parse(words[2]), float.Parse(words[3])));
                    break;
                case "slide": Find(words[1]).GetComponent<Slider>().value = float.Parse(words[2]); break;
                case "type":
                    Engine.Walk(new[] { Find(words[1]) }).SelectMany(g => g.GetComponents<Text>())
                        .First().text = string.Join(" ", words.Skip(2));
                    break;
                case "show": Show(Find(words[1])); break;
                case "tree":
                    foreach (var root in words.Length > 1 ? new[] { Find(words[1]) } : Engine.Roots.ToArray()) Tree(root, "");
                    break;
                case "pause": Broadcast("OnApplicationPause", true); break;
                case "resume": Broadcast("OnApplicationPause", false); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (PathException e) { Console.WriteLine(e.Message); }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException || e is NullReferenceException)
        {
            Console.WriteLine($"cannot run \"{line}\": {e.Message}");
        }
        Engine.FlushDestroys();
        if (!Application.isQuitting) return true;
        Broadcast("OnApplicationQuit");
        Console.WriteLine("Player: quit");
        return false;
    }

    class PathException : Exception { public PathException(string message) : base(message) { } }

    /// <summary>A root object's name, then a Transform.Find path below it.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/', 2);
        var root = Engine.Roots.FirstOrDefault(r => r.name == parts[0]);
        var found = parts.Length == 1 ? root?.transform : root?.transform.Find(parts[1]);
        return found is null ? throw new PathException("no object at " + path) : found.gameObject;
    }

    static void Broadcast(string message, params object[] args)
    {
        foreach (var c in Engine.Live()) Engine.Send(c, message, args);
    }

    /// <summary>Sends a pointer event to the first object up from PATH whose enabled scripts handle it.</summary>
    static void Pointer<T>(string path, Action<T, PointerEventData> send)
    {
        var target = Find(path);
        if (!target.activeInHierarchy) { Console.WriteLine(path + " is not active"); return; }
        for (var t = target.transform; t != null; t = t.parent)
        {
            var handlers = t.gameObject.GetComponents<Behaviour>().Where(b => b.enabled).OfType<T>().ToList();
            foreach (var handler in handlers)
                try { send(handler, new PointerEventData()); }
                catch (Exception e) { Engine.LogException(e); }
            if (handlers.Count > 0) return;
        }
    }

    static string State(Component c)
    {
        var described = c.Describe();
        if (described != null) return described;
        return string.Join(" ", c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
            .Where(f => f.DeclaringType.Assembly != typeof(Component).Assembly)
            .Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || f.FieldType == typeof(Vector2) || f.FieldType == typeof(Vector3))
            .Select(f => f.Name + "=" + f.GetValue(c)));
    }

    static void Show(GameObject go)
    {
        Console.WriteLine($"{go.name}: active {go.activeInHierarchy} (self {go.activeSelf}) tag {go.tag} layer {go.layer}");
        foreach (var c in go.GetComponents<Component>()) Console.WriteLine($"  {c.GetType().Name}: {State(c)}");
        foreach (var label in GUI.labels.Where(l => l.owner == go)) Console.WriteLine($"  label \"{label.text}\"");
    }

    static void Tree(GameObject go, string indent)
    {
        if (!go.activeInHierarchy) return;
        var components = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
        var labels = GUI.labels.Where(l => l.owner == go).Select(l => $" \"{l.text}\"");
        Console.WriteLine($"{indent}{go.name} [{string.Join(", ", components)}]{string.Concat(labels)}");
        foreach (Transform child in go.transform) Tree(child.gameObject, indent + "  ");
    }
}
