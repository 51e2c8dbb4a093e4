// The host's part, which Unity and the scene files would play: it builds each scene by name in code with
// the objects, children, components and inspector values that the scripts look up (art left blank),
// starts at Select, plays frames at 60 a second and takes the player's input from standard input:
//   down KEY | up KEY            press or release Q, W, Space or Escape
//   call OBJECT METHOD [X Y]     what a UI button, a touch or an animation event does, in the next frame
//   wait SECONDS                 plays frames for that long
//   show                         prints the scene, each active object with its position, texts and sprites
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public static void Main()
    {
        Start(Console.Out);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line);
        }
    }

    public static void Start(TextWriter output)
    {
        Host.Out = output;
        Host.Build = Build;
        Host.Reset("Select");
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "down":
                Host.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "up":
                Host.Release(Enum.Parse<KeyCode>(words[1]));
                break;
            case "call":
                Host.Frame(() => Call(words[1], words[2], words.Skip(3).Select(Number).ToArray()));
                break;
            case "wait":
                for (int frames = (int)Math.Round(Number(words[1]) * 60); frames > 0; frames--)
                {
                    Host.Frame();
                }
                break;
            case "show":
                Show();
                break;
            case null:
                break;
            default:
                Host.Out.WriteLine("unknown command: " + line);
                break;
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Call(string name, string method, float[] xy)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Host.Out.WriteLine("no object " + name);
            return;
        }
        object[] args = xy.Length == 2 ? new object[] { new Vector2(xy[0], xy[1]) } : new object[0];
        foreach (Component c in target.GetComponents<Component>())
        {
            if (c.GetType().GetMethod(method) is { } m)
            {
                m.Invoke(c, args);
                return;
            }
        }
        Host.Out.WriteLine($"no method {method} on {name}");
    }

    static void Show()
    {
        Host.Out.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject g in Host.Active())
        {
            int depth = 0;
            for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
            string line = new string(' ', 2 * depth + 2) + g.name + " " + g.transform.position;
            if (g.GetComponent<Text>() is { } text) line += $" text \"{text.text}\"";
            if (g.GetComponent<SpriteRenderer>()?.sprite is { } sprite) line += " sprite " + sprite.name;
            if (g.GetComponent<Animator>() is { } animator) line += " state " + animator.state;
            Host.Out.WriteLine(line);
        }
    }

    static void Build(string scene)
    {
        switch (scene)
        {
            case "Select":
                New("选择关卡").AddComponent<选择关卡>();
                break;
        }
    }

    static GameObject New(string name, float x = 0, float y = 0, Transform parent = null, bool active = true) =>
        Place(new GameObject(name), x, y, parent, active);

    static GameObject Place(GameObject g, float x, float y, Transform parent, bool active)
    {
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }
}
