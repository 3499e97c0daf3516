// The host's part, played on the stand-ins of stubs/: it opens the menu scene, calls the menu's Start, then
// its Update once a frame, and delivers the player's taps through EasyTouch. Arguments KEY=VALUE set
// PlayerPrefs first; each input line is a frame: the name of the object tapped, or Escape for the back key.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    static readonly string[] rendered = { "LiteVersion", "Unlock", "Heyzap", "HUD_WindowPause", "Jouer", "Boutique",
        "Trophees", "Options", "Credits", "Quit", "Rate", "iconBuy", "BoutonRateNo", "ButonRateYes", "Langue", "sound" };

    public static void Main(string[] args)
    {
        Run(args, Console.In);
    }

    public static void Run(string[] args, TextReader input)
    {
        SetPrefs(args);
        menu script = Open();
        Print();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Frame(script, line);
            if (!Application.isPlaying)
                return;
            if (UnityEngine.Object.FindObjectsOfType<GameObject>().Length == 0)
            {
                // A level was loaded: only the menu scene is in this project.
                if (Application.loadedLevelName != "scene_menu")
                    return;
                script = Open();
            }
            Print();
        }
    }

    // KEY=VALUE: a value with a decimal point is saved as a float, else as an int.
    public static void SetPrefs(params string[] args)
    {
        foreach (string[] pair in args.Select(arg => arg.Split('=', 2)))
        {
            if (pair[1].Contains('.'))
                PlayerPrefs.SetFloat(pair[0], float.Parse(pair[1], CultureInfo.InvariantCulture));
            else
                PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
        }
    }

    // Opens the menu scene anew, with blank art and sound named after their slots, and starts the menu.
    public static menu Open()
    {
        // The car prefabs are assets, not objects of the scene: they leave it with the old scene.
        GameObject[] cars = Slots("cars", 6, name => new GameObject(name));
        foreach (GameObject old in UnityEngine.Object.FindObjectsOfType<GameObject>())
            UnityEngine.Object.Destroy(old);
        foreach (string name in rendered)
            new GameObject(name).AddComponent<Renderer>();
        GameObject.Find("LiteVersion").transform.position = new Vector3(0, 170, 0);
        GameObject.Find("HUD_WindowPause").transform.position = new Vector3(0, 170, 0);
        new GameObject("rateText").AddComponent<TextMesh>();
        new GameObject("Boutons");
        new GameObject("Decors");

        menu script = new GameObject("menu").AddComponent<menu>();
        script.Loader = new GameObject("Loader");
        script.Loader.AddComponent<Renderer>();
        script.GO_CameraCam = new GameObject("Camera").AddComponent<Camera>();
        script.effectSound = new GameObject("effectSound").AddComponent<AudioSource>();
        script.effectMusic = new GameObject("effectMusic").AddComponent<AudioSource>();
        script.effetsSon = Slots("effetsSon", 2, name => new AudioClip(name));
        script.Loaders = Slots("Loaders", 1, name => new Texture(name));
        script.LocalTextures = Slots("LocalTextures", 22, name => new Texture(name));
        script.cars = cars;
        Application.isPlaying = true;
        script.Start();
        return script;
    }

    // One frame: the tap, or the back key held down, then the menu's Update.
    public static void Frame(menu script, string line)
    {
        Input.SetKey(KeyCode.Escape, line == "Escape");
        if (line != "Escape")
        {
            GameObject tapped = GameObject.Find(line);
            EasyTouch.SimpleTap(tapped);
        }
        script.Update();
    }

    // The screen: each object with its place, its renderer and texture, its text and its volume.
    public static void Print()
    {
        Console.WriteLine("--");
        foreach (GameObject o in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            string line = o.name + " at " + o.transform.position;
            if (o.transform.parent)
                line += " under " + o.transform.parent.gameObject.name + ", scale " + o.transform.localScale;
            if (o.renderer)
                line += (o.renderer.enabled ? ", shown " : ", hidden ") + o.renderer.material.mainTexture?.name;
            TextMesh text = o.GetComponent<TextMesh>();
            if (text)
                line += ", text \"" + text.text?.Replace("\r\n", " ") + "\"";
            AudioSource audio = o.GetComponent<AudioSource>();
            if (audio)
                line += ", volume " + audio.volume.ToString(CultureInfo.InvariantCulture);
            Console.WriteLine(line.TrimEnd());
        }
    }

    static T[] Slots<T>(string field, int count, Func<string, T> make)
    {
        return Enumerable.Range(0, count).Select(i => make(field + "[" + i + "]")).ToArray();
    }
}
