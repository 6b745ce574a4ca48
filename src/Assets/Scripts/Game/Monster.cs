/*
 * Drives a wandering monster on the grid: it spawns at a random free cell far from the player,
 * then steps to a random neighbouring open cell whenever it is alive and not already moving.
 * Walking is set when a move starts and cleared by the tween's completion message, so Update
 * chooses a new step only between moves. Dying hides the model, plays the death sound, and a
 * coroutine respawns it after RespawTimeSec.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Monster : MonoBehaviour
{
    public AudioClip Voice;
    private AudioSource voiceSource;

    public AudioClip Death;
    private AudioSource deathSource;

    //Coordinates
    private int _X;
    public int X {
        get {
            return _X;
        }
    }

    private int _Z;
    public int Z {
        get {
            return _Z;
        }
    }

    public bool Alive {
        get;
        set;
    }

    private int _currentDirection = 0;

    private Cell _currentCell;

    private Cell _lastCell;

    public float SpeedTimeSec = 1;
    
    public float RespawTimeSec = 10;

    public bool Walking { get; set; }

    public int CurrentDirection {
        get {
            return _currentDirection;
        }
    }

	// Use this for initialization
	void Start () {
        // Two separate sources let the looping voice and the one-shot death sound be controlled
        // independently; both fade linearly to silence between 1 and 15 units.
        voiceSource = (AudioSource)this.gameObject.AddComponent("AudioSource");
        voiceSource.clip = Voice;
        voiceSource.loop = true;
        voiceSource.minDistance = 1;
        voiceSource.maxDistance = 15;
        voiceSource.rolloffMode = AudioRolloffMode.Linear;

        deathSource = (AudioSource)this.gameObject.AddComponent("AudioSource");
        deathSource.clip = Death;
        deathSource.minDistance = 1;
        deathSource.maxDistance = 15;
        deathSource.rolloffMode = AudioRolloffMode.Linear;

        // Spawning here reads Map's cell list, so Map.Start must already have run.
        ItIsAliiveeeee();
        
	}
    void MoveToRandomPositionNotNearPlayer()
    {
        Cell cell;
        int difX, difZ;
        do
        {
            cell = Map.Instance.GetFreeCell();
            int playerX = PlayerMovement.Instance.X;
            int playerZ = PlayerMovement.Instance.Z;
            difX = cell.X > playerX ? cell.X - playerX : playerX - cell.X;
            difZ = cell.Z > playerZ ? cell.Z - playerZ : playerZ - cell.Z;
        } while (difX < 10 && difZ < 10);
        _currentCell = cell;
        _X = cell.X;
        _Z = cell.Z;
        transform.position = cell.transform.position;

        Game.Instance.PlayerCell = cell;

    }
	// Update is called once per frame
	void Update () {
        if (Alive && !Walking)
        {
            //Acha novo caminho
            Map map = Map.Instance;
            // Candidates are the existing orthogonal neighbours that are not walls and not the
            // cell just left, so the monster turns back only at a dead end.
            List<Cell> validCells = new List<Cell>();
            Cell cell = map.FastGetCell(_X + 1, _Z);
            if (cell != null && !cell.IsWall && cell != _lastCell) {
                validCells.Add(cell);
            }
            cell = map.FastGetCell(_X - 1, _Z);
            if (cell != null && !cell.IsWall && cell != _lastCell)
            {
                validCells.Add(cell);
            }
            cell = map.FastGetCell(_X, _Z + 1);
            if (cell != null && !cell.IsWall && cell != _lastCell)
            {
                validCells.Add(cell);
            }
            cell = map.FastGetCell(_X, _Z - 1);
            if (cell != null && !cell.IsWall && cell != _lastCell)
            {
                validCells.Add(cell);
            }

            Cell cDestination = null;
            if (validCells.Count == 0) { 
                //Volta
                cDestination = _lastCell;
            }
            else
            {
                //Escolhe um cell aleatório
                cDestination = validCells[Random.Range(0, validCells.Count)];
            }

            _lastCell = _currentCell;
            _currentCell = cDestination;

            //Inicia o movimento dele
            MoveMonsterTo(cDestination);

        }
    }

    void OnGUI()
    {
        if (Game.isDebugMode && GUI.Button(new Rect(10, 220, 150, 20), "die monster"))
        {
            DieMonsterDiiieeee();
        }
    }

    private void MoveMonsterTo(Cell c)
    {
        // Logical coordinates jump to the destination as the tween starts, so X and Z report the
        // target cell while the monster is still moving.
        _X = c.X;
        _Z = c.Z;
        Walking = true;
        // iTween sends OnEndMovement to this object when the tween finishes; renaming that method
        // would leave Walking stuck at true.
        iTween.MoveTo(gameObject, iTween.Hash("position", c.transform.position, "time", SpeedTimeSec, "easetype", "linear", "oncomplete", "OnEndMovement"));
     }
    
    public void OnEndMovement()
    {
        Walking = false;
    }

    IEnumerator Revive()
    {
        yield return new WaitForSeconds(RespawTimeSec);
        ItIsAliiveeeee();
    }

    public void DieMonsterDiiieeee()
    {
        // Only the child renderers are hidden, so the object and its audio sources stay active and
        // the death sound can still play.
        Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in childRenderers)
        {
            r.enabled = false;
        }
        this.Alive = false;
        voiceSource.Stop();
        deathSource.Play();

        StartCoroutine(Revive());
    }

    public void ItIsAliiveeeee()
    {
        MoveToRandomPositionNotNearPlayer();
        Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in childRenderers)
        {
            r.enabled = true;
        }
        Alive = true;
        voiceSource.Play();
        
    }
}
