// The host's part, which Unity and the scene files would play: it builds each scene by name in code with
// the objects, children, components and inspector values that the scripts look up (art left blank),
// starts at Select, plays frames at 60 a second and takes the player's input from standard input:
//   down KEY | up KEY            press or release Q, W, Space or Escape
//   call OBJECT METHOD [X Y]     what a UI button, a touch or an animation event does, in a frame of its own
//   wait SECONDS                 plays frames for that long
//   show                         prints the scene, each active object with its position, texts and sprites
using System;
using System.Collections.Generic;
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
                // Enum.Parse throws for any name outside Q, W, Space and Escape, or when the key
                // word is missing. Host.Press marks a key as newly down only if it was not already
                // held, so a repeated "down" does not count as a second press.
                Host.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "up":
                Host.Release(Enum.Parse<KeyCode>(words[1]));
                break;
            case "call":
                // The call runs through Host.Frame, after FixedUpdate and before Update. This lets
                // scripts see its effects in the same frame, and any exception it throws is caught
                // and printed by Host.Safe.
                Host.Frame(() => Call(words[1], words[2], words.Skip(3).Select(Number).ToArray()));
                break;
            case "wait":
                // Seconds become a rounded frame count at 60 a second. For example, "wait 0.5"
                // gives 30 frames and "wait 0.005" rounds to 0 frames, so nothing is played.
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

    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale is.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Call(string name, string method, float[] xy)
    {
        // GameObject.Find looks only at active objects of the loaded scene, so prefabs and
        // inactive panels cannot be called.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Host.Out.WriteLine("no object " + name);
            return;
        }
        // Exactly two numbers are passed as one Vector2, as a touch point. Any other count passes
        // no arguments. If that does not fit the method's signature, Invoke throws.
        object[] args = xy.Length == 2 ? new object[] { new Vector2(xy[0], xy[1]) } : new object[0];
        // The first component, in the order it was added, whose type has a public method of that
        // name gets the call; later components are not tried.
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
            // The depth counts ancestors, so a root object is indented 2 spaces, its child 4, and
            // so on.
            for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
            // This is the world position, with each coordinate printed to two decimals.
            string line = new string(' ', 2 * depth + 2) + g.name + " " + g.transform.position;
            if (g.GetComponent<Text>() is { } text) line += $" text \"{text.text}\"";
            if (g.GetComponent<SpriteRenderer>()?.sprite is { } sprite) line += " sprite " + sprite.name;
            if (g.GetComponent<Animator>() is { } animator) line += " state " + animator.state;
            Host.Out.WriteLine(line);
        }
    }

    static void Build(string scene)
    {
        // Any other scene name builds nothing, so loading it leaves an empty scene.
        switch (scene)
        {
            case "Select":
                New("选择关卡").AddComponent<选择关卡>();
                break;
            case "begin":
                Begin();
                break;
            case "第二关":
                LevelTwo();
                break;
            case "twopass":
                New("进入正式关").AddComponent<进入正式关>();
                break;
            case "第三关":
                LevelThree();
                break;
            case "第四关":
                LevelFour();
                break;
        }
    }

    static void Begin()
    {
        // The GameCenter's 计时 field receives the Text of a root label also named 计时.
        New("GameCenter").AddComponent<GameCenter>().计时 = Label("计时");
        GameObject menu = New("菜单");
        BaseUi ui = menu.AddComponent<BaseUi>();
        ui.Gameover = ui.GamePass = true;
        // The slot counts match the time label's child index. In 暂停 it follows three buttons
        // (index 3); in 失败 and 过关 it follows two (index 2).
        Panel(menu.transform, "暂停", 3);
        Panel(menu.transform, "失败", 2);
        Panel(menu.transform, "过关", 2);
        GameObject boy = New("童子");
        Rigidbody2D body = boy.AddComponent<Rigidbody2D>();
        // The mass only divides forces added through AddForce. Gravity is scaled by 4, so the boy
        // falls at 4 × 9.81 per second squared.
        body.mass = 5;
        body.gravityScale = 4;
        boy.AddComponent<Player>();
        New("身体", 0, 1, boy.transform);
        Leg(boy.transform, "右腿", false);
        Leg(boy.transform, "左腿", true);
        New("年兽", -10).AddComponent<年兽>();
        New("Main Camera").AddComponent<镜头>();
        New("老房子", 25);
        // The ground sits at y 0. It has a non-trigger Collider2D and no Rigidbody2D, which is
        // what the engine's physics step treats as a level floor.
        GameObject ground = New("地面");
        ground.tag = "Ground";
        ground.AddComponent<Collider2D>();
    }

    static void LevelTwo()
    {
        GameObject arm = New("手", 0, -3);
        // A z angle of -75 is stored as 285, since localEulerAngles wraps into [0, 360).
        arm.transform.localEulerAngles = new Vector3(0, 0, -75);
        arm.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        New("胳膊", 0, 1, arm.transform);
        New("鞭炮", 0, 2, arm.transform);
        手 hand = arm.AddComponent<手>();
        hand.boomfx = Prefab("爆炸");
        // Prefab takes the object out of the scene's roots. The vat and the five shards added
        // below under it stay out of play until they are cloned with Instantiate.
        GameObject vat = Prefab<水缸>("破水缸").gameObject;
        for (int i = 0; i < 5; i++)
        {
            New("碎片" + i, 0, 0, vat.transform).AddComponent<Rigidbody2D>();
        }
        GameObject barrel = Prefab<飞桶>("破木桶").gameObject;
        粪便 dung = Prefab<粪便>("破牛粪");
        // s粪便 starts inactive as a child of the dung prefab, so every clone of 破牛粪 carries its own
        // inactive copy.
        dung.s粪便 = New("s粪便", 0, 0, dung.transform, false);
        // The targets stand left to right at x 5, 9 and 13, each getting its own broken prefab.
        hand.所有物品 = new List<目标物>
        {
            Target("水缸", 5, -3, vat), Target("木桶", 9, -2, barrel), Target("牛粪", 13, -1, dung.gameObject),
        };
        // 屏粪 is an inactive root object assigned to the third target, 牛粪, at index 2.
        hand.所有物品[2].屏粪 = New("屏粪", 0, 0, null, false);
    }

    static void LevelThree()
    {
        GameObject center = New("GameCenter3");
        center.AddComponent<AudioSource>().clip = new AudioClip { name = "收钱" };
        GameCenter3 game = center.AddComponent<GameCenter3>();
        game.Hand = New("递红包的手");
        game.Hand.transform.localPosition = new Vector3(-5.95f, 0.09f, -7.23f);
        New("红包", 0.2f, 0, game.Hand.transform);
        New("量点", 0, 0, game.Hand.transform);
        // Her hand lies 0.3 past the end of the hand's path, on its line.
        game.Woman = New("大妹", -1.5f, 0.5f);
        game.Woman.AddComponent<Animator>();
        game.Woman.AddComponent<大妹>();
        // As a child, the hand's world point is (-1.5 - 0.913, 0.5 + 0.114) = (-2.413, 0.614).
        New("大妹的手", -0.913f, 0.114f, game.Woman.transform);
        game.完美 = Prefab<完美>("完美").gameObject;
        // Clones copy the Transform fields, so each Instantiate of 完美 also starts at scale 0.1.
        game.完美.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        // 钱 is inactive, so its 钱数 label is not shown and not found until 钱 is activated.
        game.钱 = New("钱", 0, 0, null, false);
        Label("钱数", game.钱.transform);
    }

    static void LevelFour()
    {
        AudioCenter audio = New("AudioCenter").AddComponent<AudioCenter>();
        audio.Audios = new List<AudioClip> { new AudioClip { name = "7600" } };
        GameObject broom = New("扫把", -6, 2);
        // -6 is stored as 354.
        broom.transform.localEulerAngles = new Vector3(0, 0, -6);
        New("出口", 1, -1, broom.transform);
        扫把 sweeper = broom.AddComponent<扫把>();
        sweeper.audioSource = broom.AddComponent<AudioSource>();
        sweeper.audioSource.clip = new AudioClip { name = "音乐" };
        // The four rubbish prefabs come first and 福 comes last, at index 4.
        sweeper.rabish = new[] { "瓜子皮", "果皮", "纸屑", "鞭炮屑" }.Select(name => Prefab<rubbish>(name).gameObject)
            .Append(Prefab<福>("福").gameObject).ToList();
        // These are 110 times, 0.5 seconds apart: 1, 1.5, 2, … up to 1 + 109 × 0.5 = 55.5.
        sweeper.出现时间 = Enumerable.Range(0, 110).Select(i => 1 + i * 0.5f).ToList();
        GameObject foot = New("脚", 4, -2);
        foot.AddComponent<SpriteRenderer>();
        jiao kicker = foot.AddComponent<jiao>();
        // Index 0 is 脚 and index 1 is 踢. The renderer's sprite starts null, so "show" prints no
        // sprite for the foot until a script sets one.
        kicker.state = new List<Sprite> { new Sprite { name = "脚" }, new Sprite { name = "踢" } };
        kicker.highscore = Label("分数");
        // The 总分 label starts inactive.
        kicker.EndScore = Label("总分", null, false);
        kicker.showscore = Prefab("加分");
        kicker.AC = audio;
        // 落点 and 踢点 share the local offset (0, 0.5), putting both at world (4, -1.5).
        New("落点", 0, 0.5f, foot.transform);
        New("踢点", 0, 0.5f, foot.transform);
        New("垃圾桶", 8, 3);
    }

    static 目标物 Target(string name, float x, float y, GameObject broken)
    {
        目标物 target = New(name, x, y).AddComponent<目标物>();
        target.破坏的样子 = broken;
        return target;
    }

    static GameObject Prefab(string name)
    {
        // New first adds the object to the scene's roots; Host.Prefab then removes it again.
        GameObject prefab = New(name);
        Host.Prefab(prefab);
        return prefab;
    }

    static T Prefab<T>(string name) where T : Component => Prefab(name).AddComponent<T>();

    /// <summary>A menu panel, inactive, whose child <paramref name="slot"/> holds the time Text.</summary>
    static void Panel(Transform menu, string name, int slot)
    {
        Transform panel = New(name, 0, 0, menu, false).transform;
        for (int i = 0; i < slot; i++)
        {
            New("按钮" + i, 0, 0, panel);
        }
        Label("时间", New("时间框", 0, 0, panel).transform);
    }

    /// <summary>A thigh resting at -50 whose grandchild, the lower leg, is a trigger with leg.</summary>
    static void Leg(Transform boy, string name, bool left)
    {
        GameObject thigh = New(name, 0, 0.5f, boy);
        thigh.transform.localEulerAngles = new Vector3(0, 0, -50);
        // The chain is thigh → 膝 → 小腿. While the boy stands on ground, the engine sends each leg's
        // trigger OnTriggerStay2D.
        GameObject shin = New("小腿", 0, 0, New("膝", 0, -0.3f, thigh.transform).transform);
        shin.AddComponent<Collider2D>().isTrigger = true;
        shin.AddComponent<leg>().left = left;
    }

    static Text Label(string name, Transform parent = null, bool active = true) =>
        Place(new GameObject(name, typeof(RectTransform), typeof(Text)), 0, 0, parent, active).GetComponent<Text>();

    static GameObject New(string name, float x = 0, float y = 0, Transform parent = null, bool active = true) =>
        Place(new GameObject(name), x, y, parent, active);

    static GameObject Place(GameObject g, float x, float y, Transform parent, bool active)
    {
        // Parenting comes first, and the position is then written as localPosition, so x and y are
        // offsets from the parent.
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        // An inactive object gets no Start or Update until it, and all its ancestors, are active.
        g.SetActive(active);
        return g;
    }
}
