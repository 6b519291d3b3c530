// The start: plays Unity's part. It registers the scenes that the game loads, loads the first
// one and steps frames, driven by lines on standard input:
//   key <name>             tap a key or button for one frame (KeyCode name, e.g. Return, LeftArrow)
//   hold <name> / release <name>
//   axis <name> <value>    set an input axis (e.g. win_joystick1_right_trigger 1)
//   pads <n>               connect n pads
//   wait <frames> | wait <seconds>s
//   click <object>         click a button (by name or path; name#2 is the second object of that name)
//   enter <mover> <trigger> / exit <mover> <trigger> / stay <mover> <trigger>
//   hit <a> <b> <speed>    a collides with b at that speed (m/s)
//   screen                 print the texts on screen
//   scene                  print the active scene
//   display                print the window's size and mode and the quality level
//   inspect <object> <Component>.<member>   print a value, as the inspector shows it
//   quit
//   signin <name> [pad] / signout <name>   Xbox One: a user signs in (with pad 1 if none given)
//                          or out at the console's home
//   guide                  Xbox One: the guide opens or closes
//   steam offline|online   the Steam client loses or regains its connection (leaderboards fail)
// Options: --data <folder> keeps the saves there (default: PersistentData beside the program).
//          --scene <name> starts at that scene instead of the game selector (e.g. a console's scene).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                    Host.DataPath = Path.GetFullPath(args[i + 1]);
                if (args[i] == "--scene")
                    Scenes.First = args[i + 1];
            }
            Scenes.Register();
            Host.Start();
            Host.Step(1);
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                try
                {
                    if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                        break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("[host] " + e.Message);
                }
            }
            return 0;
        }

        static bool Run(string[] w)
        {
            switch (w[0])
            {
                case "key":
                    Host.Tap(w[1]);
                    Host.Step(2);
                    break;
                case "hold":
                    Host.Hold(w[1]);
                    break;
                case "release":
                    Host.Release(w[1]);
                    break;
                case "axis":
                    Host.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                    break;
                case "pads":
                    string[] names = new string[int.Parse(w[1])];
                    for (int i = 0; i < names.Length; i++)
                        names[i] = "Controller (Xbox One For Windows)";
                    Host.Joysticks = names;
                    break;
                case "wait":
                    if (w[1].EndsWith("s"))
                        Host.Step(Mathf.CeilToInt(float.Parse(w[1].TrimEnd('s'), CultureInfo.InvariantCulture) / Time.unscaledDeltaTime));
                    else
                        Host.Step(int.Parse(w[1]));
                    break;
                case "click":
                    Host.Click(Find(w[1]));
                    Host.Step(2);
                    break;
                case "enter":
                case "exit":
                case "stay":
                    string message = w[0] == "enter" ? "OnTriggerEnter" : w[0] == "exit" ? "OnTriggerExit" : "OnTriggerStay";
                    Host.Trigger(Find(w[1]), Find(w[2]), message);
                    Host.Step(1);
                    break;
                case "hit":
                    Host.Collide(Find(w[1]), Find(w[2]), float.Parse(w[3], CultureInfo.InvariantCulture));
                    Host.Step(1);
                    break;
                case "screen":
                    Console.Write(Host.Screen());
                    if (UICamera.selectedObject != null)
                        Console.WriteLine("selected: " + Host.PathOf(UICamera.selectedObject));
                    break;
                case "scene":
                    Console.WriteLine("[scene] " + Host.ActiveScene);
                    break;
                case "display":
                    Console.WriteLine("[display] " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed") + ", quality " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
                    break;
                case "inspect":
                    Console.WriteLine(Inspect(w[1], w[2]));
                    break;
                case "steam":
                    Steamworks.SteamAPI.Offline = w[1] == "offline";
                    break;
                case "quit":
                    return false;
                default:
                    if (Consoles.Run(w))
                        break;
                    Console.WriteLine("[host] unknown command: " + w[0]);
                    break;
            }
            return true;
        }

        // A field or property of a component or of the object (Component.member or GameObject.member,
        // then .member of that value...).
        static string Inspect(string name, string path)
        {
            GameObject go = Find(name);
            string[] names = path.Split('.');
            object value = names[0] == "GameObject" ? go : (object)go.GetComponent(names[0]);
            if (value == null)
                throw new ArgumentException(go.name + " has no " + names[0]);
            for (int i = 1; i < names.Length; i++)
            {
                BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
                PropertyInfo p = value.GetType().GetProperty(names[i], any);
                FieldInfo f = p == null ? value.GetType().GetField(names[i], any) : null;
                if (p == null && f == null)
                    throw new ArgumentException(value.GetType().Name + " has no " + names[i]);
                value = p != null ? p.GetValue(value) : f.GetValue(value);
            }
            return (name.Contains("#") ? name : Host.PathOf(go)) + " " + path + ": " + value;
        }

        static GameObject Find(string name)
        {
            GameObject go = Host.Find(name);
            if (go == null)
                throw new ArgumentException("no object " + name);
            return go;
        }
    }
}
