// The Player's console: builds the scene, then runs each typed line (see README) and prints what
// it did; the stand-ins print what happens (ads, sounds, addresses opened, native calls).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Console.WriteLine("game started: frame [N] | open WINDOW | tap X Y | press NAME | release | click NAME METHOD [ARG] | pause | resume | fill unity|google on|off | screen");
        string line;
        // ReadLine returns null only at the end of input, which ends the game; an empty line is
        // still passed to Run.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // A failing command is reported and the loop goes on. Whatever the command changed
                // before it threw stays changed, and its frames are not run.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Runs one typed line, then at least one frame.
    /// </summary>
    public static void Run(string line)
    {
        // Runs of spaces count as one, so a blank line has no words and returns below without
        // running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "frame":
                // For example, "frame 3" runs three frames and prints the count after them, while
                // "frame 0" runs none but still prints.
                frames = words.Length > 1 ? int.Parse(words[1]) : 1;
                break;
            case "open":
                // One word names both the window class, looked up in the game's assembly, and the
                // WindowName member, so "open Window_Pause" works only because the two names
                // match.
                var type = typeof(WindowBase).Assembly.GetType(words[1]);
                // OpenWindow is generic, so it is closed over that type at run time and invoked
                // through Call.
                Call(WindowManager.Instance, typeof(WindowManager).GetMethod("OpenWindow").MakeGenericMethod(type), Enum.Parse<WindowName>(words[1]));
                break;
            case "tap":
                // Presses at screen coordinates on no object, holds for one frame and releases;
                // the loop below then runs one more frame, so a tap spans two frames.
                Input.Press(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0), null);
                PlayerLoop.RunFrame();
                Input.Release();
                break;
            case "press":
                // The press lands at the component's position and stays down over later commands
                // until "release", which lets a held BagItem reach its drag time.
                var pressed = Find(words[1]);
                Input.Press(pressed.transform.position, pressed.gameObject);
                break;
            case "release":
                Input.Release();
                break;
            case "click":
                var target = Find(words[1]);
                // This lookup finds only public methods. A name that matches none leaves method
                // null, so the next line fails and Main reports it.
                var method = target.GetType().GetMethod(words[2]);
                // Each parameter takes the word three places after its index, converted to its
                // type, or its default value once the words run out. For example, with one int
                // parameter, "click X M 7" passes 7.
                var args = method.GetParameters().Select((p, i) => i + 3 < words.Length ? Convert(words[i + 3], p.ParameterType) : p.DefaultValue).ToArray();
                Input.PointAt(target.gameObject);
                object result = Call(target, method, args);
                // A void method prints nothing, and a method that returns null prints a bare
                // arrow.
                if (method.ReturnType != typeof(void))
                {
                    Console.WriteLine("-> " + result);
                }
                break;
            case "pause":
            case "resume":
                PlayerLoop.ApplicationPause(words[0] == "pause");
                break;
            case "fill":
                // Any word other than "on" turns fill off, and any network name other than "unity"
                // sets the Google Mobile Ads fill.
                bool on = words[2] == "on";
                if (words[1] == "unity")
                {
                    Advertisement.fill = on;
                }
                else
                {
                    MobileAds.fill = on;
                }
                break;
            // Nothing to do here: the frame below runs first, so the printout shows the state
            // after that frame.
            case "screen":
                break;
            default:
                // Returns before the frame loop, so an unknown command runs no frame.
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.RunFrame();
        }
        if (words[0] == "screen")
        {
            PrintScreen();
        }
        else if (words[0] == "frame")
        {
            Console.WriteLine($"frame {PlayerLoop.frameCount}");
        }
    }

    /// <summary>
    /// An active component by its type name, or a bag slot by its item's name.
    /// </summary>
    private static MonoBehaviour Find(string name)
    {
        // Searches active components only, and the first match wins. A component matches by class
        // name without namespace or, for a bag slot, by the name of the item it holds, so "press
        // Key" finds the slot showing the Key.
        return UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == name || b is BagItem item && item.m_Info?.m_ItemName == name)
            ?? throw new ArgumentException("nothing active is named " + name);
    }

    private static object Convert(string word, Type type)
    {
        // Enum parameters take a member name. Other types convert with the invariant culture, so
        // "0.5" parses the same in every locale.
        return type.IsEnum ? Enum.Parse(type, word) : System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    private static object Call(object target, MethodInfo method, params object[] args)
    {
        try
        {
            return method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the method's own exception with its original stack, so Main prints the
            // game's message and not the reflection wrapper's. The throw below is there only for
            // the compiler, because Throw never returns.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }

    private static void PrintScreen()
    {
        Print(UIRoot.Instance.transform, 0);
        var level = LevelManager.Instance;
        // Prints "none" when no level is open, and the pop part appears only while an item's pop
        // is open.
        Console.WriteLine($"level {(level.m_LevelNow == null ? "none" : level.m_LevelNow.m_LevelName)}{(level.m_PopNow == null ? "" : ", pop " + level.m_PopNow)}; time scale {Time.timeScale}");
        foreach (var banner in BannerView.showing)
        {
            Console.WriteLine("banner " + banner);
        }
    }

    private static void Print(Transform transform, int depth)
    {
        // Tests activeSelf, so an inactive object is left out together with its whole subtree.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        string line = new string(' ', depth * 2) + transform.gameObject.name;
        var text = transform.GetComponent<Text>();
        var image = transform.GetComponent<Image>();
        if (text != null)
        {
            line += $" \"{text.text}\"";
        }
        if (image != null && image.enabled)
        {
            // Alpha keeps up to two decimals, so 0.5 prints "0.5" and 1 prints "1".
            line += $" image{(image.sprite == null ? "" : " " + image.sprite.name)} alpha {image.color.a:0.##}";
        }
        // Nothing is printed for an object sitting at its anchor point.
        if (transform is RectTransform rect && (rect.anchoredPosition.x != 0 || rect.anchoredPosition.y != 0))
        {
            line += " at " + rect.anchoredPosition;
        }
        // Only the x scale is read. For example, the dialog at zero scale prints "scale 0", while
        // a scale of 1 prints nothing.
        if (transform.localScale.x != 1)
        {
            line += $" scale {transform.localScale.x:0.##}";
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            Print(transform.GetChild(i), depth + 1);
        }
    }
}
