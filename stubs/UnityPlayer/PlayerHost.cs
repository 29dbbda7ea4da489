// Stand-in for the Unity player: it does the player's part and no more. It points Application.dataPath at
// src/Assets and persistentDataPath at the user folder, hands the engine the scene lists (Scenes/*.scene, the root
// objects that the game's scenes hold), loads the first scene, runs frames, and takes typed commands, one a line:
//   click [path/]Component.method [args]   calls a public method on the active instance of that component (a button
//                                   press), or on the one of the object at that path (a click on a map object)
//   key KeyCode[+KeyCode...]        holds those keys down together for one frame
//   wait N                          runs N frames
//   until Component                 runs frames until one is active, then one more (its Start has run)
//   screen                          prints the texts of the active UI, object by object
//   quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PlayerHost
{
    public const string FirstScene = "IntroMovieScene";
    const int UntilLimit = 20000;

    readonly TextWriter m_out;

    public PlayerHost(TextWriter output)
    {
        m_out = output;
    }

    /// <summary>Sets the paths and the scene lists, then loads the first scene and runs its first frame.</summary>
    public static void Boot(string dataPath, string userPath)
    {
        EngineHost.Reset();
        Directory.CreateDirectory(userPath);
        EngineHost.SetPaths(dataPath, userPath);
        EngineHost.SceneList = SceneList;
        UnityEngine.SceneManagement.SceneManager.LoadScene(FirstScene);
        EngineHost.Frame();
    }

    public static string SceneList(string name)
    {
        using (Stream stream = typeof(PlayerHost).Assembly.GetManifestResourceStream(name))
        {
            return stream == null ? null : new StreamReader(stream).ReadToEnd();
        }
    }

    /// <summary>Runs every command of the script; false once the game has quit.</summary>
    public bool Run(TextReader script)
    {
        string line;
        while ((line = script.ReadLine()) != null)
        {
            if (!Execute(line))
                return false;
        }
        return true;
    }

    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        switch (words[0])
        {
            case "click":   // the path may hold spaces; it ends with the first word that holds a '.'
                int end = Array.FindIndex(words, 1, w => w.Contains("."));
                Click(string.Join(" ", words, 1, end), words.Skip(end + 1).ToArray()); return Frames(1);
            case "key": return Key(words[1]);
            case "wait": return Frames(int.Parse(words[1]));
            case "until": return Until(words[1]);
            case "screen": Screen(); return true;
            case "quit": EngineHost.Quit(); return false;
        }
        m_out.WriteLine("unknown command: " + line);
        return true;
    }

    bool Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame();
            if (EngineHost.QuitRequested)
            {
                EngineHost.Quit();
                return false;
            }
        }
        return true;
    }

    bool Key(string keys)
    {
        Input.HostSetKeys(keys.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)));
        bool running = Frames(1);
        Input.HostSetKeys(new KeyCode[0]);
        return running;
    }

    bool Until(string component)
    {
        Type type = FindType(component);
        for (int i = 0; i < UntilLimit; i++)
        {
            if (ActiveInstance(type) != null)
                return Frames(1);
            if (!Frames(1))
                return false;
        }
        m_out.WriteLine("until: no active " + component + " after " + UntilLimit + " frames");
        return true;
    }

    void Click(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        int slash = target.LastIndexOf('/', dot);
        Type type = FindType(target.Substring(slash + 1, dot - slash - 1));
        Component instance = slash < 0 ? ActiveInstance(type) : GameObject.Find(target.Substring(0, slash))?.GetComponent(type);
        if (instance == null)
        {
            m_out.WriteLine("click: no active " + type.Name);
            return;
        }
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            m_out.WriteLine("click: no method " + target + " with " + args.Length + " arguments");
            return;
        }
        object[] values = method.GetParameters()
            .Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType))
            .ToArray();
        try
        {
            method.Invoke(method.IsStatic ? null : instance, values);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    void Screen()
    {
        foreach (GameObject go in EngineHost.AllObjects.Where(o => o.activeInHierarchy))
        {
            var texts = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UnityEngine.UI.Text text && text.enabled && !string.IsNullOrEmpty(text.text))
                    texts.Add(text.text);
                else if (c is UnityEngine.UI.InputField field && !string.IsNullOrEmpty(field.text))
                    texts.Add("[" + field.text + "]");
                else if (c is UnityEngine.UI.Toggle toggle)
                    texts.Add(toggle.isOn ? "[x]" : "[ ]");
                else if (c is UnityEngine.UI.Slider slider)
                    texts.Add(slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                else if (c is UnityEngine.UI.Dropdown dropdown && dropdown.value < dropdown.options.Count)
                    texts.Add("<" + dropdown.options[dropdown.value].text + ">");
                else if (c is UnityEngine.UI.Image image && image.sprite != null)
                    texts.Add("(" + image.sprite.name + ")");
                if (c is UnityEngine.UI.Selectable selectable && !selectable.interactable)
                    texts.Add("{disabled}");
            }
            if (texts.Count > 0)
                m_out.WriteLine(PathOf(go.transform) + ": " + string.Join(" | ", texts).Replace("\n", " / "));
        }
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    public static Component ActiveInstance(Type type)
    {
        return UnityEngine.Object.FindObjectsOfType(type).OfType<Component>()
            .FirstOrDefault(c => c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled));
    }

    public static Type FindType(string name)
    {
        return EngineHost.FindComponentType(name) ?? throw new ArgumentException("no component named " + name);
    }
}
