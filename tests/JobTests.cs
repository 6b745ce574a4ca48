using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job of the game, through the scenes that the example builds, then the rules they rest on.
public class JobTests
{
    /// <summary>
    /// The path climbs four directories from the build output directory. The file is read when the
    /// class is first used, so if it is missing, every test fails.
    /// </summary>
    static readonly string[] ExampleMaze = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "../../../../example/maze.txt"));
    // The monster spawns at the far end and comes down the corridor to the player.
    static readonly string[] Corridor = { "##################", "#P...............#", "##################" };
    // The player stands in a column of three cells, walled off from the monster's corridor.
    static readonly string[] Apart = { "##############", "#.############", "#P#..........#", "#.############", "##############" };
    /// <summary>
    /// Start replaces this writer, so the printed lines of earlier tests are not counted.
    /// </summary>
    static StringWriter Output;

    /// <summary>
    /// These properties look up the live singletons on each read, so after a new Start they point
    /// at the new scene's objects.
    /// </summary>
    static PlayerMovement Player { get { return PlayerMovement.Instance; } }
    static Monster Monster { get { return Game.Instance.Monsters[0]; } }
    static Animator Face { get { return PlayerAnimationController.Instance.GetComponent<Animator>(); } }

    /// <summary>
    /// Console is redirected before the scene is built, so lines printed during the build are
    /// captured; the sound test counts one ambience line at once. The fixed seed makes random
    /// choices repeat between runs. Debug mode is reset because one test turns it on.
    /// </summary>
    static void Start(string[] maze, int seed = 1) {
        Output = new StringWriter();
        System.Console.SetOut(Output);
        Game.isDebugMode = false;
        Random.seed = seed;
        Program.Maze = maze;
        Program.Start("mainscene");
    }

    // Plays frames until the condition holds, for at most that many seconds; tells whether it held.
    static bool Until(System.Func<bool> condition, float seconds) {
        // The condition is checked before each frame, so no frame is played if it already holds.
        // The final check lets a condition reached on the last frame count. With 1.1 seconds,
        // about eleven frames are played.
        for (float t = 0; t < seconds && !condition(); t += Engine.Step) {
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>
    /// Engine.Frame clears Keys after OnGUI, so this is one press lasting one frame, not a held
    /// key.
    /// </summary>
    static void Press(KeyCode key) {
        Engine.Keys.Add(key);
        Engine.Frame();
    }

    /// <summary>
    /// Only whole lines equal to the text are counted, unlike the Assert.Contains substring check
    /// used for the debug buttons.
    /// </summary>
    static int Count(string printed) {
        return Output.ToString().Split('\n').Count(line => line == printed);
    }

    [Fact]
    public void MapEditorLaysOutTheCellsOfTheMaze() {
        Start(ExampleMaze);
        Transform map = Map.Instance.transform;
        // One Cell is expected for each position of a 15 by 9 grid.
        Assert.Equal(15 * 9, map.gameObject.GetComponentsInChildren<Cell>().Length);
        Transform end = map.FindChild("cell_x13_z2");
        Assert.Equal(new Vector3(13, 0, 2), end.position);
        Assert.True(end.GetComponent<Cell>().IsEnd);
        Assert.True(map.FindChild("cell_x6_z7").GetComponent<Cell>().IsWall);
        // Play begins with the editor still on the map: the cells laid out stay, none is added.
        MapEditor editor = map.gameObject.AddComponent<MapEditor>();
        editor.GridWidth = 15;
        editor.GridHeight = 9;
        Engine.Frame();
        Assert.Equal(15 * 9, map.gameObject.GetComponentsInChildren<Cell>().Length);
    }

    [Fact]
    public void MapIndexesItsCellsAndFindsFreeOnes() {
        Start(ExampleMaze);
        Cell cell = Map.Instance.FastGetCell(3, 5);
        Assert.Equal((3, 5), (cell.X, cell.Z));
        Assert.Equal(new Vector3(3, 0, 5), cell.transform.position);
        Assert.Same(Map.Instance.GetCell(3, 5), cell.gameObject);
        // x = 15 is one past the last of 15 columns and z = -1 is below the first row; both return
        // null.
        Assert.Null(Map.Instance.FastGetCell(15, 0));
        Assert.Null(Map.Instance.FastGetCell(0, -1));
        // With seed 1, a hundred draws are checked, and none may be a wall.
        Assert.All(Enumerable.Range(0, 100).Select(i => Map.Instance.GetFreeCell()), free => Assert.False(free.IsWall));
    }

    [Fact]
    public void TheMapViewIsDrawnFromTheCellsGizmos() {
        Start(ExampleMaze);
        // Row 0 of the file is z = 8, so a monster at z = 1 goes into row 7. The player is drawn
        // as '^'. StartsWith allows more text after the map.
        char[][] rows = ExampleMaze.Select(row => row.Replace('P', '^').ToCharArray()).ToArray();
        rows[8 - Monster.Z][Monster.X] = 'M';
        Assert.StartsWith(string.Join("\n", rows.Select(row => new string(row))) + "\n", Program.Screen());
    }

    [Fact]
    public void WKeyWalksOneCellForwardAndTheOthersTurn() {
        Start(ExampleMaze);
        // The player starts at (1, 7). After the one-frame W press, x is between 1.3 and 1.7 at
        // 0.5 s. At 1.1 s it is exactly 2, with the walk animation and footsteps stopped.
        Program.Command("d");
        Assert.Equal(PlayerMovement.Direction.EAST, (PlayerMovement.Direction)Player.CurrentDirection);
        Assert.Equal(90, Player.transform.eulerAngles.y);
        Press(KeyCode.W);
        Engine.Run(0.5f);
        Assert.InRange(Player.transform.position.x, 1.3f, 1.7f);
        Assert.True(Face.GetBool("walk") && SoundController.Instance.IsPlayingFootSteps);
        Engine.Run(0.6f);
        Assert.Equal((2, 7), (Player.X, Player.Z));
        Assert.Equal(new Vector3(2, 0, 7), Player.transform.position);
        Assert.False(Face.GetBool("walk") || SoundController.Instance.IsPlayingFootSteps);
        Program.Command("a");
        Assert.Equal(PlayerMovement.Direction.NORTH, (PlayerMovement.Direction)Player.CurrentDirection);
        Program.Command("s");
        Assert.Equal(PlayerMovement.Direction.SOUTH, (PlayerMovement.Direction)Player.CurrentDirection);
    }

    [Fact]
    public void ReachingTheEndShowsEachEndImageThenQuits() {
        // The end cell is next to the player, so one step reaches it. The scene must already be
        // "theend" when the command returns.
        Start(new[] { "##############", "#PE..........#", "##############" });
        Program.Command("d");
        Program.Command("w");
        Assert.Equal("theend", Engine.Scene);
        Renderer picture = Engine.Objects.Single().GetComponent<Renderer>();
        // The picture fades in: alpha is near half at 1 s and full by 6 s. It changes to end2 by
        // 11 s, and the game quits within ten seconds after that.
        Engine.Run(1);
        Assert.Equal("end1", picture.material.mainTexture.name);
        Assert.InRange(picture.material.color.a, 0.3f, 0.6f);
        Engine.Run(5);
        Assert.Equal(1, picture.material.color.a);
        Engine.Run(5);
        Assert.Equal("end2", picture.material.mainTexture.name);
        Assert.False(Engine.Quit);
        Assert.True(Until(() => Engine.Quit, 10));
    }

    [Fact]
    public void TheMonsterKillsThePlayerAndGameOverLeadsBackToTheMaze() {
        Start(Corridor);
        // Twenty-five seconds gives the monster time to walk the corridor to the player.
        Assert.True(Until(() => Face.GetBool("death"), 25));
        Assert.Equal((Monster.X, Monster.Z), (Player.X, Player.Z));
        Assert.Equal(1, Count("sound: deathClip"));
        // The game-over scene must come between 1.9 and 2.1 seconds after the death face.
        Engine.Run(1.9f);
        Assert.Equal("mainscene", Engine.Scene);
        Engine.Run(0.2f);
        Assert.Equal("gameover", Engine.Scene);
        Renderer picture = Engine.Objects.Single().GetComponent<Renderer>();
        Engine.Run(2.1f);
        Assert.Contains(picture.material.mainTexture.name, new[] { "end1", "end2" });
        Assert.Equal(1, picture.material.color.a);
        Engine.Run(5.5f);
        Assert.InRange(picture.material.color.a, 0.01f, 0.99f);
        Assert.True(Until(() => Engine.Scene == "mainscene", 2));
    }

    [Fact]
    public void TheMonsterWalksTheMazeAndComesBackAfterItIsShot() {
        Start(Corridor);
        Program.Command("d");
        // The monster starts near the far end, at x of 11 or more.
        Assert.True(Monster.X >= 11);
        AudioSource voice = Monster.audio;
        Assert.True(voice.isPlaying && voice.loop);
        // Two shots fired while the monster is out of reach use up shells. In the loop, each step
        // moves the monster exactly one cell within 1.2 s and lands it on z = 1.
        Program.Command("space");
        Program.Command("space");
        while (Monster.X > 4) {
            int x = Monster.X;
            Assert.True(Until(() => Monster.X != x, 1.2f));
            Assert.Equal(1, System.Math.Abs(Monster.X - x));
            Assert.Equal(new Vector3(x, 0, 1), Monster.transform.position);
        }
        // The shot that empties the gun.
        Program.Command("space");
        Assert.False(Monster.Alive || Monster.renderer.enabled || voice.isPlaying);
        Assert.Equal(1, Count("sound: Death"));
        // The monster must still be dead at 8.5 s and back at the far end within a second after
        // that.
        Engine.Run(8.5f);
        Assert.False(Monster.Alive);
        Assert.True(Until(() => Monster.Alive, 1));
        Assert.True(Monster.renderer.enabled && voice.isPlaying && Monster.X >= 11);
    }

    [Fact]
    public void AShotKillsTheMonsterAheadWithTheShootThenReliefFace() {
        // The monster reaches x = 13, three cells from the player at 16, so the shot hits. In
        // another test, four cells (x = 5 from x = 1) is too far.
        Start(new[] { "##################", "#...............P#", "##################" });
        Program.Command("a");
        Assert.True(Until(() => Monster.X == 13, 20));
        Press(KeyCode.Space);
        Assert.False(Monster.Alive);
        Assert.Equal(1, Count("sound: shotgunShotClip"));
        Assert.True(Until(() => Face.GetBool("shoot"), 1.1f));
        Assert.True(Until(() => Face.GetBool("relief") && !Face.GetBool("shoot"), 1.1f));
    }

    [Fact]
    public void PerceptionIsAlertWithinTenCellsAndDespairsWithinThree() {
        Start(Corridor);
        int alertAt = -1, despairAt = -1;
        // Each face's distance is recorded the first frame it shows. The check in the loop
        // requires alert to stay on until despair, and despair to stay on after that.
        while (Player.Alive) {
            Engine.Frame();
            if (alertAt < 0 && Face.GetBool("alert")) {
                alertAt = Monster.X - Player.X;
            }
            if (despairAt < 0 && Face.GetBool("despair")) {
                despairAt = Monster.X - Player.X;
            }
            Assert.True(alertAt < 0 || Face.GetBool(despairAt < 0 ? "alert" : "despair"));
        }
        Assert.Equal((10, 3), (alertAt, despairAt));
    }

    [Fact]
    public void TheFacePlaysOneQueuedReactionASecond() {
        // In this maze the player is walled in, away from the monster. Each reaction must show
        // within 1.1 s and replace the one before it.
        Start(Apart);
        Program.Command("d");
        Assert.True(Until(() => Face.GetBool("lookleft"), 1.1f));
        Assert.False(Face.GetBool("lookright"));
        Assert.True(Until(() => Face.GetBool("lookright"), 1.1f));
        Assert.False(Face.GetBool("lookleft"));
        Assert.True(Until(() => !Face.GetBool("lookright"), 1.1f));
    }

    [Fact]
    public void SoundChangesAmbienceEveryThirtyToAHundredAndFiftySecondsAndFadesFootSteps() {
        Start(Apart);
        string[] ambience = { "sound: ambience1", "sound: ambience2", "sound: ambience3", "sound: ambience4" };
        // The sum of the four counts must be 1: exactly one ambience at the start, and no change
        // before 29.5 s. A second must follow by about 150 s.
        Assert.Equal(1, ambience.Sum(Count));
        Engine.Run(29.5f);
        Assert.Equal(1, ambience.Sum(Count));
        Assert.True(Until(() => ambience.Sum(Count) == 2, 121));
        // Index 1 is the second AudioSource under the sound controller, the one whose volume is
        // checked for footsteps.
        AudioSource footSteps = SoundController.Instance.gameObject.GetComponentsInChildren<AudioSource>()[1];
        Press(KeyCode.D);
        Engine.Run(0.5f);
        // Half a second after a turn key the volume is between 0.1 and 0.2. It reaches 0 within
        // 1.6 s more and stays there.
        Assert.InRange(footSteps.volume, 0.1f, 0.2f);
        Engine.Run(1.4f);
        Press(KeyCode.A);
        Engine.Run(0.5f);
        Assert.InRange(footSteps.volume, 0.1f, 0.2f);
        Assert.True(Until(() => footSteps.volume == 0, 1.6f));
        Engine.Run(1);
        Assert.Equal(0, footSteps.volume);
    }

    [Fact]
    public void TheDebugButtonsWorkOnlyInDebugMode() {
        Start(Apart);
        // The debug buttons are not drawn until debug mode is turned on.
        Assert.DoesNotContain("[die monster]", Engine.Drawn);
        Game.isDebugMode = true;
        (string caption, string sound)[] buttons = {
            ("walk", "sound: walkClip"), ("running", "sound: runClip"), ("change ambience", "sound: ambience"),
            ("shotgun load", "sound: shotgunLoadBulletClip"), ("shotgun shot and reload", "sound: shotgunShotAndReloadClip"),
            ("shotgun shot", "sound: shotgunShotClip"), ("shotgun click", "sound: shotgunClickClip"),
            ("TryShot", "sound: shotgunShotClip"), ("die monster", "sound: Death"), ("PLAYER DEATH", "sound: deathClip") };
        foreach ((string caption, string sound) in buttons) {
            // The buffer is emptied before each click, so only that button's sounds are checked.
            // Contains matches substrings, so "sound: ambience" accepts any of the numbered clips.
            Output.GetStringBuilder().Clear();
            Program.Command("click " + caption);
            Engine.Run(1.5f);
            Assert.Contains(sound, Output.ToString());
        }
        Assert.False(Monster.Alive);
        Assert.True(Face.GetBool("death"));
        Program.Command("click play walk");
        Assert.True(SoundController.Instance.IsPlayingFootSteps);
        Program.Command("click stop walk");
        Assert.False(SoundController.Instance.IsPlayingFootSteps);
        // The last button killed the player, so the scene must change to game over within a
        // second.
        Assert.True(Until(() => Engine.Scene == "gameover", 1));
    }

    [Fact]
    public void TheITweenSamplesMoveTurnAndLinkTheSite() {
        // The scene is opened without Start, so Console is not redirected here until the new
        // writer is set below.
        Program.Start("itween");
        Transform cube = Engine.Objects.First(o => o.name == "moving cube").transform;
        Transform turning = Engine.Objects.First(o => o.name == "rotating cube").transform;
        Engine.Run(0.5f);
        Assert.InRange(cube.position.x, 0.01f, 0.5f);
        // easeInOutBack first dips below its start value, so the angle goes negative before it
        // climbs toward 90.
        Assert.True(turning.eulerAngles.x < 0);
        // The exact checks work because iTween sets the target value itself when t reaches 1. The
        // cube then goes back to 0 and out to 2 again, as a ping-pong loop does.
        Assert.True(Until(() => cube.position.x == 2, 1));
        Assert.True(Until(() => turning.eulerAngles.x == 90, 1));
        Assert.True(Until(() => cube.position.x == 0, 1.2f));
        Assert.True(Until(() => turning.eulerAngles.x == 0, 1.2f));
        Assert.True(Until(() => cube.position.x == 2, 1.2f));
        // Engine.Drawn holds the labels and buttons drawn in the last frame; three are expected.
        Assert.Equal(3, Engine.Drawn.Count);
        Output = new StringWriter();
        System.Console.SetOut(Output);
        Program.Command("click http://itween.pixelplacement.com");
        Assert.Equal(1, Count("open url: http://itween.pixelplacement.com"));
    }

    // The rules that the jobs rest on.

    [Fact]
    public void AWallOrTheGridsEdgeStopsAStep() {
        // North of the start cell (1, 7) is a wall, so W leaves the player in place with no
        // footsteps.
        Start(ExampleMaze);
        Program.Command("w");
        Assert.Equal((1, 7), (Player.X, Player.Z));
        Assert.False(Player.Walking || SoundController.Instance.IsPlayingFootSteps);
        // The player is on the top row, z = 2. A step north asks for z = 3, which is off the grid;
        // it is refused and reported once.
        Start(new[] { "#P#############", "#.............#", "###############" });
        Press(KeyCode.W);
        Assert.Equal((1, 2), (Player.X, Player.Z));
        Assert.False(Player.Walking);
        Assert.Equal(1, Count("Cell X=1 Z=3 not found."));
    }

    [Fact]
    public void AWallHidesTheMonsterAndTheShotgunReachesThreeCells() {
        // The wall at x = 6 lies between the player and the monster. The monster reaches x = 7
        // without any alert face, and a shot does not kill it.
        Start(new[] { "##################", "#....P#..........#", "##################" });
        Program.Command("d");
        Assert.True(Until(() => Monster.X == 7 || Face.GetBool("alert") || Face.GetBool("despair"), 20));
        Assert.Equal(7, Monster.X);
        Program.Command("space");
        Assert.True(Monster.Alive);
        Start(Corridor);
        Program.Command("d");
        Assert.True(Until(() => Monster.X == 5, 20));
        Program.Command("space");
        Assert.True(Monster.Alive);
    }

    [Fact]
    public void ADeadMonsterNeitherKillsNorIsShot() {
        Start(Corridor);
        Program.Command("d");
        // At x = 2 the monster is next to the player. Once it is dead, a shot adds no second Death
        // sound, and walking into its cell does not kill the player.
        Assert.True(Until(() => Monster.X == 2, 20));
        Monster.DieMonsterDiiieeee();
        Program.Command("space");
        Assert.Equal(1, Count("sound: Death"));
        Program.Command("w");
        Engine.Run(1);
        Assert.Equal(Monster.X, Player.X);
        Assert.True(Player.Alive);
        Assert.False(Face.GetBool("death"));
    }

    [Fact]
    public void TheMonsterTurnsBackOnlyAtADeadEnd() {
        // The open corridor in this maze runs from x = 3 to x = 12. Three hundred frames is 30
        // seconds.
        Start(Apart);
        System.Collections.Generic.List<int> cells = new System.Collections.Generic.List<int> { Monster.X };
        for (int frame = 0; frame < 300; frame++) {
            Engine.Frame();
            if (Monster.X != cells.Last()) {
                cells.Add(Monster.X);
            }
        }
        Assert.All(cells, x => Assert.InRange(x, 3, 12));
        // A turn is a cell whose neighbours in the list are equal, as in 4, 3, 4. Only the two
        // ends may be turns.
        int[] turns = Enumerable.Range(1, cells.Count - 2).Where(i => cells[i - 1] == cells[i + 1]).Select(i => cells[i]).ToArray();
        Assert.NotEmpty(turns);
        Assert.All(turns, x => Assert.Contains(x, new[] { 3, 12 }));
    }

    [Fact]
    public void TheGunHoldsThreeShellsReloadsAndClicksWhileReloading() {
        Start(Apart);
        Press(KeyCode.Space);
        Press(KeyCode.Space);
        for (int shot = 0; shot < 3; shot++) {
            Engine.Run(0.5f);
            Press(KeyCode.Space);
        }
        Engine.Run(3);
        Press(KeyCode.Space);
        ShooterController.Instance.FoundShells(2);
        Engine.Run(1);
        for (int shot = 0; shot < 5; shot++) {
            Press(KeyCode.Space);
            Engine.Run(0.5f);
        }
        // The prefix is cut, so each recorded sound reads like "ShotClip". The expected order
        // covers the shots, the click while empty, the reloads and FoundShells.
        string[] sounds = Output.ToString().Split('\n').Where(line => line.StartsWith("sound: shotgun")).ToArray();
        Assert.Equal("ShotClip ShotClip ShotClip ClickClip LoadBulletClip LoadBulletClip LoadBulletClip ShotClip"
            + " LoadBulletClip LoadBulletClip ShotClip ShotClip ShotClip ShotClip ClickClip LoadBulletClip",
            string.Join(" ", sounds.Select(line => line.Substring("sound: shotgun".Length))));
    }

    [Fact]
    public void AReactionEqualToTheLastIsNotQueuedAgain() {
        // Turning south after east is expected to show lookleft again within 1.1 s. A repeat equal
        // to the last reaction must not be queued, so lookright never follows.
        Start(Apart);
        Program.Command("d");
        Engine.Run(2);
        Program.Command("s");
        Assert.True(Until(() => Face.GetBool("lookleft"), 1.1f));
        Assert.False(Until(() => Face.GetBool("lookright"), 2));
    }
}
