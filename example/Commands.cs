using System;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// The host's part, typed one command a line: what a device, the physics engine or an animation
/// would deliver. Every command but frames and wait is followed by one frame.
///   press|hold Map/Action [x [y]]   release Map/Action
///   enter|stay|exit A B             a trigger contact between two objects (names or paths)
///   collide A B                     particle A B
///   event Object Method [arg]       an animation event
///   click Path   hover Path   unhover Path
///   set Path VALUE                  a slider dragged to a value, or a dropdown's option picked
///   rebind Map/Action INDEX CONTROL|cancel   the rebind screen: one binding takes a control path
///   load INDEX                      the engine loads a build scene at once (as on launch)
///   frames N     wait SECONDS       scene       show Path (position, rotation, velocity, off)   quit
/// </summary>
public static class Commands
{
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            if (w[0] == "quit" || Host.QuitRequested) break;
            try
            {
                if (!Execute(w, output)) output.WriteLine("? unknown command: " + line);
            }
            catch (Exception e) { output.WriteLine("? " + e.Message); }
        }
    }

    static bool Execute(string[] w, TextWriter output)
    {
        switch (w[0])
        {
            case "press": Host.Press(w[1], Value(w)); break;
            case "hold": Host.Hold(w[1], Value(w)); break;
            case "release": Host.Release(w[1]); break;
            case "enter": Host.TriggerEnter(Find(w[1]), Find(w[2])); break;
            case "stay": Host.TriggerStay(Find(w[1]), Find(w[2])); break;
            case "exit": Host.TriggerExit(Find(w[1]), Find(w[2])); break;
            case "collide": Host.Collide(Find(w[1]), Find(w[2])); break;
            case "particle": Host.ParticleCollide(Find(w[1]), Find(w[2])); break;
            case "event": Host.Send(Find(w[1]), w[2], w.Skip(3).Select(Arg).ToArray()); break;
            case "click": Host.Click(Find(w[1])); break;
            case "hover": Host.PointerEnter(Find(w[1])); break;
            case "unhover": Host.PointerExit(Find(w[1])); break;
            case "set": SetValue(Find(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "rebind": Rebind(w[1], int.Parse(w[2]), w[3]); break;
            case "load": Host.LoadScene(int.Parse(w[1])); break;
            case "frames": Host.RunFrames(int.Parse(w[1])); return true;
            case "wait": Host.RunSeconds(float.Parse(w[1], CultureInfo.InvariantCulture)); return true;
            case "scene": output.WriteLine(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); return true;
            case "show": output.WriteLine(Show(Find(w[1]))); return true;
            default: return false;
        }
        Host.Frame();
        return true;
    }

    static string Show(GameObject g)
    {
        Rigidbody rb = g.GetComponent<Rigidbody>();
        return g.name + ": position " + g.transform.position + " rotation " + g.transform.eulerAngles
            + (rb != null ? " velocity " + rb.velocity : "") + (g.activeInHierarchy ? "" : " (inactive)")
            + (g.GetComponent<Renderer>() is Renderer r && !r.enabled ? " (renderer off)" : "");
    }

    /// <summary>An action's value: none (a button), one number, or two (a stick or the mouse).</summary>
    static object Value(string[] w)
    {
        float[] n = w.Skip(2).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        return n.Length == 0 ? null : n.Length == 1 ? n[0] : (object)new Vector2(n[0], n[1]);
    }

    static object Arg(string s)
        => int.TryParse(s, out int i) ? i : float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : (object)s;

    static void SetValue(GameObject go, float value)
    {
        if (go.GetComponent<UnityEngine.UI.Slider>() is UnityEngine.UI.Slider slider) slider.value = value;
        else go.GetComponent<TMPro.TMP_Dropdown>().value = (int)value;
    }

    /// <summary>What the rebind screen (an outside package) does: an interactive rebind of one binding on the
    /// PlayerInput's asset, which the control the player presses ("&lt;Keyboard&gt;/k") completes, or "cancel" cancels.</summary>
    public static void Rebind(string action, int binding, string control)
    {
        MasterpieceSingletons.main.settingsManager.playerInput.actions.FindActionMap(action.Split('/')[0], true)
            .FindAction(action.Split('/')[1], true).PerformInteractiveRebinding(binding).Start();
        if (control == "cancel") Host.CancelRebind(); else Host.CompleteRebind(control);
    }

    /// <summary>An object by name or by a path of names ("Canvas/PauseMenu/Restart"), active ones first.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        var found = UnityEngine.Object.FindObjectsOfType<Transform>(true)
            .Where(t => t.name == parts[0])
            .Select(t => parts.Length == 1 ? t : t.Find(parts[1]))
            .Where(t => t != null)
            .OrderByDescending(t => t.gameObject.activeInHierarchy)
            .FirstOrDefault();
        return found != null ? found.gameObject : throw new ArgumentException("no object " + path);
    }
}
