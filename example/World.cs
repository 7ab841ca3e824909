// The host's part of the Unity engine for this game: the project's settings, the scenes Menu and
// world1 built in code (engine scene files are not written), and the keys of each frame read from
// standard input, one line a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class World
{
    /// <summary>
    /// Level number given to MainControl.LevelStart each time the level scene is built.
    /// </summary>
    public static int levelStart = 1;

    public static void Main(string[] args)
    {
        levelStart = args.Length > 0 ? int.Parse(args[0]) : 1;
        // Must run before Load: it fills the layer table and collision matrix and assigns
        // Engine.build, which Load calls.
        Settings();
        Engine.Load("Menu");
        int frame = 0;
        string line;
        // Each input line is one frame until standard input ends; an empty line still runs a frame
        // with no key held.
        while ((line = Console.ReadLine()) != null)
        {
            List<KeyCode> keys = new List<KeyCode>();
            // Words must match KeyCode names exactly; an unknown word is reported and skipped, and
            // the rest of the line still counts.
            foreach (string name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (Enum.TryParse(name, out KeyCode key))
                {
                    keys.Add(key);
                }
                else
                {
                    Console.WriteLine("unknown key " + name);
                }
            }
            // Keys replace the previous frame's, so the lines "UpArrow" then "UpArrow" give one
            // key-down and then a held key.
            Engine.Frame(keys.ToArray());
            string text = ++frame + " " + Engine.scene;
            foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
            {
                // Relies on Build giving each player a Rigidbody2D and an Animator on a child; the
                // Vector2 cast drops z.
                text += $" | {player.name} {(Vector2)player.transform.position} v {player.GetComponent<Rigidbody2D>().velocity} {player.GetComponentInChildren<Animator>().state}";
            }
            // Build makes a Main Camera first in every scene; with none active, Find returns null
            // and this line throws.
            Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
            Console.WriteLine(text + FormattableString.Invariant($" | camera {camera.transform.position} size {camera.orthographicSize:F2}"));
        }
        // Engine.objects is unfiltered, so the dump lists inactive objects too.
        foreach (GameObject o in Engine.objects)
        {
            SpriteRenderer look = o.GetComponent<SpriteRenderer>();
            AudioSource audio = o.GetComponent<AudioSource>();
            Console.WriteLine($"{o.name} {(o.activeSelf ? "active" : "inactive")} {LayerMask.names[o.layer]} {o.transform.position}"
                + (look == null ? "" : FormattableString.Invariant($" sprite {look.sprite?.name ?? "none"} alpha {look.material.GetColor("_Color").a:F1}"))
                + (audio == null ? "" : audio.isPlaying ? " audio playing" : " audio stopped"));
        }
    }

    // The project's settings: layers and which of them collide.
    public static void Settings()
    {
        // Build looks up each player's layer as its PlayersLights name plus Player, so these names
        // must match that enum.
        string[] players = { "RedPlayer", "GreenPlayer", "BluePlayer" };
        // Layers: 0 Default, 1 NoColors, 2 to 4 the players, then one per BlockColor name in enum
        // order.
        LayerMask.names = new[] { "Default", "NoColors" }.Concat(players).Concat(Enum.GetNames(typeof(Library.BlockColor))).ToArray();
        foreach (string player in players)
        {
            // Skipping Default keeps it colliding with every player.
            foreach (string layer in LayerMask.names.Skip(1))
            {
                // a block holds a player when its colours hold the player's own
                bool holds = !layer.EndsWith("Player") && layer.Contains(player.Replace("Player", ""));
                // RedPlayer against RedGreen finds Red and collides; against GreenBlue, NoColors
                // or another player layer it is ignored.
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(player), LayerMask.NameToLayer(layer), !holds);
            }
        }
        // Every Engine.Load, including a swap at the end of a frame, now calls Build with the
        // scene name.
        Engine.build = Build;
    }

    static void Build(string scene)
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(4, 2, -10);
        camera.orthographicSize = 6;
        if (scene == "Menu")
        {
            new GameObject("Menu").AddComponent<Menu>();
            return;
        }

        Library library = new GameObject("Library").AddComponent<Library>();
        library.moveSpeedSet = 5;
        library.jumpHeightSet = 7;
        library.moveAccSet = 20;
        library.moveLeftKeySet = KeyCode.LeftArrow;
        library.moveRightKeySet = KeyCode.RightArrow;
        library.jumpKeySet = KeyCode.UpArrow;
        library.noColors = "NoColors";
        library.colorLayers = Enum.GetNames(typeof(Library.BlockColor));
        // Sprite i is named after BlockColor i, so (int)BlockColor indexes it, as for
        // GreenBlueBlock below.
        library.colorBoxSprites = library.colorLayers.Select(name => new Sprite { name = name }).ToArray();
        library.sound = new AudioClip { name = "Music" };

        AnimationManager animations = new GameObject("AnimationManager").AddComponent<AnimationManager>();
        animations.MaxDist = 0.5f;
        Animator[] animators = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            MovmentControl.PlayersLights color = (MovmentControl.PlayersLights)i;
            // With the default 1 by 1 collider at (0, 0.5), the body's bottom rests on the floor
            // top at y 0, on level 1's start point.
            GameObject player = Make(color + "Player", 0, 0.5f, null);
            player.tag = "Player";
            player.layer = LayerMask.NameToLayer(color + "Player");
            player.AddComponent<MovmentControl>().avaterColor = color;
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<Collider2D>();
            GameObject look = Make(color + "Look", 0, 0.5f, player);
            look.AddComponent<SpriteRenderer>();
            animators[i] = look.AddComponent<Animator>();
            animators[i].Play("PlayerIdle");
        }
        animations.R = animators[0];
        animations.G = animators[1];
        animations.B = animators[2];

        // level 1: a spike, the button, the start point, steps that only some colours stand on, the end point on a platform
        LevelControl level1 = Level("Level1", 0, 14, 0.5f, new Vector3(4, 2, -10), 6);
        GameObject parent = level1.gameObject;
        // Spans x -8 to 12 with its top at y 0; on Default it holds every player.
        Box("Floor", 2, -0.5f, 20, 1, "Default", parent);
        GameObject spike = Box("Spike", -4, 0.25f, 1, 0.5f, "Default", parent);
        spike.tag = "Spike";
        spike.AddComponent<SpilkesScript>();
        // Spans x 5 to 7 on layer RedGreen: red and green players collide with it, and blue passes
        // through.
        ChangingColor block = Box("ColorBlock", 6, 0.5f, 2, 1, "RedGreen", parent).AddComponent<ChangingColor>();
        block.startColor = Library.BlockColor.RedGreen;
        Box("GreenBlueBlock", 10, 0.5f, 2, 1, "GreenBlue", parent).GetComponent<SpriteRenderer>().sprite = library.colorBoxSprites[(int)Library.BlockColor.GreenBlue];
        // On NoColors, which no player layer collides with, so players pass through it.
        ButtonPuller button = Box("Button", -2, 0.25f, 1, 0.5f, "NoColors", parent).AddComponent<ButtonPuller>();
        button.changes = new[] { new ChangeLog { changeThis = block, changeTo = Library.BlockColor.GreenBlue } };
        button.revert = new[] { new ChangeLog { changeThis = block, changeTo = Library.BlockColor.RedGreen } };
        button.isToActive = new[] { true, false, false };
        button.redius = 1.5f;
        // Spans x 12 to 16, carrying the floor on under level 1's end point at x 14.
        level1.MakeUnwalkable.Add(Box("Platform", 14, -0.5f, 4, 1, "Default", parent));
        level1.RemoveWhenEnd.Add(Box("Wall", 16.5f, 5, 1, 10, "Default", parent));

        // level 2, below: its start point under level 1's end point
        LevelControl level2 = Level("Level2", 14, 24, -9.5f, new Vector3(19, -6, -10), 5);
        level2.lastLevel = true;
        // Spans x 8 to 40 with its top at y -10, under level 2's start point at (14, -9.5), ten
        // units below level 1's end point.
        Box("Floor", 24, -10.5f, 32, 1, "Default", level2.gameObject);

        MainControl main = new GameObject("MainControl").AddComponent<MainControl>();
        main.levels = new[] { level1, level2 };
        main.mainCamera = camera;
        main.LevelStart = levelStart;
    }

    /// <summary>
    /// Makes a level tagged Level with StartPoint and EndPoint children at (startX, y) and (endX,
    /// y), radius 1, each linked to the level; the lists start empty for Build to fill.
    /// </summary>
    static LevelControl Level(string name, float startX, float endX, float y, Vector3 camera, float size)
    {
        LevelControl level = new GameObject(name) { tag = "Level" }.AddComponent<LevelControl>();
        level.CameraMoveTime = 1;
        level.camaraSettings = new CamaraData { postion = camera, size = size };
        level.RemoveWhenEnd = new List<GameObject>();
        level.MakeUnwalkable = new List<GameObject>();
        level.startPoint = Make("StartPoint", startX, y, level.gameObject);
        StartPoint start = level.startPoint.AddComponent<StartPoint>();
        start.myLevel = level;
        start.Radius = 1;
        EndPoint end = Make("EndPoint", endX, y, level.gameObject).AddComponent<EndPoint>();
        end.myLevel = level;
        end.Radius = 1;
        return level;
    }

    /// <summary>
    /// The position is a world position; a null parent makes a root object.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y);
        return o;
    }

    /// <summary>
    /// The collider is width by height centred on (x, y): height 1 at y -0.5 puts the top at 0.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, string layer, GameObject parent)
    {
        GameObject o = Make(name, x, y, parent);
        o.layer = LayerMask.NameToLayer(layer);
        o.AddComponent<Collider2D>().size = new Vector2(width, height);
        o.AddComponent<SpriteRenderer>();
        return o;
    }
}
