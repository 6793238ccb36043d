// The player's commands: what the phone's touch screen, back key and app life cycle would do, typed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns one typed line into an action on the running scene and returns the text it produced.
/// Execute points Console at a buffer, splits the line on spaces and hands the words to Run, which
/// either handles the verb itself or sends it to Tap, Call, Drag or Show. Any exception becomes an
/// "error:" line, so a bad command ends neither the session nor the scene. Most actions finish with
/// Engine.Frame, so the game reacts before the reply is built; quit runs no frame and only sets
/// Engine.QuitRequested for the caller's loop to read.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Each verb listed here needs a matching case in Run, and each case in Run needs a line here,
    /// or help and behaviour disagree.
    /// </summary>
    public const string Help = @"tap PATH                 touch and release a world object, or press a button
call PATH METHOD [ARG]   a public method of a component on PATH (an int, float or string argument)
drag PATH TARGET         drag PATH onto TARGET and drop it there
key escape               the back key
pause | resume | quit    the app goes to the background, comes back, is closed
wait SECONDS             frames keep running
show PATH                the object's state
scene                    the active build index and its top-level objects";

    /// <summary>Runs one command and returns what it printed, the game's own output included.</summary>
    public static string Execute(string line)
    {
        // The old writer is kept so the finally block can put it back even when the command
        // throws; without that, every later print would go into a buffer that nobody reads.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // The redirect is in place before Run, so anything the game's scripts write to Console
        // during the command's frames becomes part of the reply.
        Console.SetOut(output);
        // RemoveEmptyEntries makes extra spaces harmless: "tap   Farm" gives ["tap", "Farm"]. A
        // missing argument, as in "tap" alone, throws IndexOutOfRangeException and is reported as
        // an error line. Exceptions thrown inside a reflected call arrive wrapped in
        // TargetInvocationException, so the inner message is the one shown.
        try { output.WriteLine(Run(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))); }
        catch (Exception e) { output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
        finally { Console.SetOut(console); }
        // TrimEnd drops the final newline, so the WriteLine in Program leaves no blank line after
        // each reply.
        return output.ToString().TrimEnd();
    }

    /// <summary>
    /// Engine.Find returns null for an unknown path, so this wrapper throws instead, and Execute
    /// turns that into "error: no object PATH".
    /// </summary>
    static GameObject Find(string path)
    {
        GameObject found = Engine.Find(path);
        if (found == null) throw new ArgumentException("no object " + path);
        return found;
    }

    static string Run(string[] words)
    {
        // Blank or all-space input splits to no words and gives an empty reply without running a
        // frame.
        if (words.Length == 0) return "";
        switch (words[0])
        {
            case "help": return Help;
            case "tap": return Tap(Find(words[1]));
            // The words after the method name are joined again with single spaces, so a string
            // argument can hold spaces: "call Shop setTitle Big Barn" passes "Big Barn".
            case "call": return Call(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
            case "drag": return Drag(Find(words[1]), Find(words[2]));
            case "key":
                if (words[1] != "escape") throw new ArgumentException("unknown key " + words[1]);
                // The key is pressed first and a frame runs after it, so scripts that poll Input
                // in their Update see the press.
                Input.PressKey(KeyCode.Escape);
                Engine.Frame();
                return "escape";
            // Pause and resume reach every script through a broadcast with a bool argument, the
            // way the app going to the background and coming back would.
            case "pause": Engine.Broadcast("OnApplicationPause", true); Engine.Frame(); return "paused";
            case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Frame(); return "resumed";
            // Quit saves PlayerPrefs and raises the flag, but it runs no frame; Program's loop
            // checks the flag before it takes the next line.
            case "quit": Engine.Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); Engine.QuitRequested = true; return "quit";
            // InvariantCulture makes "0.5" mean half a second whatever the machine's locale.
            case "wait": Engine.Run(double.Parse(words[1], CultureInfo.InvariantCulture)); return "waited " + words[1] + " s";
            case "show": return Show(Find(words[1]));
            case "scene":
                return "scene " + SceneManager.GetActiveScene().buildIndex + ": " + string.Join(", ", Engine.Roots().Select(r => r.name + (r.activeSelf ? "" : " (inactive)")));
            default: throw new ArgumentException("unknown command " + words[0] + " (try help)");
        }
    }

    static string Tap(GameObject target)
    {
        // Inactive targets are refused before anything runs, so no event reaches an object the
        // player could not see.
        if (!target.activeInHierarchy) return target.name + " is not active";
        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            // A button that is disabled or not interactable is reported instead of pressed, as a
            // real touch would do nothing.
            if (!button.interactable || !button.enabled) return target.name + " is not interactable";
            // A Button skips the touch sequence; its onClick listeners are invoked directly, then
            // one frame lets them take effect.
            button.onClick.Invoke();
            Engine.Frame();
            return "pressed " + target.name;
        }
        // A world object gets the order of events a touch gives: press, OnMouseDown, one frame,
        // release, OnMouseUp and OnMouseUpAsButton, a pointer click, then another frame. Handlers
        // that check Input between those steps see the pointer down and then up.
        Input.Press(target.transform.position);
        target.SendMessage("OnMouseDown");
        Engine.Frame();
        Input.Release();
        target.SendMessage("OnMouseUp");
        target.SendMessage("OnMouseUpAsButton");
        // The click is reported at the object's own position, so handlers that read the event's
        // position see where the tap landed.
        EventSystem.Execute<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData(EventSystem.current) { position = target.transform.position }));
        Engine.Frame();
        return "tapped " + target.name;
    }

    static string Call(GameObject target, string method, string arg)
    {
        // The credit steps of a purchase: only the store (coinsButtonclick, gemsButtonclick) runs them.
        if (method == "buyCoins" || method == "buyGems") throw new ArgumentException(method + " is a purchase: it goes through the store");
        foreach (Component c in target.GetComponents<MonoBehaviour>())
        {
            // The argument decides the arity: no argument matches only parameterless methods, and
            // one argument matches only one-parameter methods. Components are searched in the
            // order GetComponents returns them, and the first match wins.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            // Convert.ChangeType turns the text into the parameter's type, so "3" becomes int 3
            // and "2.5" becomes float 2.5; text that does not convert throws, and the method is
            // not called.
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            m.Invoke(c, args);
            Engine.Frame();
            return "called " + c.GetType().Name + "." + method;
        }
        // The error is reached only when no MonoBehaviour on the target has a public method of
        // that name and arity.
        throw new ArgumentException("no public method " + method + " on " + target.name);
    }

    static string Drag(GameObject item, GameObject target)
    {
        // One PointerEventData object is used for every event of the drag, so all handlers see the
        // same pointerDrag and the position as it changes.
        var data = new PointerEventData(EventSystem.current) { pointerDrag = item, dragging = true, position = item.transform.position };
        Input.Press(item.transform.position);
        EventSystem.Execute<IBeginDragHandler>(item, h => h.OnBeginDrag(data));
        Engine.Frame();
        // Both the event data and Input.mousePosition move to the target, so handlers that read
        // either one follow the pointer.
        data.position = target.transform.position;
        Input.mousePosition = target.transform.position;
        EventSystem.Execute<IDragHandler>(item, h => h.OnDrag(data));
        // The target gets OnPointerEnter before the second frame, and the item gets a last OnDrag
        // after it, as a finger resting over the target would produce.
        EventSystem.Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        Engine.Frame();
        EventSystem.Execute<IDragHandler>(item, h => h.OnDrag(data));
        Input.Release();
        // The result of Execute records whether any drop handler on the target ran; when none did,
        // the reply gains "(nothing took the drop)".
        bool dropped = EventSystem.Execute<IDropHandler>(target, h => h.OnDrop(data));
        // dragging is cleared before OnEndDrag, so the end handler sees a finished drag.
        data.dragging = false;
        EventSystem.Execute<IEndDragHandler>(item, h => h.OnEndDrag(data));
        EventSystem.Execute<IPointerExitHandler>(target, h => h.OnPointerExit(data));
        Engine.Frame();
        return "dragged " + item.name + " to " + target.name + (dropped ? "" : " (nothing took the drop)");
    }

    public static string Show(GameObject g)
    {
        // active shows the state in the hierarchy, and "(self off)" marks an object whose own flag
        // is off; pos is the local position.
        var parts = new List<string> { g.name + ":", "active=" + g.activeInHierarchy + (g.activeSelf ? "" : "(self off)"), "tag=" + g.tag, "pos=" + g.transform.localPosition };
        Text text = g.GetComponent<Text>();
        if (text != null) parts.Add("text=\"" + text.text + "\"");
        Image image = g.GetComponent<Image>();
        // The fill is shown with two decimals in invariant format, so 0.5 prints as "0.50".
        if (image != null) parts.Add("sprite=" + (image.sprite == null ? "none" : image.sprite.name) + " fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
        if (sr != null) parts.Add("sprite=" + (sr.sprite == null ? "none" : sr.sprite.name));
        Slider slider = g.GetComponent<Slider>();
        if (slider != null) parts.Add("slider=" + slider.value.ToString(CultureInfo.InvariantCulture));
        Button button = g.GetComponent<Button>();
        if (button != null) parts.Add("interactable=" + button.interactable);
        // Children are listed by name, and "(off)" marks those whose own active flag is false.
        if (g.transform.childCount > 0)
            parts.Add("children=[" + string.Join(", ", g.transform.Cast<Transform>().Select(c => c.name + (c.gameObject.activeSelf ? "" : "(off)"))) + "]");
        return string.Join(" ", parts);
    }
}
