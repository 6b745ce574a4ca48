// The start: an example host that builds the game's scenes from its real classes, as a Unity scene
// would, and plays them with typed commands. It holds none of the game's logic.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Screen lists only these animator bools, and only those currently true, on the player's
    /// status line; a bool set under any other name is never shown.
    /// </summary>
    static readonly string[] AnimatorBools = "idle walk run alert despair lookleft lookright relief shoot reload nobullet finditem death".Split(' ');

    // The maze's rows, north at the top: # wall, . free, E the end, P the player's start.
    public static string[] Maze;

    /// <summary>
    /// The first argument other than --debug is either a maze file or "itween"; with none it falls
    /// back to example/maze.txt. After the first screen, each typed line runs one command and
    /// redraws, until the game quits or input ends.
    /// </summary>
    public static void Main(string[] args) {
        Game.isDebugMode = args.Contains("--debug");
        string first = args.FirstOrDefault(a => a != "--debug") ?? "example/maze.txt";
        if (first != "itween") {
            // Maze has to be read before Start, because building the main scene reads it.
            Maze = File.ReadAllLines(first);
        }
        Start(first == "itween" ? "itween" : "mainscene");
        System.Console.Write(Screen());
        string line;
        while (!Engine.Quit && (line = System.Console.ReadLine()) != null) {
            Command(line.Trim());
            System.Console.Write(Screen());
        }
    }

    /// <summary>
    /// Quit is cleared so an earlier quit cannot stop the new run, and BuildScene must be set
    /// before LoadLevel calls it. The single Frame runs every script's Start before the first
    /// screen is drawn.
    /// </summary>
    public static void Start(string scene) {
        Engine.Quit = false;
        Engine.BuildScene = Build;
        Engine.LoadLevel(scene);
        Engine.Frame();
    }

    // w a s d space: that key held for a frame, then a second of play; wait N; click CAPTION.
    public static void Command(string line) {
        // Splitting into at most two parts keeps a caption with spaces whole: "click Play again"
        // gives the caption "Play again".
        string[] words = line.Split(' ', 2);
        KeyCode key;
        if (words[0] == "wait") {
            // Parsing with the invariant culture reads "0.5" the same in every locale. Run turns
            // seconds into frames of Engine.Step, so "wait 2" runs 20 frames.
            Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
        } else if (words[0] == "click") {
            Engine.Click = words[1];
            Engine.Frame();
        } else if (System.Enum.TryParse(words[0], true, out key)) {
            // Frame clears Keys at its end, so the key is held for exactly one frame; Run(1) then
            // plays 10 more frames with no key.
            Engine.Keys.Add(key);
            Engine.Frame();
            Engine.Run(1);
        } else {
            System.Console.WriteLine("commands: w, a, s, d, space, wait N, click CAPTION");
        }
    }

    /// <summary>
    /// Any other scene name builds nothing and leaves an empty scene.
    /// </summary>
    static void Build(string scene) {
        switch (scene) {
            case "mainscene":
                MainScene();
                break;
            case "gameover":
                Picture(scene).AddComponent<GameOverScene>().ends = Ends();
                break;
            case "theend":
                Picture(scene).AddComponent<TheEndScene>().ends = Ends();
                break;
            case "itween":
                Named<GameObject>("moving cube").AddComponent<MoveSample>();
                Named<GameObject>("rotating cube").AddComponent<RotateSample>();
                Named<GameObject>("info").AddComponent<SampleInfo>();
                break;
        }
    }

    /// <summary>
    /// The order matters here: the editor lays out the cells, then each cell is marked from the
    /// maze, and only then is Map added. Every GameObject built here joins the scene's object list.
    /// </summary>
    static void MainScene() {
        int width = Maze[0].Length;
        GameObject map = Named<GameObject>("map");
        MapEditor editor = map.AddComponent<MapEditor>();
        editor.GridWidth = width;
        editor.GridHeight = Maze.Length;
        editor.CellSize = 1;
        // The designer runs the editor once and keeps the cells that it lays out.
        map.SendMessage("Start");
        // SendMessage does not mark the editor as started, so if it stayed, the next Frame would
        // call its Start a second time.
        UnityEngine.Object.Destroy(editor);
        foreach (Cell cell in map.GetComponentsInChildren<Cell>()) {
            // x is the column and z maps to a row through Row. With 6 rows, a cell at z = 0 reads
            // row 5, the bottom line.
            char tile = Maze[Row(cell.transform.position.z)][(int)cell.transform.position.x];
            cell.IsWall = tile == '#';
            cell.IsEnd = tile == 'E';
        }
        Map grid = map.AddComponent<Map>();
        grid.GridWidth = width;
        grid.GridHeight = Maze.Length;
        grid.CellSize = 1;

        GameObject player = Named<GameObject>("player");
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // The index is taken in the joined rows, which only works if every row has the same width.
        // With width 7 and 6 rows, index 16 gives x = 2, row 2 and z = Row(2) = 3.
        int start = string.Concat(Maze).IndexOf('P');
        movement.InitialX = start % width;
        movement.InitialZ = Row(start / width);
        player.AddComponent<PlayerPerception>();
        PlayerFace face = player.AddComponent<PlayerFace>();
        player.AddComponent<ShooterController>();
        face.model = Named<GameObject>("model");
        // Parenting the model puts it within reach of the player's GetComponentsInChildren.
        face.model.transform.parent = player.transform;
        // The Animator is added first, so it already exists when the controller's Awake runs on
        // AddComponent.
        face.model.AddComponent<Animator>();
        face.model.AddComponent<PlayerAnimationController>();

        // Clips fills only single AudioClip fields, so the ambience array has to be set by hand.
        SoundController sound = Clips(Named<GameObject>("sound").AddComponent<SoundController>());
        sound.ambienceClips = new[] { Named<AudioClip>("ambience1"), Named<AudioClip>("ambience2"), Named<AudioClip>("ambience3"), Named<AudioClip>("ambience4") };
        GameObject monster = Named<GameObject>("monster");
        monster.AddComponent<Renderer>();
        Named<GameObject>("game").AddComponent<Game>().Monsters = new[] { Clips(monster.AddComponent<Monster>()) };
        Named<GameObject>("items").AddComponent<ItemController>();
    }

    // An object that shows an image.
    static GameObject Picture(string name) {
        GameObject picture = Named<GameObject>(name);
        picture.AddComponent<Renderer>();
        return picture;
    }

    // Two blank end images.
    static Texture2D[] Ends() {
        return new[] { Named<Texture2D>("end1"), Named<Texture2D>("end2") };
    }

    // A blank placeholder clip in each clip field, named after the field.
    static T Clips<T>(T script) {
        // Only public fields of T's static type are seen.
        foreach (FieldInfo field in typeof(T).GetFields()) {
            if (field.FieldType == typeof(AudioClip)) {
                field.SetValue(script, Named<AudioClip>(field.Name));
            }
        }
        return script;
    }

    // The maze's row of that z (and the z of that row): north is at the top.
    static int Row(float z) {
        // Row is its own inverse. With 8 rows, z = 0 gives row 7, and row 7 gives z = 0. A
        // fractional z is cut toward zero.
        return Maze.Length - 1 - (int)z;
    }

    static T Named<T>(string name) where T : UnityEngine.Object, new() {
        T named = new T();
        named.name = name;
        return named;
    }

    // The map drawn from the cells' gizmos, or each object of the other scenes; then the GUI drawn.
    public static string Screen() {
        // In the main scene the grid takes its size from the maze. A gizmo's colour sets each
        // cell: exactly red gives '#', exactly green gives 'E', any other colour gives '.'. A cell
        // with no gizmo stays '\0'. Visible monsters are drawn next and the player arrow last, so
        // the player covers anything on its cell.
        StringBuilder screen = new StringBuilder();
        if (Engine.Scene == "mainscene") {
            char[][] rows = Maze.Select(row => new char[row.Length]).ToArray();
            Engine.DrawGizmos();
            foreach ((Vector3 center, Color color) in Engine.Gizmos) {
                rows[Row(center.z)][(int)center.x] = color.Equals(Color.red) ? '#' : color.Equals(Color.green) ? 'E' : '.';
            }
            foreach (Monster monster in Game.Instance.Monsters.Where(m => m.renderer.enabled)) {
                rows[Row(monster.Z)][monster.X] = 'M';
            }
            PlayerMovement player = PlayerMovement.Instance;
            // Direction 0 is drawn as '^', 1 as '>', 2 as 'v' and 3 as '<', with north at the top
            // of the screen.
            rows[Row(player.Z)][player.X] = "^>v<"[player.CurrentDirection];
            foreach (char[] row in rows) {
                screen.AppendLine(new string(row));
            }
            Animator animator = PlayerAnimationController.Instance.GetComponent<Animator>();
            screen.AppendLine(string.Format("player x={0} z={1} facing {2}; animator: {3}", player.X, player.Z,
                (PlayerMovement.Direction)player.CurrentDirection, string.Join(" ", AnimatorBools.Where(animator.GetBool))));
        } else {
            foreach (GameObject o in Engine.Objects) {
                screen.Append(string.Format("{0} at {1} rotation {2}", o.name, o.transform.position, o.transform.eulerAngles));
                Renderer renderer = o.GetComponent<Renderer>();
                // The implicit bool conversion skips a renderer that is null or destroyed.
                if (renderer) {
                    screen.Append(string.Format(" texture {0} alpha {1:0.00}", renderer.material.mainTexture ? renderer.material.mainTexture.name : "none", renderer.material.color.a));
                }
                screen.AppendLine();
            }
        }
        // Drawn holds the labels and bracketed button captions from the last frame's OnGUI.
        screen.AppendLine("gui: " + string.Join(" ", Engine.Drawn));
        return screen.ToString();
    }
}
