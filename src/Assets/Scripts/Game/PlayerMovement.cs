/*
 * Moves the player cell by cell through the grid from the keyboard: A, D and S turn, W steps
 * forward, and Space shoots. Every turn or step sets Walking and starts an iTween whose completion
 * message, OnEndMovement, clears it, so input is read only between moves. After each move the
 * perception's left/right check runs, and reaching an end cell ends the game. When Game reports a
 * monster at the player's cell, the death sequence runs and the game-over scene loads.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement Instance { get; set; }

    private PlayerPerception _perception;
    private ShooterController _shooter;
    public int InitialX;
    public int InitialZ;

    //Coordinates
    private int _X;
    private int _Z;

    /**
     * Direction
     */
    public enum Direction
    {
        /// <summary>
        /// These values match _currentDirection: NORTH steps +Z, EAST +X, SOUTH -Z and WEST -X, and
        /// turning right adds one, wrapping 3 back to 0.
        /// </summary>
        NORTH = 0,
        EAST = 1,
        SOUTH = 2,
        WEST = 3
    }

    public bool Alive { get; set; }
 
    void Awake() {
        Instance = this;
    }

    public int X {
        get {
            return _X;
        }
    }

    public int Z {
        get {
            return _Z;
        }
    }

    private int _currentDirection = 0;

    public int CurrentDirection {
        get {
            return _currentDirection;
        }
    }

    public bool Walking { get; set; }

	// Use this for initialization
	void Start () {
        Alive = true;
        Walking = false;
        _X = InitialX;
        _Z = InitialZ;
        _perception = gameObject.GetComponent<PlayerPerception>();
        _shooter = gameObject.GetComponent<ShooterController>();
        // This uses the child-name lookup, which does not depend on Map.Start having filled its
        // list.
        GameObject initialCell = Map.Instance.GetCell(_X, _Z);
        if (initialCell)
        {
            transform.position = initialCell.transform.position;
        }
      
	}
	
	// Update is called once per frame
	void Update () {
        //Monster on the same position of player?
        if (Alive && Game.Instance.HaveMonster(_X, _Z))
        {
            // Clearing Alive first makes the death sequence start only once and blocks further
            // input.
            Alive = false;
            PLAYERDIIIEEEEDDDD();
        }
        if (Alive && !Walking)
        {
            TestKeyboardInput();
        }
        if (Alive && Walking)
        {
            PlayerAnimationController.Instance.WALK(true);
        }

	}

    void PLAYERDIIIEEEEDDDD()
    {
        StartCoroutine(DeathSequence());
    }

    IEnumerator DeathSequence()
    {
        PlayerAnimationController.Instance.DEATH(true);
        SoundController.Instance.PlayTheKingIsDead();
        yield return new WaitForSeconds(2);
        Application.LoadLevel("gameover");
    }

    void OnGUI()
    {
        if (Game.isDebugMode && GUI.Button(new Rect(150, 250, 150, 20), "PLAYER DEATH"))
        {
            PLAYERDIIIEEEEDDDD();
        }
    }

    bool TestKeyboardInput()
    {
        // Keys are checked in priority order, so at most one action runs per frame.
        if (Input.GetKey(KeyCode.A))
        {
            //Rotate left
            Rotate(-1);
            return true;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            //Rotate right
            Rotate(1);
            return true;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            //Rotate back
            Rotate(2);
            return true;
        }
        else if (Input.GetKey(KeyCode.W))
        {
            // For example, facing EAST from (4,2) gives a target of (5,2).
            int nextX = _X;
            int nextZ = _Z;

            switch ((Direction)CurrentDirection)
            {
                case Direction.NORTH:
                    nextZ++;
                    break;
                case Direction.EAST:
                    nextX++;
                    break;
                case Direction.SOUTH:
                    nextZ--;
                    break;
                case Direction.WEST:
                    nextX--;
                    break;
            }
            GameObject cell = Map.Instance.GetCell(nextX, nextZ);
            return ProcessCell(cell, nextX, nextZ);
        }
        else if (Input.GetKey(KeyCode.Space))
        {
            //Can shoot
            if (_shooter.TryShot())
            {
                //Kill monster
                _perception.CheckMonsterAheadAndKill();
            }
        }
        // Space also ends here with false, and shooting does not set Walking, so a held Space
        // retries TryShot every frame.
        return false;
    }

    bool ProcessCell(GameObject cellObject, int aX, int aZ )
    {
        // Negative targets are refused before the lookup; other targets with no matching cell
        // child are refused by the null check below.
        if (aX < 0 | aZ < 0)
        {
            return false;
        }
        if (!cellObject)
        {
            Debug.Log(string.Format("Cell X={0} Z={1} not found.", aX, aZ));
            return false;
        }
        Cell cell = cellObject.GetComponent<Cell>();
        if (cell.IsWall)
        {
            SoundController.Instance.StopFootSteps();
            return false;
        }
        // Coordinates switch to the destination when the step starts, so the monster check in
        // Update compares against the target cell during the walk.
        _X = aX;
        _Z = aZ;
        Walking = true;
        PlayerAnimationController.Instance.WALK(true);
        SoundController.Instance.PlayFootSteps();
        iTween.MoveTo(gameObject, iTween.Hash("position", cellObject.transform.position, "time", 1, "easetype", "linear", "oncomplete", "OnEndMovement"));
        SoundController.Instance.PlayFootSteps();
        return true;
    }

    void Rotate(int side)
    {
        Walking = true;
        if (side > 0)
        {
            //Right
            _currentDirection = (CurrentDirection == 3) ? 0 : CurrentDirection + 1;
            // A side of 2 advances the index twice, giving a 180° turn; e.g. EAST (1) becomes WEST
            // (3).
            if (side > 1)
            {
                _currentDirection = (CurrentDirection == 3) ? 0 : CurrentDirection + 1;
            }
        }
        else
        {
            _currentDirection = (CurrentDirection == 0) ? 3 : CurrentDirection - 1;
        }
        // The visual turn adds side × 90° to the current yaw: -90 for left, 90 for right and 180
        // for back.
        Vector3 toRotation = transform.eulerAngles + new Vector3(0, side * 90, 0);
        iTween.RotateTo(gameObject, iTween.Hash("rotation", toRotation, "time", 1, "easetype", "linear", "oncomplete", "OnEndMovement"));
        PlayerAnimationController.Instance.WALK(true);
        SoundController.Instance.PlayFootSteps();
    }    

    /// <summary>
    /// Both rotation and step tweens finish here, so the side checks and the end-cell test run
    /// after every completed move.
    /// </summary>
    public void OnEndMovement()
    {
        Walking = false;
        PlayerAnimationController.Instance.WALK(false);
        SoundController.Instance.StopFootSteps();

        _perception.CheckLeftRight();
        
        //Verifica se é end
        Cell cell = Map.Instance.FastGetCell(this.X, this.Z);
        if (cell.IsEnd)
        {
            Game.EndGame();
        }
    
    }

    
}
