// The host's part of the game, as Unity's player would do it: builds the scenes in code (Scenes),
// feeds the device's input from typed commands, ticks the frames and prints each change of what
// the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Runs the scene named by the first argument, or DodoMenu if there is none. It then reads one
    /// command per input line until the engine asks to quit or input ends. The exit code is always
    /// 0.
    /// </summary>
    public static int Main(string[] args)
    {
        // The host's pop-ups (shop, revive offer, other app) say what they show in the log.
        EngineHost.LogEnabled = true;
        ExampleHost host = new ExampleHost(Console.Out);
        host.Start(args.Length > 0 ? args[0] : "DodoMenu");
        string line;
        // QuitRequested is checked before each read, so a quit caused by a command ends the loop
        // without waiting for more input.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            host.Do(line);
        }
        return 0;
    }
}

/// <summary>
/// Drives the engine frame by frame from text commands and prints each watched value when it
/// changes.
/// </summary>
public class ExampleHost
{
    private readonly TextWriter _Out;
    /// <summary>
    /// Holds the last value seen for each watch name, so only changes are printed. It is cleared on
    /// every scene change.
    /// </summary>
    private readonly Dictionary<string, string> _Shown = new Dictionary<string, string>();
    private string _Scene;

    public ExampleHost(TextWriter output)
    {
        _Out = output;
    }

    /// <summary>
    /// Reset, Register and LoadScene must run in this order so that the scene's builder is known
    /// when it loads. The first Frame then prints the scene line.
    /// </summary>
    public void Start(string scene)
    {
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.LoadScene(scene);
        Frame();
    }

    // Runs one typed command; returns false for an unknown one.
    public bool Do(string line)
    {
        // Splits on spaces and drops empty entries. A blank line, or one starting with #, is
        // skipped and still counts as handled.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return true;
        }
        switch (w[0])
        {
            case "wait":
                // wait always runs at least one frame, then keeps running frames until the real
                // clock reaches the target, allowing 0.0001 of slack.
                float end = Time.realtimeSinceStartup + Number(w[1]);
                do { Frame(); } while (Time.realtimeSinceStartup < end - 0.0001f && !EngineHost.QuitRequested);
                break;
            case "down": Pointer(0, true, w); break;
            // move sets the pointer position without pressing a button.
            case "move": Input.SetMousePosition(Position(w)); Frame(); break;
            case "up": Pointer(0, false, w); break;
            // tap presses and releases on two consecutive frames, at the same position.
            case "tap": Pointer(0, true, w); Pointer(0, false, w); break;
            case "rdown": Pointer(1, true, w); break;
            case "rup": Pointer(1, false, w); break;
            case "key":
                // The key name is parsed case-insensitively, so space finds KeyCode.Space. The key
                // is held for one frame and released on the next.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                Input.SetKey(key, true);
                Frame();
                Input.SetKey(key, false);
                Frame();
                break;
            case "click": Click(w[1]); break;
            case "background": EngineHost.SetApplicationPause(true); Frame(); break;
            case "foreground": EngineHost.SetApplicationPause(false); Frame(); break;
            case "compress": Compress(w[1]); break;
            case "seed": UnityEngine.Random.seed = (int)Number(w[1]); break;
            default:
                _Out.WriteLine("unknown command: " + w[0]);
                return false;
        }
        return true;
    }

    /// <summary>
    /// Coordinates are optional. With fewer than three words, the pointer stays where it was.
    /// </summary>
    private void Pointer(int button, bool down, string[] w)
    {
        if (w.Length > 2)
        {
            Input.SetMousePosition(Position(w));
        }
        Input.SetMouseButton(button, down);
        Frame();
    }

    private void Click(string name)
    {
        // Only the first button found with this name that is active in the hierarchy gets OnClick.
        // Hidden buttons with the same name are skipped.
        foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>())
        {
            if (button.name == name && button.gameObject.activeInHierarchy)
            {
                button.SendMessage("OnClick");
                Frame();
                return;
            }
        }
        _Out.WriteLine("no button shown: " + name);
    }

    // The editor's menu command: compresses a block in the scene by material.
    private void Compress(string name)
    {
        foreach (DodoGameBlock block in UnityEngine.Object.FindObjectsOfType<DodoGameBlock>())
        {
            if (block.name == name)
            {
                // Reuses the block's compressor if it has one, otherwise adds one. It then prints
                // the vertex count of each direct child that has a shared mesh.
                DodoGameBlockCompressor compressor = block.GetComponent<DodoGameBlockCompressor>() ?? block.gameObject.AddComponent<DodoGameBlockCompressor>();
                compressor.Compress();
                foreach (Transform child in block.transform)
                {
                    MeshFilter filter = child.GetComponent<MeshFilter>();
                    if (filter != null && filter.sharedMesh != null)
                    {
                        _Out.WriteLine("compressed " + child.name + ": " + filter.sharedMesh.vertices.Length + " vertices");
                    }
                }
                Frame();
                return;
            }
        }
        _Out.WriteLine("no block: " + name);
    }

    private static float Number(string s)
    {
        // InvariantCulture makes 0.5 parse the same way under any system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    private static Vector3 Position(string[] w)
    {
        // The z coordinate is always 0.
        return new Vector3(Number(w[1]), Number(w[2]), 0f);
    }

    /// <summary>
    /// Advances the engine one frame, then compares every watch against the last value recorded for
    /// it.
    /// </summary>
    private void Frame()
    {
        EngineHost.Frame();
        if (_Scene != EngineHost.SceneName)
        {
            _Scene = EngineHost.SceneName;
            // Clearing the memory makes every watch of the new scene count as unseen.
            _Shown.Clear();
            _Out.WriteLine("scene " + _Scene);
            // The new scene's objects start on the next frame.
            return;
        }
        foreach (KeyValuePair<string, Func<string>> watch in Scenes.Watched)
        {
            string value;
            // A watch that throws is treated as showing nothing.
            try
            {
                value = watch.Value();
            }
            catch (Exception)
            {
                value = null;
            }
            string old;
            bool seen = _Shown.TryGetValue(watch.Key, out old);
            // A watch first seen as hidden is recorded silently, so objects that start hidden
            // print nothing until they appear.
            if (!seen && value == "hidden")
            {
                _Shown[watch.Key] = value;
            }
            else if (!seen || old != value)
            {
                // Any first sighting or change is recorded. Null is stored but never printed, so a
                // label that empties and later reads 12 again prints 12 once more.
                _Shown[watch.Key] = value;
                if (value != null)
                {
                    _Out.WriteLine(watch.Key + ": " + value);
                }
            }
        }
    }
}
