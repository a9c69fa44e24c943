// Stands in for the host program, the Unity player: it builds the first scene (GameSystem, from
// Resources/GameSystem.prefab), runs frames at about 30 a second, and takes commands from
// standard input, one a line; each command's output ends with a line "--".
//   click PATH    taps the active object whose path ends with PATH (onPress, then onClick); the newest
//                 of them, or with PATH#N the N-th, oldest first (as `show` lists them)
//   type TEXT     fills the open on-screen keyboard with TEXT and closes it
//   show          prints each active UILabel as "path: text", then the open pages and popups
//   wait SECONDS  lets frames run
//   quit          ends
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Config.SERVER_HOST = "127.0.0.1";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--host": Config.SERVER_HOST = args[i + 1]; break;
                case "--port": Config.SERVER_PORT = args[i + 1]; break;
                case "--data": EngineHost.DataPath = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        GameObject scene = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GameSystem"));
        scene.name = "GameSystem";

        while (!lines.IsCompleted)
        {
            if (lines.TryTake(out string command))
            {
                if (command.Trim() == "quit") break;
                Execute(command.Trim());
                Console.WriteLine("--");
            }
            else EngineHost.Run(EngineHost.FrameSeconds);
        }
        return 0;
    }

    private static void Execute(string command)
    {
        int space = command.IndexOf(' ');
        string verb = space < 0 ? command : command.Substring(0, space);
        string rest = space < 0 ? string.Empty : command.Substring(space + 1).Trim();
        switch (verb)
        {
            case "click": Click(rest); break;
            case "type":
                if (!TouchScreenKeyboard.TypeText(rest)) Console.WriteLine("no keyboard is open");
                EngineHost.Run(EngineHost.FrameSeconds); // the screen reads the closed keyboard in its Update
                break;
            case "show": Show(); break;
            case "wait": EngineHost.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "": break;
            default: Console.WriteLine("unknown command " + verb + " (click, type, show, wait, quit)"); break;
        }
    }

    private static void Click(string path)
    {
        int hash = path.LastIndexOf('#');
        string end = hash < 0 ? path : path.Substring(0, hash);
        var found = EngineHost.AllObjects()
            .Where(g => g.activeInHierarchy && (EngineHost.PathOf(g) == end || EngineHost.PathOf(g).EndsWith("/" + end)))
            .OrderBy(g => g.GetInstanceID()).ToList();
        GameObject target = hash < 0 ? found.LastOrDefault() : found.ElementAtOrDefault(int.Parse(path.Substring(hash + 1)) - 1);
        if (target == null)
        {
            Console.WriteLine("nothing active at " + path);
            return;
        }
        if (target.GetComponents<BoxCollider>().Any(c => !c.enabled))
        {
            Console.WriteLine(path + " is disabled");
            return;
        }
        UIEventTrigger trigger = target.GetComponent<UIEventTrigger>();
        EngineHost.Guard(() => EventDelegate.Execute(trigger.onPress));
        EngineHost.Guard(() => EventDelegate.Execute(trigger.onClick));
    }

    private static void Show()
    {
        var active = EngineHost.AllObjects().Where(g => g.activeInHierarchy).ToList();
        foreach (GameObject g in active)
        {
            foreach (UILabel label in g.GetComponents<UILabel>())
                Console.WriteLine(EngineHost.PathOf(g) + ": " + label.text);
        }
        foreach (GameObject g in active)
            if (g.name.StartsWith("objPage") || g.name.StartsWith("objPopup") || g.name.StartsWith("UI_Popup"))
                Console.WriteLine(EngineHost.PathOf(g));
    }
}
