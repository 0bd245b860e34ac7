// The start program: it does Unity's part for the game in src/ (the editor's scenes and assets, the
// player's input) on the stand-in in stubs/, and plays the game from commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Run(args, Console.In, Console.Out);
        }

        public static void Run(string[] args, TextReader input, TextWriter output)
        {
            Start(args);
            string line;
            while ((line = input.ReadLine()) != null && Execute(line, output))
            {
            }
            Application.Quit();
        }

        // Makes the assets and scenes and loads Village, with the command line's save folder and seed.
        public static void Start(string[] args)
        {
            Host.Reset();
            Application.persistentDataPath = Path.GetFullPath("save");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--save") Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            Scenes.Register(new Assets());
            Host.Start(0);
        }

        // Carries out one command line; false for quit.
        public static bool Execute(string line, TextWriter output)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            if (words[0] == "quit") return false;
            Command(words, output);
            return true;
        }

        static void Command(string[] words, TextWriter output)
        {
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "wait":
                    int frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60);
                    for (int i = 0; i < frames; i++) Host.Frame();
                    return;
                case "press":
                    Host.Press(arg);
                    Host.Frame();
                    return;
                case "axis":
                    Host.SetAxis("Horizontal", float.Parse(arg, CultureInfo.InvariantCulture));
                    Host.SetAxis("Vertical", float.Parse(words[2], CultureInfo.InvariantCulture));
                    return;
                case "show":
                    Show(output);
                    return;
                case "enter":
                case "exit":
                case "click":
                case "select":
                case "inspect":
                    int n = words.Length > 2 ? int.Parse(words[2]) : 1;
                    GameObject target = Find(arg, n);
                    if (target == null)
                    {
                        output.WriteLine("no active object: " + arg);
                        return;
                    }
                    if (words[0] == "inspect")
                    {
                        Inspect(target, output);
                        return;
                    }
                    Collider2D player = GameObject.FindWithTag("Player").GetComponent<Collider2D>();
                    if (words[0] == "enter") Host.TriggerEnter(target, player);
                    else if (words[0] == "exit") Host.TriggerExit(target, player);
                    else if (words[0] == "click") Host.Click(target);
                    else Host.Select(target);
                    Host.Frame();
                    return;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    return;
            }
        }

        // The N-th active scene object with that name; a quest step made from a prefab answers to
        // the prefab's name too.
        static GameObject Find(string name, int n)
        {
            List<GameObject> found = Host.SceneObjects().Where(o => o.activeInHierarchy && o.name == name).ToList();
            if (found.Count == 0)
                found = Host.SceneObjects().Where(o => o.activeInHierarchy && o.name == name + "(Clone)").ToList();
            return n >= 1 && n <= found.Count ? found[n - 1] : null;
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
        }

        static void Show(TextWriter output)
        {
            output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (GameObject o in Host.SceneObjects().Where(o => o.activeInHierarchy))
            {
                TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
                if (text != null && !string.IsNullOrEmpty(text.text))
                {
                    string shown = text.text.Length > text.maxVisibleCharacters ? text.text.Substring(0, Math.Max(0, text.maxVisibleCharacters)) : text.text;
                    output.WriteLine(PathOf(o.transform) + ": " + shown.Replace("\n", " | "));
                }
                AudioSource audio = o.GetComponent<AudioSource>();
                if (audio != null && audio.clip != null)
                    output.WriteLine(PathOf(o.transform) + ": plays " + audio.clip.name);
            }
        }

        static void Inspect(GameObject target, TextWriter output)
        {
            output.WriteLine(target.name + " at " + target.transform.position);
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is Transform) continue;
                output.WriteLine(c.GetType().Name + ": " + JsonUtility.ToJson(c));
            }
        }
    }
}
