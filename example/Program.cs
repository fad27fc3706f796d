// The start: it does the engine's part. It registers the scenes, whose builders create the objects
// each scene would hold, loads MainMenu, then runs frames and feeds touches and button clicks read
// from standard input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game registers one builder per scene, and when the engine loads a scene that builder creates its
/// objects, wires the scripts' fields and button listeners to them and lays out the playfield used
/// by the menu and the levels alike. Main calls Start once: Start resets the engine, queues
/// MainMenu and runs a frame, so the load and the scripts' Awake and Start happen. After that,
/// Command runs each input line. A command feeds a touch, clicks a named button, runs frames for
/// some seconds or prints the visible objects. Every command except wait ends with one frame.
/// </summary>
public static class Game
{
    /// <summary>Scenes in build order, with the enemies and characters LevelSpecifiDetails counts for each.</summary>
    static readonly (string scene, int enemies, int characters)[] Scenes =
    {
        ("MainMenu", 4, 1), ("L1", 3, 4), ("L@", 8, 4), ("L#", 5, 5), ("L$", 8, 4), ("L%", 7, 6), ("L^", 6, 5),
        ("L&", 8, 5), ("L8", 10, 7), ("L(", 3, 6), ("L)", 5, 5), ("L_-", 7, 7), ("L+=", 5, 7),
    };

    /// <summary>
    /// Names are used in turn and wrap after five, so with seven characters the sixth and seventh
    /// are Player and WaterPlayer again.
    /// </summary>
    static readonly string[] Characters = { "Player", "WaterPlayer", "BombPlayer", "FortuneEmojiPlayer", "APlayer" };
    /// <summary>
    /// Only Theme is set to loop when these names fill the menu's AudioManager.
    /// </summary>
    static readonly string[] Sounds = { "Theme", "Launch", "Blast", "EnemyDeath", "Restart", "WaterSplash", "Magic", "Rewind" };

    static void Main()
    {
        Start();
        string line;
        // Quit sets quitRequested, so a command that quits ends the loop before another line is
        // read; end of input ends it too.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Start()
    {
        Engine.Reset();
        // A foreach variable is new on each pass, so each builder captures its own tuple; a
        // builder runs only when the engine loads its scene, after the unkept old objects are
        // destroyed.
        foreach (var s in Scenes)
            SceneManager.AddScene(s.scene, () => Build(s.scene, s.enemies, s.characters));
        // LoadScene only marks the scene pending; the settle at the start of this frame builds it
        // and wakes and starts its scripts.
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
    }

    /// <summary>Runs one command; each runs at least one frame, so that what it set off takes effect.</summary>
    public static void Command(string line)
    {
        // Removing empty entries lets extra spaces pass. A touch needs exactly four words: "touch
        // began 1.5 -2" gives phase Began at (1.5, -2), since the phase is parsed ignoring case.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 4 && w[0] == "touch" && Enum.TryParse(w[1], true, out TouchPhase phase) && Number(w[2], out float x) && Number(w[3], out float y))
            Input.Feed(phase, new Vector2(x, y));
        else if (w.Length > 1 && w[0] == "click")
        {
            // The name is cut from the trimmed line rather than taken from w, so a name with inner
            // spaces stays whole: "click Next Image" looks for "Next Image".
            string name = line.Trim().Substring("click".Length).Trim();
            // Find returns only an object active in the hierarchy, so a button under an inactive
            // panel is reported as missing rather than as unclickable.
            Button button = GameObject.Find(name)?.GetComponent<Button>();
            if (button == null)
                Console.WriteLine("No active button named " + name);
            else if (!button.Click())
                Console.WriteLine(name + " cannot be clicked now");
        }
        else if (w.Length == 2 && w[0] == "wait" && Number(w[1], out float seconds))
        {
            // Run does its own frames, at least one, and the return skips the extra frame: "wait
            // 1" runs 1 / 0.02 = 50 frames.
            Engine.Run(seconds);
            return;
        }
        else if (w.Length == 1 && w[0] == "show")
            Show();
        else
            Console.WriteLine("Unknown command: " + line);
        // This frame lets a fed touch reach Update and lets any destroy or scene load the command
        // set off take effect.
        Engine.Frame();
    }

    /// <summary>
    /// The invariant culture keeps the dot as decimal separator whatever the machine's locale, so
    /// 0.5 parses the same everywhere.
    /// </summary>
    static bool Number(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>Stands in for the screen.</summary>
    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        // Objects print in creation order; one under an inactive parent is skipped even when it is
        // active itself.
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            Text text = g.GetComponent<Text>();
            Button button = g.GetComponent<Button>();
            // The cast to Vector2 drops z, which Obj always sets to 0.
            Console.WriteLine($"  {g.name} [{g.tag}] {(Vector2)g.transform.position}"
                + (text == null ? "" : $" text \"{text.text}\"")
                + (button == null ? "" : button.clickable ? " clickable" : " not clickable"));
        }
    }

