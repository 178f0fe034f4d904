/*
 * Drives the game from typed lines: each line of standard input becomes one command that steps
 * frames through PlayerLoop, imitates player input, or prints the scene. Run calls Start once,
 * then hands every line to Command until PlayerLoop.quit is set or input ends. Input is imitated
 * by sending the messages and handler calls a script would receive, and button presses run public
 * methods found by reflection. Most commands locate their objects through Find, by object name
 * first and then by component type name. A failing command prints one "error" line, and the loop
 * goes on with the next line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the player loop and reads one command a line from standard input until quit or the end.
/// </summary>
public static class Host
{
    public static void Run()
    {
        Start();
        string line;
        // The loop ends when PlayerLoop.quit is set, or when ReadLine returns null at the end of
        // input.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
        // At the end of input the application is quit here as well, unless a quit has already
        // happened.
        if (!PlayerLoop.quit)
        {
            Application.Quit();
        }
    }

    /// <summary>Builds the root scene and runs the first two frames, which load the garage.</summary>
    public static void Start()
    {
        // The order matters: the loop is cleared, the builders are registered, and only then can
        // "SceneRoot" be loaded by a name that Scenes.Register gave it.
        PlayerLoop.Reset();
        Scenes.Register();
        SceneManager.LoadScene("SceneRoot");
        PlayerLoop.Frame();
        PlayerLoop.Frame();
    }

    public static void Command(string line)
    {
        // Empty entries are dropped, so repeated spaces still give clean words, and a blank line
        // gives zero words and is ignored.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // A missing word (IndexOutOfRangeException) or a bad number (FormatException) is caught
        // below and printed, so the run continues.
        try
        {
            switch (words[0])
            {
                case "frames":
                    // The count is parsed on every pass, and the loop stops early once quit is
                    // set, e.g. "frames 100" with a quit in the third frame runs only three
                    // frames.
                    for (int index = 0; index < int.Parse(words[1]) && !PlayerLoop.quit; index++)
                    {
                        PlayerLoop.Frame();
                    }
                    break;
                case "press":
                    Press(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "slide":
                    Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                    break;
                case "enter":
                case "leave":
                    // Enter and leave share one path: each of the two objects gets the message
                    // with the other's Collider2D, so both sides see the contact.
                    string message = words[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    GameObject trigger = Find(words[1]), other = Find(words[2]);
                    trigger.SendMessage(message, other.GetComponent<Collider2D>());
                    other.SendMessage(message, trigger.GetComponent<Collider2D>());
                    break;
                case "touch":
                    var toucher = Find(words[1]);
                    // A single contact point at the toucher's own position, and the collision's
                    // collider is the second object's.
                    var contact = new ContactPoint2D { point = toucher.transform.position };
                    toucher.SendMessage("OnCollisionStay2D", new Collision2D { collider = Find(words[2]).GetComponent<Collider2D>(), contacts = new[] { contact } });
                    break;
                case "push":
                    var body = Find(words[1]).GetComponent<Rigidbody2D>();
                    body.velocity.x = Number(words[2]);
                    body.angularVelocity = Number(words[3]);
                    break;
                case "drag":
                    // The first active MonoBehaviour that implements IDragHandler. First throws
                    // when there is none, and the cast below throws when it lacks
                    // IPointerDownHandler; both become "error" lines. The press is at (0,0), so
                    // the drag is measured from the origin to x,y.
                    var drag_area = PlayerLoop.all_objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>()).OfType<IDragHandler>().First();
                    ((IPointerDownHandler)drag_area).OnPointerDown(new PointerEventData { position = new Vector2(0, 0) });
                    drag_area.OnDrag(new PointerEventData { position = new Vector2(Number(words[1]), Number(words[2])) });
                    break;
                case "pause":
                case "resume":
                    // "pause" sends true and "resume" sends false.
                    PlayerLoop.Broadcast("OnApplicationPause", words[0] == "pause");
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // Press invokes by reflection, which wraps a script's exception in
            // TargetInvocationException, so it is unwrapped to print the script's own message.
            Console.WriteLine("error " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same on any system locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>The object of that name, an active one first, else the first active holder of a component of that type.</summary>
    static GameObject Find(string name) =>
        PlayerLoop.all_objects.Where(go => go.name == name).OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault()
        ?? PlayerLoop.all_objects.FirstOrDefault(go => go.activeInHierarchy && go.GetComponents<Component>().Any(c => c.GetType().Name == name))
        ?? throw new Exception("no object " + name);

    /// <summary>A tap on a button: a public method of the object or of one of its components.</summary>
    static void Press(string target, string argument)
    {
        // The target is written as Object.Method; without a dot, parts[1] throws and is reported
        // as an error.
        var parts = target.Split('.');
        var go = Find(parts[0]);
        // The components are searched first and the GameObject itself last, and the first holder
        // with a matching method wins.
        foreach (object holder in go.GetComponents<MonoBehaviour>().Append<object>(go))
        {
            // The method must be public, with no parameters when there is no argument and exactly
            // one parameter when there is.
            var method = holder.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method != null)
            {
                var type = method.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
                // A GameObject parameter is resolved by Find, and any other type is converted from
                // text, e.g. "press x.M 3" passes int 3 to M(int). A null value calls with no
                // arguments.
                object value = type == typeof(GameObject) ? Find(argument) : argument == null ? null : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
                method.Invoke(holder, value == null ? new object[0] : new[] { value });
                return;
            }
        }
        // Reached only when no holder has a public method of that name and parameter count.
        throw new Exception("no method " + target);
    }

    /// <summary>The scene, the camera size, then each active object with what it shows.</summary>
    static void Show()
    {
        // Without a main camera the size prints as 0.
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + " camera " + Text(Camera.main ? Camera.main.orthographicSize : 0));
        // Only root objects start a walk, and ShowObject reaches their children.
        foreach (var go in PlayerLoop.all_objects.Where(go => go.transform.parent == null).ToArray())
        {
            ShowObject(go, 0);
        }
    }

    static void ShowObject(GameObject go, int depth)
    {
        // Returning before the child loop skips an inactive object's whole subtree.
        if (!go.activeSelf)
        {
            return;
        }
        // Each level of depth is indented by two spaces.
        var line = new StringBuilder(new string(' ', depth * 2) + go.name);
        foreach (var component in go.GetComponents<Component>())
        {
            switch (component)
            {
                case Text text:
                    line.Append(" text \"" + text.text + "\"");
                    break;
                case Image image:
                    // Fill is printed only when it is not 1, e.g. 0.5 adds " fill 0.5".
                    line.Append((image.sprite != null ? " sprite " + image.sprite.name : "") + (image.fillAmount != 1 ? " fill " + Text(image.fillAmount) : ""));
                    break;
                // A renderer without a sprite matches no case and adds nothing, like a sound that
                // is not playing.
                case SpriteRenderer renderer when renderer.sprite != null:
                    line.Append(" sprite " + renderer.sprite.name);
                    break;
                case Slider slider:
                    line.Append(" value " + Text(slider.value) + "/" + Text(slider.maxValue));
                    break;
                case AudioSource sound when sound.isPlaying:
                    line.Append(" sound " + Text(sound.pitch));
                    break;
                case ParticleSystem particles:
                    line.Append((particles.isPlaying ? " particles" : "") + (particles.emitted > 0 ? " emitted " + particles.emitted : ""));
                    break;
            }
        }
        float rotation = go.transform.localEulerAngles.z;
        // Euler z lies in [0, 360), so values within 0.001 of 0 or 360 count as no rotation.
        if (Math.Abs(rotation) > 0.001f && Math.Abs(rotation - 360) > 0.001f)
        {
            // Angles above 180 print as negative, e.g. 350 prints "rot -10".
            line.Append(" rot " + Text(rotation > 180 ? rotation - 360 : rotation));
        }
        var position = go.transform.position;
        // The test is on the local position, but the world position is printed, so an object at
        // local (0,0) under a moved parent prints no pos.
        if (go.transform.localPosition.x != 0 || go.transform.localPosition.y != 0)
        {
            line.Append(" pos " + Text(position.x) + "," + Text(position.y));
        }
        Console.WriteLine(line);
        for (int index = 0; index < go.transform.childCount; index++)
        {
            ShowObject(go.transform.GetChild(index).gameObject, depth + 1);
        }
    }

    /// <summary>
    /// At most two decimals with no trailing zeros: 2 prints "2", 1.5 prints "1.5", 0.456 prints
    /// "0.46".
    /// </summary>
    static string Text(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
