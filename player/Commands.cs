// The player's input: one command a line (see README), the taps, keys and choices a player makes,
// turned into what the engine does with them, and `show`, which prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using PoqXert.MessageBox;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
    /// <summary>
    /// The length of one engine frame: wait and tap both count time in steps of this size, so `wait
    /// 1` runs 30 steps and a tap runs 3.
    /// </summary>
    public const float frame = 1f / 30f;

    /// <summary>
    /// Receives every line the player prints: the echoed command, toasts, errors and what show
    /// prints. Program passes Console.WriteLine here.
    /// </summary>
    private readonly Action<string> output;
    /// <summary>
    /// The toast's text and alpha at the end of the previous step. step compares against them so
    /// that a toast staying on screen is printed once, not once per frame.
    /// </summary>
    private string lastToast = string.Empty;
    private float lastToastAlpha;

    public Commands(Action<string> output)
    {
        this.output = output;
    }

    // Runs one command line; false when the player should end.
    public bool execute(string line)
    {
        // Words of the line, with quoted parts kept as one word; see split.
        List<string> args = split(line);
        // Empty lines and lines whose first word starts with # are neither echoed nor run, but
        // they still report whether the game has asked to quit.
        if (args.Count == 0 || args[0].StartsWith("#"))
            return !Application.quitRequested;
        // The echo makes the output read as a transcript, with each command followed by what it
        // caused.
        output("> " + line.Trim());
        // The second word, or null when there is none. A command that needs it fails inside the
        // try, for example `wait` alone makes float.Parse(null) throw, and the error is printed.
        string arg = args.Count > 1 ? args[1] : null;
        // Any exception, whether from parsing the command or from the game's scripts during the
        // frames of a tap, is printed, and the next line is still read.
        try
        {
            switch (args[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // Parsed with the invariant culture, so `wait 0.5` means half a second
                    // whatever the machine's locale.
                    wait(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    show(arg);
                    break;
                case "back":
                    // The back key is set first, then the frames of a tap with no action run, so
                    // the game's scripts handle the key during those frames.
                    Input.pressBack();
                    tap(null);
                    break;
                case "call":
                    // The method name is the third word and is required; a missing one throws an
                    // index error that is printed. The object is looked up inside the action,
                    // during the tap's first frame.
                    tap(() => call(find(arg), args[2], args.Count > 3 ? args[3] : null));
                    break;
                case "click":
                    tap(() => click(find(arg)));
                    break;
                case "type":
                    // Every word after the object's name, joined with single spaces; quotes keep
                    // inner spaces, so `type Nick "a  b"` sets "a  b". The text is set directly,
                    // without key events.
                    tap(() => find(arg).GetComponent<InputField>().text = string.Join(" ", args.Skip(2)));
                    break;
                case "answer":
                    tap(() => answer(arg));
                    break;
                case "pick":
                    tap(() => pick(arg));
                    break;
                default:
                    output("unknown command: " + args[0]);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Only the exception's type name and message are printed, with no stack trace, and
            // execute goes on returning as usual.
            output("Error: " + ex.GetType().Name + ": " + ex.Message);
        }
        // False when the game itself asked to quit during this command, which ends Program's loop.
        return !Application.quitRequested;
    }

    public void wait(float seconds)
    {
        // Subtracting half a frame keeps float error from adding a step. For 0.1 seconds, t takes
        // 0, 1/30 and 2/30, all below 0.0833, so 3 steps run. For 1 second, 30 steps run. Half a
        // frame or less runs none. The loop stops early once the game asks to quit.
        for (float t = 0; t < seconds - frame / 2 && !Application.quitRequested; t += frame)
            step();
    }

    // One frame of the engine, with the player's tap if any; a new toast on the screen is printed.
    public void step(Action tap = null)
    {
        Engine.step(frame, tap);
        // The toast is looked up by name on each frame. If there is none, nothing is printed and
        // the remembered text and alpha stay as they were.
        GameObject toast = GameObject.Find("Toast");
        if (toast == null)
            return;
        Text text = toast.GetComponent<Text>();
        // A toast is printed when it is visible (alpha above 0.01) and either its text changed or
        // it was invisible last frame. The same message shown again after fading is therefore
        // printed again. The `/` keeps a multi-line toast on one line.
        if (text.color.a > 0.01f && (text.text != lastToast || lastToastAlpha <= 0.01f))
            output("[toast] " + text.text.Replace("\n", " / "));
        lastToast = text.text;
        lastToastAlpha = text.color.a;
    }

    // A tap takes a tenth of a second: the frame that handles it and two more, so that what it
    // opened has started before the next tap.
    private void tap(Action action)
    {
        // Set before the frames run, so scripts that check for a touch see one.
        Input.touchCount = 1;
        step(action);
        step();
        step();
    }

    private static GameObject find(string name)
    {
        // The error names an active object, and show relies on this lookup throwing for a name it
        // can't find.
        GameObject go = GameObject.Find(name);
        if (go == null)
            throw new ArgumentException("no active object named " + name);
        return go;
    }

    // As the engine's SendMessage: each script of the object that has the method, private ones too.
    private void call(GameObject target, string method, string arg)
    {
        // Becomes true as soon as any script has a matching method. Each script gets at most one
        // call, because of the break below, but several scripts of the object can each be called.
        bool found = false;
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            // Walks from the script's own type up to MonoBehaviour, which is excluded, asking each
            // level only for its own methods. Private methods of base classes are reached this
            // way, and a derived class's method is found before its base's.
            for (Type type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                // Matches on name and parameter count: no parameter when no argument was given,
                // one parameter that the argument converts to when one was. Overloads that don't
                // fit are passed over, and the first fit in GetMethods order wins.
                MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == (arg == null ? 0 : 1) && (arg == null || convertible(arg, mi.GetParameters()[0].ParameterType)));
                if (m == null)
                    continue;
                found = true;
                // A throw inside the called method comes out of Invoke wrapped in
                // TargetInvocationException, so that type name is what execute prints.
                m.Invoke(script, arg == null ? null : new[] { convert(arg, m.GetParameters()[0].ParameterType) });
                break;
            }
        }
        if (!found)
            output("no script of " + target.name + " has " + method + (arg == null ? "()" : "(" + arg + ")"));
    }

    /// <summary>
    /// Tries the real conversion. Any exception means no: "abc" for an int gives FormatException,
    /// so the result is false.
    /// </summary>
    private static bool convertible(string arg, Type type)
    {
        try
        {
            convert(arg, type);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private static object convert(string arg, Type type)
    {
        // Strings pass as they are. Enums parse by name ignoring case, or by number. Other types
        // go through Convert.ChangeType with the invariant culture, so "1.5" converts to float but
        // not to int, and a type that isn't IConvertible fails.
        if (type == typeof(string))
            return arg;
        if (type.IsEnum)
            return Enum.Parse(type, arg, true);
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    private static void click(GameObject target)
    {
        // The first Button wins. Only when there is none is the first EventTrigger used, calling
        // its first entry's callback; a trigger with no entries throws, and execute prints that.
        Button button = target.GetComponents<Button>().FirstOrDefault();
        EventTrigger trigger = target.GetComponents<EventTrigger>().FirstOrDefault();
        if (button != null)
            button.onClick.Invoke();
        else if (trigger != null)
            trigger.delegates[0].callback.Invoke(new BaseEventData());
        else
            throw new ArgumentException(target.name + " has no button");
    }

    private void answer(string word)
    {
        // The open Reign message box comes first, where ok and yes mean Ok and any other word
        // means Cancel. Then the open file picker, only for cancel. Otherwise the word must name a
        // DialogResult, case ignored, and an unknown word throws from Enum.Parse.
        word = word.ToLower();
        if (Reign.MessageBoxManager.isOpen)
            Reign.MessageBoxManager.answer(word == "ok" || word == "yes" ? Reign.MessageBoxResult.Ok : Reign.MessageBoxResult.Cancel);
        else if (Reign.StreamManager.isOpen && word == "cancel")
            Reign.StreamManager.choose(null);
        else if (!MsgBox.press((DialogResult)Enum.Parse(typeof(DialogResult), word, true)))
            output("no dialog with the button " + word);
    }

    private void pick(string path)
    {
        if (!Reign.StreamManager.isOpen)
            throw new InvalidOperationException("no file dialog is open");
        // Resolved against the current directory, so the game receives an absolute path.
        Reign.StreamManager.choose(Path.GetFullPath(path));
    }

    // Prints the open tab, the open dialog, the toast, then each active text under the object named
    // (the open tab by default) with its path.
    public void show(string name)
    {
        TabManager tabs = TabManager.getInstance();
        // getActiveTab() is negative when no tab is open; the check on the next line handles that
        // case for the name. With no name given, root is this tab, which may then be null.
        GameObject tab = tabs.getTabById(tabs.getActiveTab());
        output("tab: " + (tabs.getActiveTab() < 0 ? "(none)" : tab.name));
        if (Reign.MessageBoxManager.isOpen)
            output("dialog: \"" + Reign.MessageBoxManager.title + "\" " + Reign.MessageBoxManager.message.Replace("\n", " / ") + " [" + string.Join(", ", Reign.MessageBoxManager.buttons) + "]");
        if (MsgBox.isActive())
            output("dialog: \"" + MsgBox.caption + "\" " + MsgBox.message.Replace("\n", " / ") + " [" + string.Join(", ", MsgBox.buttons.Select(b => b.Key.ToString().ToLower() + "=" + b.Value)) + "]");
        if (Reign.StreamManager.isOpen)
            output("dialog: file picker (pick PATH / answer cancel)");
        GameObject toast = GameObject.Find("Toast");
        // Uses the same 0.01 alpha threshold as step.
        if (toast != null && toast.GetComponent<Text>().color.a > 0.01f)
            output("toast: " + toast.GetComponent<Text>().text.Replace("\n", " / "));
        // A named root is found with find, which throws for a missing or inactive object. The
        // default tab is printed only if it is active in the hierarchy.
        GameObject root = name == null ? tab : find(name);
        if (root != null && root.activeInHierarchy)
            print(root.transform, root.name);
    }

    /// <summary>
    /// Depth first. Each component of the object can print a line (non-empty Text, InputField,
    /// Slider to two decimals, Image with a sprite unless the object is named Background), then
    /// each child with activeSelf is visited. Paths read like `Menu/CasesButton/Label: ...`.
    /// </summary>
    private void print(Transform t, string path)
    {
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            string value = null;
            if (c is Text text && text.text != string.Empty)
                value = text.text.Replace("\n", " / ");
            else if (c is InputField input)
                value = "[input] " + input.text;
            else if (c is Slider slider)
                value = "[slider] " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            else if (c is Image image && image.sprite != null && t.gameObject.name != "Background")
                value = "[image] " + image.sprite.name;
            if (value != null)
                output(path + ": " + value);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf)
                print(child, path + "/" + child.gameObject.name);
        }
    }

    /// <summary>
    /// A quote toggles quoting and is dropped, and whitespace inside quotes stays. `call Foo "a b"
    /// c` gives call, Foo, "a b", c. `""` alone gives an empty word, and an unclosed quote runs to
    /// the end of the line.
    /// </summary>
    private static List<string> split(string line)
    {
        List<string> args = new List<string>();
        StringBuilder current = null;
        bool quoted = false;
        foreach (char ch in line.Trim())
        {
            if (ch == '"')
            {
                quoted = !quoted;
                current = current ?? new StringBuilder();
            }
            else if (char.IsWhiteSpace(ch) && !quoted)
            {
                if (current != null)
                    args.Add(current.ToString());
                current = null;
            }
            else
            {
                current = (current ?? new StringBuilder()).Append(ch);
            }
        }
        if (current != null)
            args.Add(current.ToString());
        return args;
    }
}
