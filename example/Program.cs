using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: starts at a scene, then reads typed lines from standard input, one command a line.
/// See the README for the commands.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null, EngineHost.DataPath);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    /// <summary>A fresh start of the program at the named scene (the first one when null).</summary>
    public static void Start(string scene, string dataPath)
    {
        EngineHost.Reset(dataPath);
        Screen.SetDisplayModes(new[] { Mode(1280, 720, 60), Mode(1920, 1080, 60), Mode(2560, 1440, 144) }, Mode(1920, 1080, 60));
        Scenes.Register();
        SceneManager.activeSceneChanged += (from, to) => Console.WriteLine("[scene] " + to.name);
        EngineHost.LoadScene(scene ?? "SplashScreen");
    }

    static Resolution Mode(int width, int height, int refreshRate)
    {
        return new Resolution { width = width, height = height, refreshRate = refreshRate };
    }

    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0 && words[0].StartsWith("#")) return;
        if (words.Length > 0 && words[0] == "show") { Show(); return; }
        if (words.Length > 1 && words[0] == "click") { Click(words[1], words.Skip(2).FirstOrDefault()); return; }
        if (words.Length > 1 && words[0] == "pick") { Find<Dropdown>("Dropdown").value = int.Parse(words[1]); return; }
        if (words.Length > 3 && words[0] == "axis")
        {
            Input.SetJoystickAxis(int.Parse(words[1]) - 1, int.Parse(words[2]), float.Parse(words[3]));
            return;
        }
        int frames = 1;
        if (words.Length > 0 && words.Last().StartsWith("*"))
        {
            frames = int.Parse(words.Last().Substring(1));
            words = words.Take(words.Length - 1).ToArray();
        }
        Input.SetKeys(words.Select(w => (KeyCode)Enum.Parse(typeof(KeyCode), w, true)));
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Frame();
        }
        Input.SetKeys(new KeyCode[0]);
    }

    /// <summary>The n-th active component (from 0) whose type is named, as "Type" or "Type#n".</summary>
    static T Find<T>(string name) where T : Component
    {
        string[] parts = name.Split('#');
        return EngineHost.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponentsInChildren<T>().Where(c => c.gameObject == o))
            .Where(c => c.GetType().Name == parts[0]).ElementAt(parts.Length > 1 ? int.Parse(parts[1]) : 0);
    }

    /// <summary>What a button would call: "Type[#n].Method" with at most one argument.</summary>
    static void Click(string target, string argument)
    {
        int dot = target.LastIndexOf('.');
        MonoBehaviour script = Find<MonoBehaviour>(target.Substring(0, dot));
        MethodInfo method = script.GetType().GetMethod(target.Substring(dot + 1));
        var parameters = method.GetParameters();
        method.Invoke(script, parameters.Length == 0 ? null : new[] { Convert.ChangeType(argument, parameters[0].ParameterType) });
    }

    static void Show()
    {
        var r = Screen.currentResolution;
        Console.WriteLine("screen " + r + ", time " + Time.time.ToString("F2"));
        foreach (var root in EngineHost.Objects.Where(o => o.transform.parent == null && o.activeSelf)) Show(root.transform, "");
        if (AudioSource.PlayedAtPoint.Count > 0) Console.WriteLine("sounds: " + string.Join(", ", AudioSource.PlayedAtPoint.Select(c => c.name)));
        AudioSource.PlayedAtPoint.Clear();
    }

    static void Show(Transform t, string indent)
    {
        var state = new List<string>();
        var go = t.gameObject;
        if (go.GetComponent<Text>() != null) state.Add("\"" + go.GetComponent<Text>().text + "\"");
        var sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.sprite != null) state.Add("sprite " + sprite.sprite.name + (sprite.flipX ? " flipped" : ""));
        if (t.localScale.x < 0) state.Add("mirrored");
        if (go.GetComponent<Image>() != null && go.GetComponent<Image>().sprite != null) state.Add("image " + go.GetComponent<Image>().sprite.name);
        var animator = go.GetComponent<Animator>();
        if (animator != null && animator.Triggers.Count > 0) state.Add("triggers " + string.Join(" ", animator.Triggers));
        if (animator != null && animator.Bools.Count > 0) state.Add(string.Join(" ", animator.Bools.Select(b => b.Key + "=" + b.Value)));
        var audio = go.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying) state.Add("playing " + audio.clip.name);
        if (go.GetComponent<Button>() != null && !go.GetComponent<Button>().interactable) state.Add("not interactable");
        var dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null) state.Add(string.Join(" | ", dropdown.options.Select((o, i) => (i == dropdown.value ? "*" : "") + o.text)));
        float angle = t.rotation.eulerAngles.z;
        if (Mathf.Abs(angle) > 0.5f && Mathf.Abs(angle - 360) > 0.5f) state.Insert(0, "turned " + angle.ToString("F0"));
        Console.WriteLine(indent + go.name + " " + (Vector2)t.position + (state.Count > 0 ? " " + string.Join(", ", state) : ""));
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf) Show(child, indent + "  ");
        }
    }
}
