using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does Unity's part: runs the frame loop, creates a GameObject holding Launch as the first scene
/// holds it, and carries out one command a line from standard input or a file:
/// wait SECONDS, click PATH, press PATH, type PATH TEXT, slide PATH VALUE, drag PATH DX DY, swipe PATH;PATH;..., dump, quit.
/// </summary>
public static class Program
{
    const float FrameSeconds = 1f / 30f;

    /// <summary>The frames a drag's move is spread over.</summary>
    const int DragFrames = 10;

    static readonly BlockingCollection<string> commands = new BlockingCollection<string>();

    /// <summary>What a command does over the next frames (a finger moving), one step after each frame; the next command waits for them.</summary>
    static readonly Queue<Action> steps = new Queue<Action>();

    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Type launchType = Type.GetType("Launch, Game");
        if (launchType == null)
        {
            Console.Error.WriteLine("host: the game has no Launch class in this build");
            return 1;
        }
        Dictionary<string, string[]> scenes = ReadScenes(Path.Combine(AppContext.BaseDirectory, "Scenes.txt"));
        HostLoop.SceneLoaded = name => AddSceneObject(scenes, name);
        GameObject launch = new GameObject("Launch");
        launch.AddComponent(launchType);

        double waitUntil = 0;
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            HostLoop.RunFrame((float)(now - last));
            last = now;
            if (steps.Count > 0)
            {
                steps.Dequeue()();
            }
            else if (now >= waitUntil)
            {
                string line;
                if (commands.TryTake(out line))
                {
                    if (!Run(line.Trim(), now, ref waitUntil))
                    {
                        return 0;
                    }
                }
                else if (commands.IsCompleted)
                {
                    return 0;
                }
            }
            Thread.Sleep((int)(FrameSeconds * 1000));
        }
    }

    /// <summary>Scene name, tab, the class of the stage object that scene holds, then (tab-separated) the names
    /// of the scene's other objects (with a tag and components, NAME:TAG:COMPONENT;...); one scene a line.</summary>
    static Dictionary<string, string[]> ReadScenes(string path)
    {
        Dictionary<string, string[]> scenes = new Dictionary<string, string[]>();
        foreach (string line in File.ReadAllLines(path))
        {
            string[] cells = line.Split('\t');
            if (cells.Length >= 2 && !line.StartsWith("#"))
            {
                scenes[cells[0]] = cells;
            }
        }
        return scenes;
    }

    /// <summary>Scenes are not written: a loaded scene gets its named (empty) objects, then its stage.
    /// A name PARENT/CHILD puts the object under one made before it in that scene (the stage object
    /// is made first, under its class name, so that the objects it finds among its children are there
    /// when its Awake runs).</summary>
    static void AddSceneObject(Dictionary<string, string[]> scenes, string sceneName)
    {
        string[] cells;
        if (!scenes.TryGetValue(sceneName, out cells) && !scenes.TryGetValue("*", out cells))
        {
            return;
        }
        string stageClass = cells[1];
        Type stageType = string.IsNullOrEmpty(stageClass) ? null : Type.GetType(stageClass + ", Game");
        Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
        GameObject stage = stageType == null ? null : new GameObject(stageClass);
        if (stage != null)
        {
            made[stageClass] = stage;
        }
        for (int i = 2; i < cells.Length; i++)
        {
            // NAME, or NAME:TAG:COMPONENT;COMPONENT (assembly-qualified type names) for an object
            // whose components the game reads, such as the tagged main camera; a fourth part X,Y,Z
            // places it (local position) where the game reads where it stands.
            string[] parts = cells[i].Split(':');
            int slash = parts[0].LastIndexOf('/');
            GameObject go = new GameObject(parts[0].Substring(slash + 1));
            if (slash > 0)
            {
                go.transform.SetParent(made[parts[0].Substring(0, slash)].transform, false);
            }
            made[parts[0]] = go;
            if (parts.Length >= 3)
            {
                if (parts[1].Length > 0)
                {
                    go.tag = parts[1];
                }
                foreach (string component in parts[2].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    go.AddComponent(Type.GetType(component, true));
                }
            }
            if (parts.Length == 4)
            {
                string[] xyz = parts[3].Split(',');
                go.transform.localPosition = new Vector3(float.Parse(xyz[0], System.Globalization.CultureInfo.InvariantCulture),
                    float.Parse(xyz[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xyz[2], System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        if (stage != null)
        {
            stage.AddComponent(stageType);
        }
    }

    static bool Run(string line, double now, ref double waitUntil)
    {
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        string[] parts = line.Split(new[] { ' ' }, 2);
        string verb = parts[0];
        string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        Console.WriteLine("> " + line);
        switch (verb)
        {
            case "quit":
                return false;
            case "wait":
                waitUntil = now + double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture);
                break;
            case "click":
            case "press":
                {
                    GameObject target = FindShown(rest);
                    if (target == null)
                    {
                        Console.WriteLine("host: no object " + rest);
                    }
                    else if (verb == "click")
                    {
                        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        // A press and its release, as NGUI sends them to the object under the finger.
                        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                }
            case "type":
                {
                    // Paths hold spaces ("UI Root/..."): the path is the shortest head before a space that names an input.
                    string path = rest;
                    string text = string.Empty;
                    UIInput field = null;
                    for (int split = rest.IndexOf(' '); split >= 0 && field == null; split = rest.IndexOf(' ', split + 1))
                    {
                        path = rest.Substring(0, split);
                        text = rest.Substring(split + 1);
                        GameObject target = FindShown(path);
                        UIInput[] fields = target == null ? new UIInput[0] : target.GetComponents<UIInput>();
                        field = fields.Length > 0 ? fields[0] : null;
                    }
                    if (field == null)
                    {
                        Console.WriteLine("host: no input " + path);
                    }
                    else
                    {
                        field.value = text;
                        field.Submit();
                    }
                    break;
                }
            case "slide":
                {
                    // A drag of the slider at PATH to VALUE (0..1): the path is the head before the last space.
                    int split = rest.LastIndexOf(' ');
                    GameObject target = split > 0 ? FindShown(rest.Substring(0, split)) : null;
                    UIProgressBar[] bars = target == null ? new UIProgressBar[0] : target.GetComponents<UIProgressBar>();
                    UIProgressBar bar = bars.Length > 0 ? bars[0] : null;
                    if (bar == null)
                    {
                        Console.WriteLine("host: no slider " + rest);
                    }
                    else
                    {
                        bar.value = float.Parse(rest.Substring(split + 1), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    break;
                }
            case "drag":
                {
                    // A finger on the object at PATH moved by DX, DY (UI units) over DragFrames frames, then lifted: as NGUI,
                    // OnPress(true), an OnDrag with each frame's move (held in UICamera.currentTouch too), OnPress(false).
                    string[] words = rest.Split(' ');
                    GameObject target = words.Length >= 3 ? FindShown(string.Join(" ", words, 0, words.Length - 2)) : null;
                    if (target == null)
                    {
                        Console.WriteLine("host: no object " + rest);
                        break;
                    }
                    Vector2 step = new Vector2(float.Parse(words[words.Length - 2], System.Globalization.CultureInfo.InvariantCulture),
                        float.Parse(words[words.Length - 1], System.Globalization.CultureInfo.InvariantCulture)) / DragFrames;
                    steps.Enqueue(() =>
                    {
                        UICamera.currentTouch.delta = Vector2.zero;
                        UICamera.currentTouch.totalDelta = Vector2.zero;
                        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    });
                    for (int i = 0; i < DragFrames; i++)
                    {
                        steps.Enqueue(() =>
                        {
                            UICamera.currentTouch.delta = step;
                            UICamera.currentTouch.totalDelta += step;
                            target.SendMessage("OnDrag", step, SendMessageOptions.DontRequireReceiver);
                        });
                    }
                    steps.Enqueue(() => target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver));
                    break;
                }
            case "swipe":
                {
                    // The pointer (Input's mouse) pressed at the screen point of the first object, as the UI camera shows
                    // it, moved to the next objects' points one a frame, then released there.
                    List<GameObject> targets = new List<GameObject>();
                    foreach (string path in rest.Split(';'))
                    {
                        GameObject target = FindShown(path.Trim());
                        if (target == null)
                        {
                            Console.WriteLine("host: no object " + path.Trim());
                            targets.Clear();
                            break;
                        }
                        targets.Add(target);
                    }
                    foreach (GameObject target in targets)
                    {
                        steps.Enqueue(() => HostLoop.SetPointer(UICamera.mainCamera.WorldToScreenPoint(target.transform.position), true));
                    }
                    if (targets.Count > 0)
                    {
                        steps.Enqueue(() => HostLoop.SetPointer(Input.mousePosition, false));
                    }
                    break;
                }
            case "dump":
                Dump();
                break;
            default:
                Console.WriteLine("host: unknown command " + verb);
                break;
        }
        return true;
    }

    /// <summary>The active object at PATH (a part may hold *); unlike GameObject.Find it makes no child of a placeholder.
    /// NAME#N names the N-th active child called NAME (copies of one template share a name).</summary>
    static GameObject FindShown(string path)
    {
        string[] names = path.Split('/');
        GameObject found = GameObject.Find(names[0]);
        for (int i = 1; i < names.Length && found != null; i++)
        {
            string name = names[i];
            int nth = 1, n;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
            {
                nth = n;
                name = name.Substring(0, hash);
            }
            Transform parent = found.transform;
            found = null;
            for (int c = 0; c < parent.childCount && found == null; c++)
            {
                Transform child = parent.GetChild(c);
                if (Matches(child.name, name) && child.gameObject.activeInHierarchy && --nth == 0)
                {
                    found = child.gameObject;
                }
            }
        }
        return found;
    }

    /// <summary>A name against a path part, where * stands for any text (names the game builds from the clock).</summary>
    static bool Matches(string name, string pattern)
    {
        string[] parts = pattern.Split('*');
        if (parts.Length == 1)
        {
            return name == pattern;
        }
        int at = 0;
        for (int i = 0; i < parts.Length; i++)
        {
            int found = name.IndexOf(parts[i], at, StringComparison.Ordinal);
            if (found < 0 || (i == 0 && found != 0))
            {
                return false;
            }
            at = found + parts[i].Length;
        }
        return parts[parts.Length - 1].Length == 0 || name.EndsWith(parts[parts.Length - 1], StringComparison.Ordinal);
    }

    /// <summary>The screen: the active objects under UI Root with their labels' and inputs' text, then the
    /// labels the last frame's OnGUI drew (the debug overlay) under their own heading.</summary>
    static void Dump()
    {
        GameObject root = GameObject.Find("UI Root");
        if (root == null)
        {
            Console.WriteLine("host: no UI Root");
            return;
        }
        StringBuilder screen = new StringBuilder();
        DumpObject(root.transform, "UI Root", screen);
        if (HostLoop.GuiLabels.Count > 0)
        {
            screen.Append("OnGUI:\n");
            foreach (string label in HostLoop.GuiLabels)
            {
                screen.Append("  ").Append(label.Replace("\n", "\\n")).Append('\n');
            }
        }
        Console.Write(screen.ToString());
    }

    static void DumpObject(Transform node, string path, StringBuilder screen)
    {
        if (!node.gameObject.activeInHierarchy)
        {
            return;
        }
        // GetComponents: GetComponent on a placeholder object would add the component.
        string text = null;
        UIInput[] fields = node.GetComponents<UIInput>();
        UILabel[] labels = node.GetComponents<UILabel>();
        if (fields.Length > 0)
        {
            text = fields[0].value;
        }
        else if (labels.Length > 0)
        {
            text = labels[0].text;
        }
        screen.Append(path);
        if (!string.IsNullOrEmpty(text))
        {
            screen.Append(" = \"").Append(text.Replace("\n", "\\n")).Append('"');
        }
        screen.Append('\n');
        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            DumpObject(child, path + "/" + child.name, screen);
        }
    }
}
