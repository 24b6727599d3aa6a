// The start: does the engine's part and no more. It builds the scene the scripts expect (objects,
// prefabs, inspector values, blank placeholder art and sounds), runs frames, plays a player's touches
// and button presses, and prints what the scripts show.
// dotnet run --project example -- menu NAME | match | offline
using System;
using System.Linq;
using Barebones.MasterServer;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Makes an object holding only its transform, places it, hangs it under parent when one is
    /// given, and returns the added T.
    /// </summary>
    static T Add<T>(string name, Vector3 position = default, Transform parent = null) where T : Component, new()
    {
        GameObject g = new GameObject(name);
        g.transform.position = position;
        g.transform.parent = parent;
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Blank sprites named after their index: Art("skin", 3) gives skin0, skin1 and skin2.
    /// </summary>
    static Sprite[] Art(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    /// <summary>
    /// Returns the object rather than the collider, so a caller can still set its layer or parent,
    /// as the rock in Offline and the crowd in Match do.
    /// </summary>
    static GameObject Collider(string name, string tag, Vector3 position, float radius)
    {
        CircleCollider2D c = Add<CircleCollider2D>(name, position);
        c.radius = radius;
        c.gameObject.tag = tag;
        return c.gameObject;
    }

    // A crowd's figure, with its corpse that fades out in 2 s.
    static GameObject Figure()
    {
        DestroyAfterTime corpse = Add<DestroyAfterTime>("corpse");
        corpse.time = 2f;
        corpse.sprite = corpse.gameObject.AddComponent<SpriteRenderer>();
        Citizen figure = Add<Citizen>("citizen");
        figure.sprite = figure.gameObject.AddComponent<SpriteRenderer>();
        figure.anim = figure.gameObject.AddComponent<Animator>();
        figure.speed = 1f;
        figure.fx = Art("fx", 2);
        // As a prefab the corpse stays out of the scene and never runs. A cloned figure's Corpse
        // still points at this prefab, because Clone remaps only references inside the copied
        // hierarchy.
        figure.Corpse = Host.Prefab(corpse.gameObject);
        return Host.Prefab(figure.gameObject);
    }

    // The menu: FastConnect with its panels, the "Ad" object, the full-game check, the leaderboard,
    // and the master server with one room of this build's version, as a game server registers it.
    public static FastConnect Menu()
    {
        // Reset empties the object list and stops the master server, so it must come before
        // anything is built and before Running is set below.
        Host.Reset();
        FastConnect menu = Add<FastConnect>("FastConnect");
        menu.menu = new GameObject("Menu");
        menu.skins = new GameObject("Skins");
        // Objects under an inactive parent are left out of the host's Scene, so Find and the frame
        // loop skip the skins panel and its preview until it is shown.
        menu.skins.SetActive(false);
        menu.NameField = Add<InputField>("NameField", default, menu.menu.transform);
        menu.playbutton = Add<Button>("Play", default, menu.menu.transform);
        menu.Info = Add<Text>("Info");
        menu.Info.gameObject.SetActive(false);
        menu.coins_text = Add<Text>("Coins");
        menu.sikn_sprite = Art("skin", 3);
        menu.image_skin = new[] { Add<Image>("Preview", default, menu.menu.transform), Add<Image>("Preview", default, menu.skins.transform), Add<Image>("Preview") };
        Add<Ad>("Ad");
        Add<in_app>("in_app");
        Add<leaderboard>("leaderboard");
        MasterServer.Running = true;
        // Players starts at 0 of MaxPlayers 10, so Rooms.GetAccess grants a place instead of
        // answering "Room is full". The "v" property comes from Application.version, so it matches
        // this build.
        MasterServer.Rooms.Add(new GameInfoPacket { Id = 1, MaxPlayers = 10, Address = "localhost:7777", Properties = { ["v"] = Application.version } });
        return menu;
    }

    // The match: the network manager with its prefabs and bot names, the game GUI, the "Ad" object,
    // recruits and spear pickups spread around, and a rock.
    public static NetworkManagerSample Match()
    {
        Host.Reset();
        GameGUI gui = Add<GameGUI>("GUI");
        gui.LosePlace = Add<Text>("place");
        gui.GiveBlood = Add<Text>("blood");
        gui.DestroyName = Add<Text>("destroyname");
        // The order is Win, Lose, Blood; index 2 gets the "dloodtext" child below. All three start
        // hidden, so Main's print lists only the panels the game turns on.
        gui.GUIs = new[] { new GameObject("Win"), new GameObject("Lose"), new GameObject("Blood") };
        foreach (GameObject panel in gui.GUIs) panel.SetActive(false);
        Add<Text>("dloodtext", default, gui.GUIs[2].transform);
        Add<Ad>("Ad");

        Hasta spear = Add<Hasta>("hasta");
        spear.speed = 4f;
        spear.gameObject.AddComponent<SpriteRenderer>();
        Bot bot = Add<Bot>("bot");
        // Main collects bots by this tag, and CheckToWin and RpcApplyAttack count the crowds still
        // standing with it.
        bot.gameObject.tag = "Bot";
        bot.gameObject.AddComponent<Rigidbody2D>();
        bot.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
        bot.CanMove = true;
        bot.Banner_Sprite = Art("banner", 4);
        bot.sold_pref = Figure();
        bot.hasta_pref = Host.Prefab(spear.gameObject);
        bot.hit_clip = bot.add_clip = bot.hasta_clip = bot.walk_clip = new AudioClip { name = "clip", length = 0.5f };
        Add<TextMesh>("text", default, bot.transform).gameObject.AddComponent<MeshRenderer>();
        TextMesh label = Add<TextMesh>("name", default, bot.transform);
        label.gameObject.AddComponent<MeshRenderer>();
        LayerText layer = label.gameObject.AddComponent<LayerText>();
        layer.SortLayer = 1000;
        layer.SortingLayerID = 1;
        Add<SpriteRenderer>("shadow", default, bot.transform);
        Add<SpriteRenderer>("banner", default, bot.transform);

        PlayerConnectionObject player = Add<PlayerConnectionObject>("player");
        // RpcApplyAttack lowers this count; at 0 or below it untags the "Player" child made next
        // and shows the Lose panel.
        player.Count = 30;
        Collider("crowd", "Player", default, 0.6f).transform.parent = player.transform;

        NetworkManagerSample manager = Add<NetworkManagerSample>("NetworkManager");
        manager.playerPrefab = Host.Prefab(player.gameObject);
        // Both templates stay out of the scene, so Main's tag search finds only the bots
        // OnStartServer spawns, one per name in BotNames.
        manager.bot_pref = Host.Prefab(bot.gameObject);
        manager.BotNames = new[] { "Red", "Blue", "Green", "Gold" };
        // Reset reseeded Random with 1, so the 60 recruits and the 8 spears land on the same spots
        // every run.
        for (int i = 0; i < 60; i++) Collider("recruit", "Mob", new Vector3(UnityEngine.Random.Range(-6f, 6f), UnityEngine.Random.Range(-6f, 6f)), 0.1f);
        for (int i = 0; i < 8; i++) Collider("spear", "Hasta", new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f)), 0.1f);
        Collider("rock", "Untagged", new Vector3(0f, 8f), 1f);
        return manager;
    }

    // Offline: the spawner with Game, three recruits named "mob" to the right and a rock on layer 8
    // beyond them.
    public static Game Offline()
    {
        Host.Reset();
        Rigidbody2D area = Add<Rigidbody2D>("area");
        area.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        Game game = Add<Game>("spawner", new Vector3(0f, 0f, -5f));
        game.area_pref = Host.Prefab(area.gameObject);
        game.sold_pref = Figure();
        game.InGame = game.CanMove = true;
        // 1 << 8 is 256, the bit for layer 8, which only the rock below is put on.
        game.mask = 1 << 8;
        // The mobs sit at x = 1.5, 2.5 and 3.5 with radius 0.1, so the last edge is at 3.6; the
        // rock at 4.6 with radius 0.3 begins at 4.3, past them.
        for (int i = 1; i <= 3; i++) Collider("mob", "Untagged", new Vector3(i + 0.5f, 0f), 0.1f);
        Collider("rock", "Untagged", new Vector3(4.6f, 0f), 0.3f).layer = 8;
        return game;
    }

    // Plays one finger: down at from, dragged to to, held, then lifted.
    public static void Swipe(Vector2 from, Vector2 to, float held, Action afterFrame = null)
    {
        // One Began frame, then round(held / 0.02) Moved frames with afterFrame after each (250
        // for held = 5), one Ended frame, and then no touches.
        Input.touches = new[] { new Touch { position = from, phase = TouchPhase.Began } };
        Host.Frame();
        Input.touches = new[] { new Touch { position = to, phase = TouchPhase.Moved } };
        Host.Run(held, afterFrame);
        Input.touches = new[] { new Touch { position = to, phase = TouchPhase.Ended } };
        Host.Frame();
        // Emptying the touches keeps later frames from seeing the Ended touch again.
        Input.touches = new Touch[0];
    }
}

