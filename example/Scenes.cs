/*
 * Builds each scene's objects in code and drives the frame loop for the host. Load empties the
 * engine, resets the platform and the pending level, and builds Home, Level or, for any other
 * name, Popup1. Run steps frames of 0.02 seconds. After any frame in which the game called
 * Application.LoadLevel, it loads that scene at once, so the rest of that Run plays the new scene.
 * Builders set fields right after AddComponent, which runs Awake first, so Awake cannot see those
 * fields but Start on the first frame can.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene files hold: Load builds the objects of the Home, Level or Popup1 scene; Run runs frames and loads
/// the scene that the game asks for with Application.LoadLevel. Placeholder art is blank.
/// </summary>
public static class Scenes
{
    public static string Current;

    public static void Load(string name)
    {
        Engine.Unload();
        Application.platform = RuntimePlatform.WindowsEditor;
        // Cleared here because Run checks it after every frame; if it stayed set, the same scene
        // would be rebuilt each frame.
        Application.LevelToLoad = null;
        Current = name;
        if (name == "Home") Home();
        else if (name == "Level") Level();
        else Popup1();
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(0.02f);
            if (Application.LevelToLoad != null) Load(Application.LevelToLoad);
        }
    }

    static GameObject New(string name, Component parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        return go;
    }

    static T Add<T>(string name, Component parent = null) where T : Component, new() => New(name, parent).AddComponent<T>();

    static void Sound()
    {
        var sound = Add<SoundController>("SoundController");
        sound.Effect = sound.gameObject.AddComponent<AudioSource>();
        sound.Step = sound.gameObject.AddComponent<AudioSource>();
        sound.Effects = new[] { "Click", "Bomb", "Gift", "Die" }.Select(n => new AudioClip { name = n }).ToArray();
    }

    static void Home()
    {
        Sound();
        var home = Add<HomePage>("HomePage");
        home.SoundOn = new Sprite { name = "SoundOn" };
        home.SoundOff = new Sprite { name = "SoundOff" };
        home.Sound = Add<Image>("Sound");
        home.gameObject.AddComponent<PopupQuit>().Popup = new GameObject("Popup");
        home.gameObject.AddComponent<ShowFullAds>();
    }

    /// <summary>A tagged object with a collider on the cell (row, col) of Map1Level1.</summary>
    static GameObject OnCell(string name, string tag, int row, int col)
    {
        var go = new GameObject(name) { tag = tag };
        // Matches the block that InitMap places on the same cell: row 1, col 5 gives (320, -64).
        go.transform.position = new Vector2(col * 64, -row * 64);
        go.AddComponent<Collider2D>();
        return go;
    }

    static void Level()
    {
        Sound();
        Add<GameBoard>("GameBoard");
        var player = Add<PlayerScript>("Player");
        player.Trans = player.transform;
        player.gameObject.AddComponent<Collider2D>();
        player.PlayerAni = Add<Animator>("Animation", player);
        New("Die", player);
        // Describe finds this child by name to report the shield, which starts off.
        New("Protect", player).SetActive(false);
        var game = Add<GameController>("GameController");
        game.Player = player;
        game.LifeText = Add<Text>("LifeText");
        game.Speed = 192;
        game.FreeId = 1;
        game.Life = 3;
        // Collecting adds 96 to NumSpeed, so Describe's speed goes from 192 to 192 + 96 / 3 = 224;
        // Life is left at 0, so the life count does not change.
        OnCell("Gift", "Gift", 1, 5).AddComponent<GiftScript>().Speed = 96;
        OnCell("Monster", "Monster", 3, 7);
        OnCell("Exit", "Finish", 5, 7);
        var warning = Add<WarningScript>("Warning");
        warning.View = warning.gameObject.AddComponent<Text>();
        // This Animator counts only a trigger named Show.
        warning.gameObject.AddComponent<Animator>().Parameters.Add("Show");
        var score = Add<TextMesh>("ScoreText", New("Score").transform);
        score.gameObject.AddComponent<TextScore>();
    }

    static void Popup1()
    {
        Add<GetData>("GetData");
        New("Contain");
        var item = Add<PopupItem>("PopupItem");
        item.NameText = Add<Text>("Name", item);
        item.DescriptionText = Add<Text>("Description", item);
        item.PointText = Add<Text>("Point", item);
        item.TimeText = Add<Text>("Time", item);
        item.IconImage = Add<RawImage>("Icon", item);
        // Takes the item and its texts out of the scene, so Describe counts only the copies made
        // from the prefab.
        Engine.Prefab("PopupItem", item.gameObject);
    }
}
