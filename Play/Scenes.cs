/*
 * Builds each scene's objects when the engine runs the builder registered under that scene's name,
 * and keeps the scripts and images in static fields so Program and the tests can call and read
 * them. Each build overwrites those fields, so references kept from an earlier load point at
 * objects no longer in the scene. Private fields are filled by name through Set. Prefabs are kept
 * out of the scene for Instantiate to copy.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three scenes that the scripts load by name, built in code as the engine's scene files hold
/// them, with private [SerializeField] fields filled as the engine fills them. Art is a blank
/// placeholder: each sprite is a blank one with a name, each clip is named after its field.
/// </summary>
public static class Scenes
{
    public static TitleButton Title;
    public static TurnController Controller;
    public static Click Click;
    public static Botton Botton;
    public static Rocks Rocks;
    public static GameObject[] Pieces, Plates;
    public static Image Turns, Players, Winner;
    public static Image[] HP, MP;
    public static ClearButton Clear;

    /// <summary>
    /// Only records the builders; nothing is built until a scene is loaded and a frame ends.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("TitleScene", BuildTitle);
        Engine.AddScene("GameScene", BuildGame);
        Engine.AddScene("ClearScene", BuildClear);
    }

    static void BuildTitle()
    {
        var title = new GameObject("Title");
        title.AddComponent<AudioSource>();
        Title = title.AddComponent<TitleButton>();
        Title.BGM1 = Clip("BGM1");
        Title.OP = Clip("OP");
    }

    static void BuildGame()
    {
        var controller = new GameObject("TurnController");
        Controller = controller.AddComponent<TurnController>();
        Controller.AttackColider = Prefab("AttackTile", true);
        // Set on the prefab because Instantiate copies the tag to each clone.
        Controller.AttackColider.tag = "AttackTile";
        Controller.Main = Clip("Main");
        Controller.ED = Clip("ED");
        Controller.turn = 1;
        Click = controller.AddComponent<Click>();
        controller.AddComponent<AudioSource>();
        // Turns starts on index 1, MOVE, and Players starts on 1P.
        var turn = Sprites("ATTACK", "MOVE");
        var player = Sprites("1P", "2P", "3P", "4P");
        Set(Click, "turncontroller", Controller);
        Set(Click, "Turns", Turns = NewImage("Turns", turn[1]));
        Set(Click, "Players", Players = NewImage("Players", player[0]));
        Set(Click, "turn", turn);
        Set(Click, "player", player);
        // No collider, so cantMove clones are skipped by Collide and by Physics2D.Raycast: a
        // marker cannot be clicked or collide.
        Set(Click, "cantMove", Prefab("cantMove", false));
        Click.beep = Clip("beep");

        var botton = new GameObject("Botton");
        Botton = botton.AddComponent<Botton>();
        Rocks = botton.AddComponent<Rocks>();
        Set(Rocks, "Rock", Prefab("Rock", true));

        Pieces = new GameObject[4];
        Plates = new GameObject[4];
        HP = new Image[4];
        MP = new Image[4];
        // Four pieces, plates and indicators are built whatever the player count; the names
        // Player1 to Player4 and Text1 to Text4 double as the Click field names they are set into.
        for (int i = 0; i < 4; i++)
        {
            Plates[i] = new GameObject("Text" + (i + 1));
            Plates[i].AddComponent<Animator>();
            Set(Click, Plates[i].name, Plates[i]);

            // Off the board until Click.Start puts the pieces in play on their start tiles.
            Pieces[i] = new GameObject("Player" + (i + 1));
            Pieces[i].transform.position = new Vector3(-5, -5, 0);
            // The box lets the piece be hit by click rays and collide with other boxes.
            Pieces[i].AddComponent<BoxCollider2D>();
            Pieces[i].AddComponent<AudioSource>();
            var attack = Pieces[i].AddComponent<Attack>();
            attack.PlayerNumber = i;
            attack.Hp = 5;
            attack.attack = Clip("attack");
            Set(attack, "PlayerText", Plates[i]);
            Set(attack, "PLHP", HP[i] = NewImage($"PL{i + 1}HP", null));
            // Numbers(5) gives sprites named "0" to "5", so index n holds the name n that the
            // screen prints.
            Set(attack, "NUM", Numbers(5));
            Set(Click, Pieces[i].name, Pieces[i]);

            Set(Botton, $"PL{i + 1}MP", MP[i] = NewImage($"PL{i + 1}MP", null));
            // Eleven sprites, "0" to "10", for the energy numbers.
            Set(Botton, $"PL{i + 1}NUM", Numbers(10));
        }
        Plates[0].AddComponent<NeonAnimation>();
        Plates[1].AddComponent<PL2>();
        Plates[2].AddComponent<PL3>();
        Plates[3].AddComponent<PL4>();
        var hud = new GameObject("UI");
        hud.AddComponent<Animator>();
        hud.AddComponent<UII>();

        var ground = new GameObject("Ground").AddComponent<Ground>();
        Set(ground, "_tile", Prefab("Tile", true));
    }

    static void BuildClear()
    {
        var clear = new GameObject("Clear");
        clear.AddComponent<AudioSource>();
        Clear = clear.AddComponent<ClearButton>();
        Clear.OP = Clip("OP");
        Clear.ED = Clip("ED");
        Set(Clear, "Players", Sprites("1P", "2P", "3P", "4P"));
        Set(Clear, "Winner", Winner = NewImage("Winner", null));
    }

    /// <summary>
    /// Engine.Prefab takes the object out of the scene, so it gets no Start or Update and Live
    /// never returns it; only its clones play.
    /// </summary>
    static GameObject Prefab(string name, bool collider)
    {
        var prefab = Engine.Prefab(name);
        if (collider)
            prefab.AddComponent<BoxCollider2D>();
        return prefab;
    }

    static Image NewImage(string name, Sprite sprite)
    {
        var image = new GameObject(name).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();
    static Sprite[] Numbers(int max) => Sprites(Enumerable.Range(0, max + 1).Select(n => n.ToString()).ToArray());
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// GetField with these flags finds private fields declared on the script's own type, but not
    /// private ones of a base class; a name that matches nothing gives null, and SetValue then
    /// throws a NullReferenceException.
    /// </summary>
    static void Set(object script, string field, object value)
        => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
}