public static class Program
{
    /// <summary>
    /// The last printed state, and the earliest game time at which Print samples again.
    /// </summary>
    static string shown;
    static float next;

    // Prints the scene's state when it has changed, looked at every `every` seconds of game time.
    static void Print(Func<string> state, float every = 0f)
    {
        // The 1e-4 margin lets a check due at 1.50 s pass even when the frame's float time comes
        // out a hair below it.
        if (Time.time + 1e-4f < next) return;
        string now = state();
        // An unchanged state leaves next alone, so it is sampled every frame until it changes;
        // with every = 1, a print at 2.00 s holds off the next check until 3.00 s.
        if (now == shown) return;
        next = Time.time + every;
        shown = now;
        Console.WriteLine($"{Time.time,6:F2}s  {shown}");
    }

    public static void Main(string[] args)
    {
        switch (args.FirstOrDefault())
        {
            case "menu":
                FastConnect menu = Scenes.Menu();
                Func<string> screen = () => $"name '{menu.NameField.text}'  coins {menu.coins_text.text}  play button {(menu.playbutton.interactable ? "on" : "off")}"
                    + (menu.Info.gameObject.activeSelf ? $"  info '{menu.Info.text}'" : "");
                // One frame first, so the menu's scripts have had Start before the first print.
                Host.Frame();
                Print(screen);
                string name = args.ElementAtOrDefault(1) ?? "";
                // No UI events run here, so the name is put in the field and passed to ChangeName
                // directly, and Play stands in for a click.
                menu.NameField.text = name;
                menu.ChangeName(name);
                menu.Play();
                // 4 s is 200 frames, each followed by a print if the screen changed.
                Host.Run(4f, () => Print(screen));
                break;
            case "match":
                NetworkManagerSample manager = Scenes.Match();
                manager.StartHost();
                // The array is collected once after the host starts. A destroyed bot keeps its
                // slot but compares equal to null through Object's ==, so it shows as fallen.
                Bot[] bots = GameObject.FindGameObjectsWithTag("Bot").Select(b => b.GetComponent<Bot>()).ToArray();
                PlayerConnectionObject player = GameObject.Find("player(Clone)").GetComponent<PlayerConnectionObject>();
                GameGUI gui = GameObject.Find("GUI").GetComponent<GameGUI>();
                // 60 s is 3000 frames; after each change the state is checked again no sooner than
                // one game second later.
                Host.Run(60f, () => Print(() => string.Join("  ", bots.Select(b => $"{b.Name} {(b == null ? "fallen" : b.citizen.Count.ToString())}"))
                    + $"  | player {player.Count}  | panels: {string.Join(",", gui.GUIs.Where(p => p.activeSelf).Select(p => p.name))}", 1f));
                break;
            case "offline":
                Game game = Scenes.Offline();
                // One frame first, so each script's Start has run before the crowd is read.
                Host.Frame();
                Func<string> crowd = () => $"area {game.Area.position}  figures {game.citizen.Count}  walking {game.citizen.Count(c => c.move)}"
                    + $"  obstacle {game.Obstacle}  facing {(game.citizen[0].sprite.flipX ? "left" : "right")}";
                // A 100-pixel drag to the right, held for 5 s (250 frames), then 1.5 s more (75
                // frames) after the finger lifts.
                Scenes.Swipe(new Vector2(100f, 300f), new Vector2(200f, 300f), 5f, () => Print(crowd, 1f));
                Host.Run(1.5f, () => Print(crowd, 1f));
                break;
            default:
                Console.WriteLine("usage: dotnet run --project example -- menu NAME | match | offline");
                break;
        }
    }
}
