/*
 * Drives the whole game through text commands and frame steps, then checks scene objects,
 * PlayerPrefs, Time.timeScale and console output. GameTest gives every test a wiped save and a
 * freshly started game, plus helpers to send input (Run, Shot), spawn free bodies (Stone), switch
 * scenes (Load) and capture printed lines (Output, Count). Test parallelization is turned off for
 * the assembly because these tests share process-wide state: PlayerPrefs, the active scene,
 * Console.Out and the time scale. MenuTests covers the main menu and audio, LevelTests covers
 * per-level counts, stars and in-level menus, and ShotTests covers launching and the special
 * characters.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, from a clean save, in the example's main menu.</summary>
public abstract class GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. DeleteAll must
    /// come before Game.Start so that the menu reads an empty save, for example with only the first
    /// level unlocked.
    /// </summary>
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Game.Start();
    }

    /// <summary>
    /// Commands go to Game.Command one at a time, in the given order, for example "click Play",
    /// "touch moved -6 0" or "wait 0.2".
    /// </summary>
    protected static void Run(params string[] commands) => Array.ForEach(commands, Game.Command);

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame after the switch lets the new scene's objects exist before any Find call that
        // follows.
        Engine.Frame();
    }

    /// <summary>Drags the character from the hook to (x, y) and lets go.</summary>
    protected static void Shot(float x, float y) => Run("touch began 0 0", $"touch moved {x} {y}", $"touch ended {x} {y}");

    /// <summary>A small free body at the given point, moving up (positive) or down.</summary>
    protected static void Stone(Vector3 at, float speed)
    {
        var stone = new GameObject("Stone");
        stone.transform.position = at;
        stone.AddComponent<CircleCollider2D>().radius = 0.1f;
        Rigidbody2D body = stone.AddComponent<Rigidbody2D>();
        // With gravity off, the stone keeps the vertical speed it is given, so it strikes whatever
        // lies straight above or below its start point.
        body.gravityScale = 0f;
        body.velocity = new Vector2(0f, speed);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static string Output(Action action)
    {
        // Console.Out is swapped for a StringWriter only while the action runs. The finally block
        // puts the old writer back even if the action throws, so later tests do not write into
        // this buffer.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Splits on '\n' and trims each piece, so "\r\n" endings still match. For example, "Sound:
    /// Theme\r\nSound: Magic\r\n" counts 1 for "Sound: Theme".
    /// </summary>
    protected static int Count(string output, string line) => output.Split('\n').Count(l => l.Trim() == line);
}

public class MenuTests : GameTest
{
    [Fact]
    public void PlayCreditsAndExitOpenTheirPanelsAndCloseThem()
    {
        MainMenu menu = Find<MainMenu>();
        var buttons = new[] { menu.PlayBut, menu.ExitBut, menu.CreditBut };
        // Each tuple holds the button that opens a panel, the panel, and the button that closes it
        // (for Exit, the close button is "No"). While any panel is open, all three buttons must be
        // disabled. Each round ends with the buttons enabled again, which the next round's click
        // depends on.
        foreach (var (open, panel, close) in new[] { ("Play", menu.PlayPanel, "ClosePlay"), ("Credits", menu.CreditsPanel, "CloseCredits"), ("Exit", menu.ExitPanel, "No") })
        {
            Run("click " + open);
            Assert.True(panel.activeSelf);
            Assert.All(buttons, b => Assert.False(b.enabled));
            Run("click " + close);
            Assert.False(panel.activeSelf);
            Assert.All(buttons, b => Assert.True(b.enabled));
        }
        // "Yes" on the exit panel is the only path here that sets quitRequested.
        Run("click Exit", "click Yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void OnlyReachedLevelsCanBeChosenAndEachButtonLoadsItsLevel()
    {
        Run("click Play");
        // With a clean save, only the first of the 12 level buttons is interactable.
        Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, 11)), Find<LevelSelector>().levelButton.Select(b => b.interactable));

        PlayerPrefs.SetInt("levelReached", 12);
        string[] scenes = { "L1", "L@", "L#", "L$", "L%", "L^", "L&", "L8", "L(", "L)", "L_-", "L+=" };
        for (int n = 1; n <= 12; n++)
        {
            // Clicking a level loads its scene, so the game is restarted to get back to the menu
            // before each button is tried. Button LevelN must load scenes[N-1].
            Game.Start();
            Run("click Play", "click Level" + n);
            Assert.Equal(scenes[n - 1], SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void TheLevelListShowsEachLevelsSavedStars()
    {
        // Stars are saved as strings of asterisks under the key "L{n}Star". A level with nothing
        // saved (L2) shows empty text. Game.Start runs after the writes so the menu reads them.
        PlayerPrefs.SetString("L1Star", "*");
        PlayerPrefs.SetString("L12Star", "***");
        Game.Start();
        DefaultDB db = Find<DefaultDB>();
        Assert.Equal(("*", "", "***"), (db.L1Star.text, db.L2Star.text, db.L12Star.text));
    }

    [Fact]
    public void OneAudioManagerPlaysTheThemeOnceAndEachSoundThroughItsOwnSource()
    {
        // The constructor has already started the game once. Starting it again, entering a level
        // and going back to the menu must still print "Sound: Theme" only once and leave exactly
        // one AudioManager.
        string output = Output(() =>
        {
            Game.Start();
            Load("L@");
            Run("click Pause", "click Menu");
        });
        Assert.Equal(1, Count(output, "Sound: Theme"));
        Assert.Single(Engine.Objects, g => g.GetComponent<AudioManager>() != null);

        AudioManager audio = Find<AudioManager>();
        // Every sound has its own source, so the number of distinct sources equals the number of
        // sounds.
        Assert.Equal(audio.sounds.Length, audio.sounds.Select(s => s.source).Distinct().Count());
        // "\r" is stripped so the comparison holds with Windows line endings. An unknown name
        // prints "Sound not Found".
        Assert.Equal("Sound: Magic\nSound not Found\n", Output(() =>
        {
            audio.play("Magic");
            audio.play("Missing");
        }).Replace("\r", ""));
    }
}

public class LevelTests : GameTest
{
    [Theory]
    [InlineData("MainMenu", 4, 1, 1)]
    [InlineData("L1", 3, 4, 2)]
    [InlineData("L@", 8, 4, 3)]
    [InlineData("L#", 5, 5, 4)]
    [InlineData("L$", 8, 4, 5)]
    [InlineData("L%", 7, 6, 6)]
    [InlineData("L^", 6, 5, 7)]
    [InlineData("L&", 8, 5, 8)]
    [InlineData("L8", 10, 7, 9)]
    [InlineData("L(", 3, 6, 10)]
    [InlineData("L)", 5, 5, 11)]
    [InlineData("L_-", 7, 7, 12)]
    [InlineData("L+=", 5, 7, 13)]
    public void EachSceneSetsItsCounts(string scene, int enemies, int characters, int next)
    {
        // Each row gives the scene's expected EnemyCounter, PlayerCounter and NextLevel. For
        // example, "L@" expects 8 enemies, 4 characters and NextLevel 3.
        Load(scene);
        LevelSpecifiDetails details = Find<LevelSpecifiDetails>();
        Assert.Equal((enemies, characters, next), (details.EnemyCounter, details.PlayerCounter, details.NextLevel));
    }

    [Fact]
    public void KillingEveryEnemyShowsTheStarsAndRaisesTheLevelReached()
    {
        Load("L@");
        Shot(-3f, 0f);
        Run("wait 1");
        Assert.Equal(0, Find<LevelSpecifiDetails>().EnemyCounter);
        Assert.Null(GameObject.Find("Enemy8"));
        Assert.True(Find<InGameUi>().ThreeStarPannel.activeSelf);
        // The star key uses the build index, so "L@" (build index 2) saves under "L2Star".
        // levelReached becomes 3, matching that scene's NextLevel.
        Assert.Equal("***", PlayerPrefs.GetString("L2Star", ""));
        Assert.Equal(3, PlayerPrefs.GetInt("levelReached"));
    }

    [Fact]
    public void AnImpactOfExactly5Point5LeavesAnEnemyAliveAndTheLevelReachedNeverFalls()
    {
        // Setting levelReached to 12 first lets the end of the test check that finishing "L(",
        // whose NextLevel is 10, does not lower it.
        PlayerPrefs.SetInt("levelReached", 12);
        Load("L(");
        // Enemy3 is struck from above and below in the same step: it dies once.
        foreach (var (enemy, above, speed) in new[] { ("Enemy1", 1f, -5.5f), ("Enemy2", 1f, -5.51f), ("Enemy3", 1f, -6f), ("Enemy3", -1f, 6f) })
            Stone(GameObject.Find(enemy).transform.position + new Vector3(0f, above, 0f), speed);
        // Impact speeds are 5.5, 5.51 and 6, and Enemy3 is hit twice. Expected: Enemy1 survives,
        // Enemy2 dies, and Enemy3 dies once, which takes the counter from 3 to 1. Counting Enemy3
        // twice would give 0.
        Run("wait 0.2");
        Assert.NotNull(GameObject.Find("Enemy1"));
        Assert.Null(GameObject.Find("Enemy2"));
        Assert.Equal(1, Find<LevelSpecifiDetails>().EnemyCounter);

        // This shot finishes off Enemy1, the only enemy left.
        Shot(-3f, 0f);
        Run("wait 1");
        Assert.Equal(0, Find<LevelSpecifiDetails>().EnemyCounter);
        Assert.Equal(12, PlayerPrefs.GetInt("levelReached"));
    }

    [Theory]
    [InlineData("L1", 2, 3), InlineData("L1", 1, 2), InlineData("L1", 0, 1)]
    [InlineData("L@", 2, 3), InlineData("L@", 1, 2), InlineData("L@", 0, 1)]
    [InlineData("L#", 2, 3), InlineData("L#", 1, 2), InlineData("L#", 0, 2)]
    [InlineData("L$", 3, 3), InlineData("L$", 2, 2), InlineData("L$", 1, 1)]
    [InlineData("L%", 2, 3), InlineData("L%", 1, 2), InlineData("L%", 0, 1)]
    [InlineData("L^", 1, 3), InlineData("L^", 0, 2)]
    [InlineData("L&", 1, 3), InlineData("L&", 0, 2)]
    [InlineData("L8", 2, 3), InlineData("L8", 1, 2), InlineData("L8", 0, 1)]
    [InlineData("L(", 3, 3), InlineData("L(", 2, 2), InlineData("L(", 1, 1)]
    [InlineData("L)", 1, 3), InlineData("L)", 0, 2)]
    [InlineData("L_-", 5, 3), InlineData("L_-", 4, 2), InlineData("L_-", 3, 2), InlineData("L_-", 2, 1)]
    [InlineData("L+=", 2, 3), InlineData("L+=", 1, 2), InlineData("L+=", 0, 1)]
    public void TheCharactersLeftGiveEachLevelsStarsUnderItsOwnKey(string scene, int left, int stars)
    {
        Load(scene);
        // PlayerCounter is set directly, and CalStar must run before DisScore so the panels
        // reflect the new score. For example, on "L_-" 5 characters left give 3 stars, 4 or 3 give
        // 2, and 2 gives 1.
        Find<LevelSpecifiDetails>().PlayerCounter = left;
        Score score = Find<Score>();
        InGameUi ui = Find<InGameUi>();
        score.CalStar();
        ui.DisScore();
        Assert.Equal(stars, score.LevelScore);
        Assert.Equal(new string('*', stars), PlayerPrefs.GetString($"L{SceneManager.GetActiveScene().buildIndex}Star", ""));
        // Exactly one of the three star panels is active: the one matching the star count.
        Assert.Equal(new[] { stars == 1, stars == 2, stars == 3 }, new[] { ui.OneStarPannel, ui.TwoStarPannel, ui.ThreeStarPannel }.Select(p => p.activeSelf));
    }

    [Fact]
    public void TheInLevelMenuPausesResumesExitsRestartsAndGoesOn()
    {
        Load("L@");
        InGameUi ui = Find<InGameUi>();
        Run("click Pause");
        // Pausing sets timeScale to 0 and disables Restart and Rewind. Exit then swaps the pause
        // panel for the exit panel, and No followed by Resume restores all of them.
        Assert.Equal((0f, true, false, false), (Time.timeScale, ui.PausePanel.activeSelf, ui.RestartBut.enabled, ui.RewindBut.enabled));
        Run("click Exit");
        Assert.Equal((false, true), (ui.PausePanel.activeSelf, ui.ExitPanel.activeSelf));
        Run("click No", "click Resume");
        Assert.Equal((1f, false, false, true, true), (Time.timeScale, ui.PausePanel.activeSelf, ui.ExitPanel.activeSelf, ui.RestartBut.enabled, ui.RewindBut.enabled));

        // After the restart, the old reference compares equal to null through UnityEngine.Object's
        // == because that object was destroyed, while a new Player exists.
        GameObject first = GameObject.Find("Player");
        Run("click Restart");
        Assert.Equal("L@", SceneManager.GetActiveScene().name);
        Assert.True(first == null && GameObject.Find("Player") != null);

        // Forcing a score of 3 and redrawing shows the three-star panel, which makes ThreeStarNext
        // clickable. It leads from "L@" to "L#".
        Find<Score>().LevelScore = 3;
        Find<InGameUi>().DisScore();
        Run("click ThreeStarNext");
        Assert.Equal("L#", SceneManager.GetActiveScene().name);

        // Both ways back to the menu are left from a paused state, and each must put timeScale
        // back to 1.
        foreach (string[] exit in new[] { new[] { "click Pause", "click Menu" }, new[] { "click Pause", "click Exit", "click Yes" } })
        {
            Load("L@");
            Run(exit);
            Assert.Equal(("MainMenu", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        }
    }

    [Fact]
    public void ALevelOpensOnTheWideCameraAndTheCloseOneFollowsWithItsFirstOffset()
    {
        Load("L@");
        CamToggle toggle = Find<CamToggle>();
        Assert.Same(toggle.ZoomOutcam, Camera.main);
        Transform camera = toggle.ZoomInCam.transform, player = GameObject.Find("Player").transform;
        // The close camera's offset from the player is taken before the shot. After the player has
        // flown past x = 3, the offset must match within 1e-4, which shows the close camera tracks
        // the player.
        Vector2 offset = camera.position - player.position;
        Shot(-3f, 0f);
        Run("click CameraToggle", "wait 0.3");
        Assert.Same(toggle.ZoomInCam, Camera.main);
        Assert.True(player.position.x > 3f);
        Assert.True((offset - (Vector2)(camera.position - player.position)).magnitude < 1e-4f);

        Run("click CameraToggle");
        Assert.Same(toggle.ZoomOutcam, Camera.main);
    }

    [Fact]
    public void LevelOneOpensFrozenUntilLetsBegin()
    {
        Load("L1");
        GameObject panel = Find<InstructionL1>().inst_Pannel;
        // "L1" opens frozen at timeScale 0 with its instruction panel showing. LetsBegin hides the
        // panel and restores timeScale to 1.
        Assert.Equal((0f, true), (Time.timeScale, panel.activeSelf));
        Run("click LetsBegin");
        Assert.Equal((1f, false), (Time.timeScale, panel.activeSelf));
    }
}

public class ShotTests : GameTest
{
    [Fact]
    public void AShotIsHeldToThreeUnitsLaunchedAndEndsWhenItSlows()
    {
        Load("L@");
        slingshot shot = Find<slingshot>();
        // A touch at (3, 3) is not on the character, so nothing is grabbed. The later touch at (1,
        // 1) grabs it.
        Run("touch began 3 3");
        Assert.False(shot.touched);
        Run("touch ended 3 3", "touch began 1 1", "touch moved -6 0", "wait 0.02");
        Assert.True(shot.touched && shot.rb.isKinematic);
        // The drag to (-6, 0) is 6 units from the hook at the origin and is held to 3 units along
        // the same direction, giving (-3, 0). The body stays kinematic while it is held.
        Assert.Equal(new Vector2(-3f, 0f), shot.rb.position);

        Run("touch ended -6 0", "wait 0.2");
        // On release, the tag becomes UsedPlayer, the trail turns on and the spring joint turns
        // off.
        Assert.Equal(("UsedPlayer", true, false), (shot.gameObject.tag, shot.mytrailrenderer.enabled, shot.GetComponent<SpringJoint2D>().enabled));
        Assert.True(shot.rb.velocity.magnitude > 20f);

        Run("wait 3");
        // The character is destroyed once it slows down, yet its field is still readable on the
        // managed object: its last recorded speed lies between 0.85 and 0.9. The next character is
        // WaterPlayer, and PlayerCounter falls from 4 to 3.
        Assert.True(shot == null);
        Assert.InRange(shot.speed, 0.85f, 0.9f);
        Assert.Equal("WaterPlayer", GameObject.FindWithTag("Player").name);
        Assert.Equal(3, Find<LevelSpecifiDetails>().PlayerCounter);
    }

    [Fact]
    public void EachSpecialCharacterDoesItsOwnThing()
    {
        Load("L#");
        GameObject fire = GameObject.Find("FireHeadEmpty");
        // On "L#", the first character's shot leaves FireHeadEmpty standing. The same shot with
        // WaterPlayer then destroys it, after which BombPlayer is next with 3 characters left
        // (down from 5).
        Shot(-2.1f, -2.1f);
        Run("wait 2");
        Assert.True(fire != null);
        Assert.Equal("WaterPlayer", GameObject.FindWithTag("Player").name);

        Shot(-2.1f, -2.1f);
        Run("wait 2");
        Assert.True(fire == null);
        Assert.Equal(("BombPlayer", 3), (GameObject.FindWithTag("Player").name, Find<LevelSpecifiDetails>().PlayerCounter));

        // Skipping the bomb brings up a character whose upward shot removes Brick but leaves
        // BuildingBlock.
        Run("click Skip");
        Shot(-2.1f, 2.1f);
        Run("wait 2");
        Assert.Null(GameObject.Find("Brick"));
        Assert.NotNull(GameObject.Find("BuildingBlock"));

        Load("L#");
        float playerSpeed = LaunchSpeed();
        Run("click Skip");
        // Two stones hit the WaterPlayer in the same step: it is removed once.
        Stone(new Vector3(0f, 1f, 0f), -60f);
        Stone(new Vector3(0f, -1f, 0f), 60f);
        Run("wait 0.2");
        Assert.Equal(("BombPlayer", 3), (GameObject.FindWithTag("Player").name, Find<LevelSpecifiDetails>().PlayerCounter));

        Run("click Skip");
        Assert.DoesNotContain("Exception", Output(() =>
        {
            Shot(-1f, 0f);
            Run("wait 4");
        }));
        // The pull to (3, 0) that the first character launched from now gives this later character
        // less than half that speed.
        Assert.True(LaunchSpeed() < playerSpeed / 2f);
    }

    static float LaunchSpeed()
    {
        // The body is captured before the shot because the tag changes to UsedPlayer on release,
        // and FindWithTag("Player") would then return a different object.
        Rigidbody2D body = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();
        Shot(3f, 0f);
        Run("wait 0.3");
        return body.velocity.magnitude;
    }

    [Fact]
    public void ASlowBombAndAHitExplosiveBlowUpAndPushAllButCharacters()
    {
        Load("L#");
        GameObject stand = GameObject.Find("ExplosiveStand");
        Assert.True(stand != null);
        // This shot destroys ExplosiveStand and spawns a BlastEffect clone. The character's
        // vertical velocity stays 0, which shows the blast does not push characters.
        Shot(3f, 0f);
        Run("wait 1");
        Assert.True(stand == null);
        Assert.NotNull(GameObject.Find("BlastEffect(Clone)"));
        Rigidbody2D player = GameObject.FindWithTag("UsedPlayer").GetComponent<Rigidbody2D>();
        Assert.Equal(0f, player.velocity.y);

        // Two skips bring up the bomb. When it blows up it prints "Sound: Blast", leaves no
        // UsedPlayer behind, and lifts Enemy1.
        Run("click Skip", "click Skip");
        Transform enemy = GameObject.Find("Enemy1").transform;
        Vector3 before = enemy.position;
        Assert.Contains("Sound: Blast", Output(() =>
        {
            Shot(-1f, 0f);
            Run("wait 1");
        }));
        Assert.Null(GameObject.FindWithTag("UsedPlayer"));
        Assert.True(enemy.position.y > before.y);
    }

    [Fact]
    public void TheExplosionPushFallsOffWithDistanceAndTheUpliftDoesNot()
    {
        Rigidbody2D[] bodies = new[] { 1f, 2.5f, 5f, 6f }.Select(x =>
        {
            var g = new GameObject("Body");
            g.transform.position = new Vector3(x, 0f, 0f);
            Rigidbody2D body = g.AddComponent<Rigidbody2D>();
            // Bodies are placed at x = 1, 2.5, 5 and 6 from the blast at the origin, with radius
            // 5. The two nearer bodies get a horizontal push that shrinks with distance, and those
            // at 5 or beyond get none. Every body, even outside the radius, gains the same
            // vertical speed of 8 × fixedDeltaTime, checked to 4 decimals.
            body.CusAddExplosionForce(10f, new Vector3(0f, 0f, 0f), 5f, 1f);
            return body;
        }).ToArray();
        Assert.True(bodies[0].velocity.x > bodies[1].velocity.x && bodies[1].velocity.x > 0f);
        Assert.Equal(new[] { 0f, 0f }, bodies.Skip(2).Select(b => b.velocity.x));
        Assert.All(bodies, b => Assert.Equal(8f * Time.fixedDeltaTime, b.velocity.y, 4));
    }

    [Fact]
    public void RewindPlaysTheBodiesBackThenLetsPhysicsGoOn()
    {
        Load("L@");
        Transform enemy = GameObject.Find("Enemy1").transform;
        Vector3 start = enemy.position;
        // Three skips let the bomb's blast lift Enemy1 by more than 0.01.
        Run("click Skip", "click Skip", "click Skip", "wait 1");
        Assert.True(enemy.position.y > start.y + 0.01f);

        float moved = (enemy.position - start).magnitude;
        // After 2 seconds of rewind, the enemy must be back within a quarter of the distance it
        // had moved. At that point rewinding is still on and the body is not kinematic. 3.2
        // seconds later, rewinding has ended.
        Run("click Rewind", "wait 2");
        Assert.True((enemy.position - start).magnitude < moved / 4f);
        Assert.True(RewindTime.BtnActive && !enemy.GetComponent<Rigidbody2D>().isKinematic);
        Run("wait 3.2");
        Assert.False(RewindTime.BtnActive || enemy.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void SkipRemovesTheCharacterAtOnceAndTheLastRestartsTheLevel()
    {
        Load("L@");
        GameObject first = GameObject.FindWithTag("Player");
        Run("click Skip");
        // Skip removes the character immediately, with no wait.
        Assert.True(first == null);
        Assert.Equal(("WaterPlayer", 3), (GameObject.FindWithTag("Player").name, Find<LevelSpecifiDetails>().PlayerCounter));

        Run("click Skip");
        BombExplosion bomb = Find<BombExplosion>();
        // Skipping the bomb makes it explode right away: the blast sound plays, Exploded is set
        // and the object is destroyed.
        Assert.Contains("Sound: Blast", Output(() => Run("click Skip")));
        Assert.True(bomb.Exploded && bomb == null);

        // Skipping the last character restarts the level, bringing back the first character and
        // the full count of 4.
        Run("click Skip", "wait 0.1");
        Assert.Equal(("Player", 4), (GameObject.FindWithTag("Player").name, Find<LevelSpecifiDetails>().PlayerCounter));
    }
}
