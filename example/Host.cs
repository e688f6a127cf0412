// The host's part that Unity plays: it loads scene 0 (Awake then Start), steps game time and takes
// typed commands as the player's clicks and edits, then prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CraftWorld;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static UI_Controller ui;

    // The data folder holds PlayerPrefs and the worlds, so a second launch sees what the first saved.
    public static void Launch(string dataPath)
    {
        Application.persistentDataPath = dataPath;
        LoadScene0();
    }

    static void LoadScene0()
    {
        EngineLoop.Clear();
        SceneManager.sceneToLoad = null;
        ui = Scene0.Build();
        EngineLoop.Run();
    }

    public static GameObject Find(string name)
    {
        return EngineLoop.Objects.Find(o => o.name == name) ?? throw new ArgumentException("no object " + name);
    }

    // "METHOD [ARG]", "set NAME VALUE", "wait SECONDS", "pause" or "resume"; a method's answer is returned.
    public static object Command(string line)
    {
        string[] words = line.TrimStart().Split(' ', 2);
        // Only a typed value keeps its spaces.
        string rest = (words.Length < 2) ? string.Empty : (words[0] == "set") ? words[1] : words[1].Trim();
        object result = null;
        switch (words[0])
        {
            case "wait":
                EngineLoop.Step(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "pause":
            case "resume":
                EngineLoop.Send("OnApplicationPause", words[0] == "pause");
                break;
            case "set":
                string[] nameValue = rest.Split(' ', 2);
                Set(Find(nameValue[0]), (nameValue.Length > 1) ? nameValue[1] : string.Empty);
                break;
            default:
                MethodInfo method = typeof(UI_Controller).GetMethod(words[0]) ?? throw new ArgumentException("no method " + words[0]);
                ParameterInfo[] parameters = method.GetParameters();
                string[] args = rest.Split(' ', Math.Max(1, parameters.Length));
                result = method.Invoke(ui, BindingFlags.DoNotWrapExceptions, null, parameters.Select((p, i) => Argument(args[i], p.ParameterType)).ToArray(), null);
                break;
        }
        if (SceneManager.sceneToLoad == "0")
        {
            Debug.Log("Host: loads scene 0");
            LoadScene0();
        }
        else if (SceneManager.sceneToLoad != null)
        {
            Debug.Log("Host: scene asked for: " + SceneManager.sceneToLoad);
            SceneManager.sceneToLoad = null;
        }
        return result;
    }

    // An object's name stands for that object or its component; anything else is a plain value.
    static object Argument(string word, Type type)
    {
        if (type == typeof(GameObject))
        {
            return Find(word);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(word).Components.First(type.IsInstanceOfType);
        }
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    // The player's edit of a control; on a plain object, what its close or open button does.
    static void Set(GameObject o, string value)
    {
        foreach (Component c in o.Components)
        {
            switch (c)
            {
                case InputField f: f.text = value; return;
                case Toggle t: t.isOn = bool.Parse(value); return;
                case Slider s: s.value = float.Parse(value, CultureInfo.InvariantCulture); return;
                case Dropdown d: d.value = int.Parse(value); return;
            }
        }
        o.SetActive(bool.Parse(value));
    }

    static IEnumerable<GameObject> Children(GameObject o)
    {
        return Enumerable.Range(0, o.transform.childCount).Select(i => o.transform.GetChild(i).gameObject).Where(child => child.activeSelf);
    }

    static string Number(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string Shown(Component c)
    {
        switch (c)
        {
            case Text t when t.text.Length > 0: return t.text;
            case Toggle t: return (t.isOn ? "on" : "off") + (t.enabled ? "" : " (dimmed)");
            case Slider s: return Number(s.value);
            case Scrollbar s: return "scrolled to " + Number(s.value);
            case InputField f: return "\"" + f.text + "\"";
            case Dropdown d: return "option " + d.value;
            case Button b: return b.interactable ? "on" : "off";
            case Image i when !i.enabled: return "hidden";
            case Image i when i.sprite != null: return i.sprite.name;
        }
        return null;
    }

    static void Walk(GameObject o)
    {
        foreach (GameObject child in Children(o))
        {
            List<string> shown = child.Components.Select(Shown).Where(s => s != null).ToList();
            if (shown.Count > 0)
            {
                // A price is told by the item that it locks.
                string name = (o.name == "NeedToBuy") ? o.transform.parent.gameObject.name + " price" : child.name;
                Console.WriteLine("  " + name + ": " + string.Join(", ", shown));
            }
            Walk(child);
        }
    }

    public static void Print()
    {
        GameObject canvas = Find("Canvas");
        Console.WriteLine("screen: " + string.Join(", ", Children(canvas).Select(o => o.name)));
        Walk(canvas);
        PlayerController player = Global.playerController;
        Console.WriteLine("  held block " + ui.inventory.heldBlock + "; player shows " + string.Join(", ", Children(player.gameObject).Select(o => o.name))
            + "; flying " + player.bCanFly + "; sensitivity " + Number(player.sensitivity) + "; world size " + Engine.ChunkSpawnDistance
            + "; time of day " + Number(ui.m_DayNightController.currentTimeOfDay));
    }
}
