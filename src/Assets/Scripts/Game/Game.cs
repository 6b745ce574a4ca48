/*
 * Keeps the scene's Game in a static Instance, set in Awake, and answers which live monster stands
 * on a grid cell; EndGame asks the engine to load the theend scene.
 */
using UnityEngine;

public class Game : MonoBehaviour {

    public static Game Instance { get; set; }

    public static bool isDebugMode = false;

    //The scene's monsters
    public Monster[] Monsters;

    public Cell PlayerCell { get; set; }

    void Awake() {
        Instance = this;
    }

    public static void EndGame() {
        Application.LoadLevel("theend");
    }

    public bool HaveMonster(int x, int z) {
        return GetMonster(x, z) != null;
    }

    //The live monster on that cell, or null
    public Monster GetMonster(int x, int z) {
        // Monsters is searched in array order, so if two live monsters share a cell, the first one
        // wins.
        foreach (Monster monster in Monsters) {
            if (monster.Alive && monster.X == x && monster.Z == z) {
                return monster;
            }
        }
        return null;
    }
}