    /// <summary>
    /// Every scene gets a LevelSpecifiDetails object and a playfield. MainMenu adds the menu and
    /// one camera at x 0, while a level adds its UI and cameras and hands back its Rewind button
    /// for the rewinding objects.
    /// </summary>
    static void Build(string scene, int enemies, int characters)
    {
        Obj("LevelSpecifiDetails").AddComponent<LevelSpecifiDetails>();
        Button rewind = null;
        if (scene == "MainMenu")
        {
            Menu();
            Cam("Camera", 0f);
        }
        else
            rewind = Level(scene);
        Playfield(enemies, characters, rewind);
    }

    static void Menu()
    {
        AudioManager audio = Obj("AudioManager").AddComponent<AudioManager>();
        // Every sound gets full volume and pitch, and the clip carries the sound's name, which
        // AudioSource.Play prints.
        audio.sounds = Sounds.Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volumn = 1f, pitch = 1f, loop = n == "Theme" }).ToArray();

        MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();
        menu.myaudiomixer = new AudioMixer();
        menu.PlayPanel = Obj("PlayPanel");
        menu.SettingsPanel = Obj("SettingsPanel");
        // SettingsPanel alone of the menu panels starts inactive here.
        menu.SettingsPanel.SetActive(false);
        menu.ExitPanel = Obj("ExitPanel");
        menu.CreditsPanel = Obj("CreditsPanel");
        menu.PlayBut = Btn("Play", menu.PlayPress);
        menu.ExitBut = Btn("Exit", menu.ExitPress);
        menu.CreditBut = Btn("Credits", menu.CreditsPress);
        // Close and confirm buttons are children of their panel, so Find reaches them and they can
        // be clicked only while that panel is active.
        Btn("ClosePlay", menu.ClosePlayPanel_ButPress, menu.PlayPanel);
        Btn("CloseCredits", menu.CloseCreditPanel_ButPress, menu.CreditsPanel);
        Btn("No", menu.ResumePlay_ExitPanel_Press, menu.ExitPanel);
        Btn("Yes", menu.Exit_ExitPanel_Press, menu.ExitPanel);

        LevelSelector selector = Obj("LevelSelector").AddComponent<LevelSelector>();
        selector.anim = selector.gameObject.AddComponent<Animator>();
        // The twelve handlers are in level order, so Level1 to Level12 are bound by position, and
        // levelButton keeps that order.
        Action[] presses =
        {
            selector.One0001Pressed, selector.Two0010Pressed, selector.Three0011Pressed, selector.Four0100Pressed,
            selector.Five0101Pressed, selector.Six0110Pressed, selector.Seven0111Pressed, selector.Eight1000Pressed,
            selector.Nine1001Pressed, selector.Ten1010Pressed, selector.Eleven1001Pressed, selector.Twelve1100Pressed,
        };
        selector.levelButton = presses.Select((press, i) => Btn("Level" + (i + 1), press, menu.PlayPanel)).ToArray();

        // The engine fills a script's fields by name from the scene; DefaultDB has one Text a level.
        DefaultDB db = Obj("DefaultDB").AddComponent<DefaultDB>();
        // L1Star to L12Star are set by name through reflection; a name DefaultDB lacks makes
        // GetField return null and SetValue throw.
        for (int n = 1; n <= 12; n++)
            typeof(DefaultDB).GetField($"L{n}Star").SetValue(db, Obj($"L{n}Star", parent: menu.PlayPanel).AddComponent<Text>());
    }

    static Button Level(string scene)
    {
        // A level gets Score, InGameUi with its pause, exit and star panels, two cameras and a
        // skip button; L1 also gets its instruction panel.
        Obj("Score").AddComponent<Score>();
        InGameUi ui = Obj("InGameUi").AddComponent<InGameUi>();
        ui.PausePanel = Obj("PausePanel");
        ui.ExitPanel = Obj("ExitPanel");
        Btn("Pause", ui.PauseButPress);
        Btn("Resume", ui.Resume_PausePanel_Press, ui.PausePanel);
        Btn("Menu", ui.Menu_PausePanel_Press, ui.PausePanel);
        Btn("Exit", ui.Exit_PausePanel_Press, ui.PausePanel);
        Btn("No", ui.Resume_ExitPanel_Press, ui.ExitPanel);
        Btn("Yes", ui.Exit_ExitPanel_Press, ui.ExitPanel);
        ui.RestartBut = Btn("Restart", ui.RestartButPress);
        // Rewind gets no listener here; Playfield adds the first enemy's RewindBtn to it.
        ui.RewindBut = Btn("Rewind", null);
        ui.OneStarPannel = Obj("OneStarPanel");
        ui.TwoStarPannel = Obj("TwoStarPanel");
        ui.ThreeStarPannel = Obj("ThreeStarPanel");
        foreach (GameObject panel in new[] { ui.OneStarPannel, ui.TwoStarPannel, ui.ThreeStarPannel })
            Btn(panel.name.Replace("Panel", "Next"), ui.StarNextButPress, panel);

        // The close camera is built first, so that Camfoll takes its offset before CamToggle hides it.
        Camera close = Cam("CloseCamera", 2f);
        close.gameObject.AddComponent<Camfoll>();
        CamToggle toggle = Obj("CamToggle").AddComponent<CamToggle>();
        toggle.ZoomInCam = close;
        // Both cameras are tagged MainCamera, so Camera.main is the first active, enabled one in
        // creation order: the close camera whenever it is shown.
        toggle.ZoomOutcam = Cam("WideCamera", 0f);
        Btn("CameraToggle", toggle.CameraToggle);

        Btn("Skip", Obj("SkipButton").AddComponent<SkipButton>().skipButPress);
        // Only L1 gets the instruction panel and its LetsBegin button.
        if (scene == "L1")
        {
            InstructionL1 instructions = Obj("InstructionL1").AddComponent<InstructionL1>();
            instructions.inst_Pannel = Obj("Instructions");
            Btn("LetsBegin", instructions.LetsBeginPress, instructions.inst_Pannel);
        }
        return ui.RewindBut;
    }

    /// <summary>
    /// The hook, the chain of characters and what they can hit. With no gravity and some drag a shot
    /// flies, slows and ends: pulled left it runs through the row of enemies, pulled down-left it
    /// reaches the fire block, up-left the building block and right the explosive.
    /// </summary>
    static void Playfield(int enemies, int characters, Button rewind)
    {
        // The hook is kinematic, so Step never moves it, and every character's spring pulls toward
        // it at the origin.
        Rigidbody2D hook = Obj("Hook").AddComponent<Rigidbody2D>();
        hook.isKinematic = true;
        ParticleSystem playerDeath = Effect("PlayerDeathEffect"), enemyDeath = Effect("EnemyDeathEffect"), blast = Effect("BlastEffect");

        // There is one slot more than the count; the extra character, Last, ends the chain by
        // naming itself as its own next player.
        var shots = new slingshot[characters + 1];
        for (int i = 0; i <= characters; i++)
        {
            GameObject character = Obj(i < characters ? Characters[i % Characters.Length] : "Last", tag: "Player");
            // Only the first character starts active; the rest have no live body or collider until
            // something activates them.
            character.SetActive(i == 0);
            slingshot shot = shots[i] = character.AddComponent<slingshot>();
            shot.rb = Body(character, 0.5f);
            shot.rbHook = hook;
            shot.PlayerDeathEffect = playerDeath;
            shot.mytrailrenderer = character.AddComponent<TrailRenderer>();
            SpringJoint2D joint = character.AddComponent<SpringJoint2D>();
            joint.connectedBody = hook;
            // Frequency 2 gives a pull of (2·π·2)² × 0.02 ≈ 3.2 times the offset each step, so a
            // character 1 unit from the hook gains about 3.2 units/s toward it per frame.
            joint.frequency = 2f;
            // The check is by name, so every BombPlayer in the chain, and only it, gets its own
            // BombExplosion.
            if (character.name == "BombPlayer")
                character.AddComponent<BombExplosion>().DynamiteBlastEffect = blast;
        }
        shots[characters].nextplayer = shots[characters].gameObject;
        for (int i = 0; i < characters; i++)
        {
            shots[i].nextplayer = shots[i + 1].gameObject;
            // Each character gets an image object named after the one that follows, for example
            // NextWaterPlayerImage for Player; Last gets none.
            shots[i].NextPalyer_Image = Obj("Next" + shots[i + 1].name + "Image");
        }

        // Enemy n sits at x 3 + n, so the row starts at 4; ToArray makes the lazy Select run now,
        // so the enemies exist before the rewind wiring.
        var rewinding = Enumerable.Range(1, enemies).Select(n =>
        {
            GameObject enemy = Obj("Enemy" + n, 3f + n);
            Body(enemy, 0.3f);
            enemy.AddComponent<Killenemy>().EnemyDeathEffect = enemyDeath;
            return Rewinding(enemy, rewind);
        }).ToArray();
        // Only the first enemy's RewindBtn is wired to the button; in MainMenu rewind is null and
        // the call is skipped.
        rewind?.onClick.AddListener(rewinding[0].RewindBtn);

        GameObject stand = Obj("ExplosiveStand", -8f);
        // The explosive and its head, at x -8 and -8.6, are children of the stand and have no
        // Rigidbody2D, so Step never moves them.
        GameObject explosive = Obj("Explosive", -8f, parent: stand);
        explosive.AddComponent<CircleCollider2D>().radius = 0.4f;
        explosive.AddComponent<BombExplosion>().DynamiteBlastEffect = blast;
        Obj("ExploHeadEmpty", -8.6f, parent: stand).AddComponent<CircleCollider2D>().radius = 0.4f;

        GameObject fire = Obj("FireHeadEmpty", 5f, 5f);
        Body(fire, 0.5f);
        Rewinding(fire, rewind);
        // The fire head at (5, 5) and the brick at (5, -5) are movable bodies that rewind like the
        // enemies; the brick's parent BuildingBlock only groups it.
        GameObject part = Obj("Brick", 5f, -5f, Obj("BuildingBlock", 5f, -5f));
        Body(part, 0.5f);
        Rewinding(part, rewind);
    }

    static GameObject Obj(string name, float x = 0f, float y = 0f, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0f);
        // The position is set regardless of parent, since a parent here only groups and does not
        // move the child.
        g.transform.parent = parent?.transform;
        return g;
    }

    static Button Btn(string name, Action onClick, GameObject parent = null)
    {
        Button button = Obj(name, parent: parent).AddComponent<Button>();
        // With a null onClick the button has no listeners: a click on it still succeeds when
        // clickable but does nothing.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static Camera Cam(string name, float x) => Obj(name, x, tag: "MainCamera").AddComponent<Camera>();

    static ParticleSystem Effect(string name)
    {
        GameObject g = Obj(name);
        // Effect objects start inactive, so Find and Show pass them over.
        g.SetActive(false);
        return g.AddComponent<ParticleSystem>();
    }

    static Rigidbody2D Body(GameObject g, float radius)
    {
        g.AddComponent<CircleCollider2D>().radius = radius;
        Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
        // With no gravity and drag 2, each step divides velocity by 1 + 2 × 0.02 = 1.04, so about
        // 14% of a shot's speed is left after one second of frames.
        rb.gravityScale = 0f;
        rb.drag = 2f;
        return rb;
    }

    static RewindTime Rewinding(GameObject g, Button rewind)
    {
        RewindTime r = g.AddComponent<RewindTime>();
        // Every rewinding object holds the same button, or null in MainMenu.
        r.myRewindBtn = rewind;
        return r;
    }
}
