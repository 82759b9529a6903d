// The start: does the engine's part. Registers the scene as build index 0, loads it and runs it on
// the commands read from standard input, one a line, until the input ends. Arguments "ads" and
// "auth" turn on GameManager's adsEnabled and authEnabled for the run.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game from a text script: each input line is split into words and dispatched on its
/// first word to simulated pointer and key input, sent messages, text edits, trigger or collision
/// contacts, or printouts of the scene. Input commands and wait advance the engine by whole frames.
/// Any exception from one line is printed, and the loop goes on to the next line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.ads = args.Contains("ads");
        Scene.auth = args.Contains("auth");
        SceneManager.scenes[0] = Scene.Build;
        SceneManager.LoadScene(0);
        // One frame after loading lets every active script run Start, and one Update, before the
        // first command.
        Engine.Frames(1);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try { Do(line); }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }
    }

    public static void Do(string line)
    {
        // Splits on whitespace but keeps a double-quoted run as one word without its quotes, so
        // type Canvas/Auth/Password "a b" gives three words, the last being a b.
        var a = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (a.Length == 0) return;
        switch (a[0])
        {
            // Converts seconds to frames at 60 a second and rounds, so wait 0.5 runs 30 frames and
            // wait 0.001 runs none.
            case "wait": Engine.Frames((int)Math.Round(Number(a[1]) * 60)); break;
            // A tap sets held and down, then moves and runs one frame as drag does; the engine
            // clears down at the end of that frame, so it reads as pressed for exactly one frame.
            case "tap": Input.held = Input.down = true; goto case "drag";
            case "drag": Input.mousePosition = new Vector3(Number(a[1]), Number(a[2]), 0); Engine.Frames(1); break;
            // The pointer stays where the last tap or drag put it.
            case "release": Input.held = false; Input.up = true; Engine.Frames(1); break;
            case "key": Input.keys.Add(Enum.Parse<KeyCode>(a[1])); Engine.Frames(1); break;
            // Runs no frame, so the message's later effects only show after a following wait or
            // input command.
            case "click": Find(a[1]).SendMessage(a[2]); break;
            case "type": Find(a[1]).GetComponent<Text>().text = a.Length > 2 ? a[2] : ""; break;
            // Each object gets the message with the other as its argument: the other's Collider
            // for trigger, or a new Collision naming the other for collide.
            case "trigger": Meet(Find(a[1]), Find(a[2]), "OnTriggerEnter", g => g.GetComponent<Collider>()); break;
            case "collide": Meet(Find(a[1]), Find(a[2]), "OnCollisionEnter", g => new Collision { gameObject = g }); break;
            case "show":
                // Lists only objects active in the hierarchy, in creation order, with fill rounded
                // to at most two decimals; the GUI lines are those drawn in the last frame's
                // OnGUI.
                foreach (var g in Engine.all.Where(g => g.activeInHierarchy))
                {
                    if (g.GetComponent<Text>() is Text t) Console.WriteLine($"{Path(g.transform)}: {t.text}");
                    if (g.GetComponent<Image>() is Image i) Console.WriteLine($"{Path(g.transform)}: fill {i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)}");
                }
                foreach (var label in GUI.labels) Console.WriteLine("GUI: " + label);
                break;
            case "where":
                var o = Find(a[1]);
                Console.WriteLine($"{a[1]}: active {o.activeSelf}, position {o.transform.position}, rotation {o.transform.rotation.eulerAngles}");
                break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Throws on a missing path, so Main's catch prints the message instead of a null reference
    /// failing later.
    /// </summary>
    static GameObject Find(string path) => GameObject.Find(path) ?? throw new Exception("no object: " + path);

    static void Meet(GameObject x, GameObject y, string method, Func<GameObject, object> arg)
    {
        x.SendMessage(method, arg(y));
        y.SendMessage(method, arg(x));
    }

    /// <summary>
    /// Joins names from the root down, for example Canvas/HUD/Score.
    /// </summary>
    static string Path(Transform t) => t.parent is null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
}
