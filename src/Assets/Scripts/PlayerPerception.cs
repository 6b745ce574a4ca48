/*
 * Drives the player's face reactions from the grid around them and resolves shotgun hits. About
 * once per second, Update scans the four axis directions for monsters and sets the main reaction
 * from the nearest one. Outside callers use CheckLeftRight and CheckMonsterAheadAndKill to queue
 * side or shooting reactions. Every lookup reads the player's grid X and Z from PlayerMovement,
 * asks Map.Instance about walls and Game.Instance about monsters, and needs Start to have fetched
 * both components from this GameObject.
 */
using UnityEngine;

public class PlayerPerception : MonoBehaviour {
	private PlayerMovement _playerMovement;
	private PlayerFace _playerFace;
	
	private float _lastCheck;
	public float CheckInterval;
	private float _time;

	public enum Reaction{
		NORMAL = 0,
		ALERT = 1,
		DESPERATE = 2,
		RELIEF = 3,
		DEATH = 4,
		ITEM = 5,
		LEFT = 6,
		RIGHT = 7,
		DECEPTION = 8,
		COMMEMORATION = 9,
		SHOOT = 10,
		DENIED = 11
	}

	public enum FoundElement{
		NOTHING = 0,
		MONSTER = 1,
		WALL = 2
	}

	public int RangePerception = 10;
	public int RangeShotGun = 3;
	private float _refreshTime = 1.0f;
	
	// Use this for initialization
	void Start () {
		_playerMovement = gameObject.GetComponent<PlayerMovement>();
		_playerFace = gameObject.GetComponent<PlayerFace>();
	}
	
	// Update is called once per frame
	void Update () {

		// Accumulates frame time; resetting to zero instead of subtracting drops the overshoot, so
		// 1.02 s of frames triggers a scan and the extra 0.02 s is lost.
		_time += Time.deltaTime;
		if(_time > _refreshTime)
		{
			_time = 0.0f;
			CheckMonsterAllSide();
		}
	}



	/// <summary>
	/// Queues LEFT and/or RIGHT when the neighbouring side cells, relative to the facing direction,
	/// are open; both can be queued in one call.
	/// </summary>
	public void CheckLeftRight()
	{
		bool leftFound = false;
		bool rightFound = false;

		bool backFound = false;
		Cell cell;
		
		PlayerMovement.Direction dir = (PlayerMovement.Direction)_playerMovement.CurrentDirection;
		switch(dir){
		// Facing NORTH, right is X+1 and left is X-1; the other cases rotate this mapping.
		case PlayerMovement.Direction.NORTH :
			cell = Map.Instance.FastGetCell(_playerMovement.X + 1, _playerMovement.Z);
			// A Cell used as a bool is false when the lookup returned no cell, so off-map sides
			// count as closed.
			rightFound = cell  && !cell.IsWall;
			cell = Map.Instance.FastGetCell(_playerMovement.X - 1, _playerMovement.Z);
			leftFound = cell  && !cell.IsWall;
			cell = Map.Instance.FastGetCell(_playerMovement.X, _playerMovement.Z + 1);
			backFound = cell  && !cell.IsWall;
			break;
		case PlayerMovement.Direction.SOUTH :
			cell = Map.Instance.FastGetCell(_playerMovement.X - 1, _playerMovement.Z);
			rightFound = cell  && !cell.IsWall;
			cell = Map.Instance.FastGetCell(_playerMovement.X + 1, _playerMovement.Z);
			leftFound = cell  && !cell.IsWall;
			cell = Map.Instance.FastGetCell(_playerMovement.X, _playerMovement.Z - 1);
			backFound = cell  && !cell.IsWall;
			break;
		case PlayerMovement.Direction.EAST :
			cell = Map.Instance.FastGetCell(_playerMovement.X , _playerMovement.Z - 1);
			rightFound = cell  && !cell.IsWall;
			cell = Map.Instance.FastGetCell(_playerMovement.X , _playerMovement.Z + 1);
			leftFound = cell && !cell.IsWall;
			cell = Map.Instance.FastGetCell(_playerMovement.X + 1, _playerMovement.Z);
			backFound = cell && !cell.IsWall;
			break;
		case PlayerMovement.Direction.WEST :
			cell = Map.Instance.FastGetCell(_playerMovement.X , _playerMovement.Z + 1);
			rightFound = cell  && !cell.IsWall;
			cell = Map.Instance.FastGetCell(_playerMovement.X, _playerMovement.Z - 1);
			leftFound = cell  && !cell.IsWall;
			cell = Map.Instance.FastGetCell(_playerMovement.X - 1, _playerMovement.Z);
			backFound = cell  && !cell.IsWall;
			break;
		}

		if(leftFound)
		{
			_playerFace.QueueReaction(Reaction.LEFT);
		}
		if(rightFound)
		{
			_playerFace.QueueReaction(Reaction.RIGHT);
		}
	}

	/// <summary>
	/// Walks outward one ring at a time, checking north (Z+), south (Z-), east (X+) and west (X-)
	/// at distance i before trying i+1, so the closest monster wins and ties follow that order.
	/// Each direction's flag latches at the first wall, hiding that wall cell and everything beyond
	/// it.
	/// </summary>
	private void CheckMonsterAllSide(){
		Cell cell;
		bool foundNorth = false;
		bool foundSouth = false;
		bool foundWest = false;
		bool foundEast = false;
		for(int i=1;i<=RangePerception;i++)
		{
			
			cell = Map.Instance.FastGetCell(_playerMovement.X , _playerMovement.Z + i);
			foundNorth = foundNorth || cell.IsWall;
			if(!foundNorth && Game.Instance.HaveMonster(_playerMovement.X, _playerMovement.Z + i))
			{
				// Distance 1 to 3 gives DESPERATE, farther gives ALERT: a monster 5 cells east
				// with no wall between sets ALERT.
				_playerFace.SetMainReaction(i <=3 ? Reaction.DESPERATE : Reaction.ALERT);
				return;
			}
			cell = Map.Instance.FastGetCell(_playerMovement.X , _playerMovement.Z - i);
			foundSouth = foundSouth || cell.IsWall;
			if(!foundSouth && Game.Instance.HaveMonster(_playerMovement.X, _playerMovement.Z - i))
			{
				_playerFace.SetMainReaction(i <=3 ? Reaction.DESPERATE : Reaction.ALERT);
				return;
			}
			cell = Map.Instance.FastGetCell(_playerMovement.X + i, _playerMovement.Z);
			foundEast = foundEast || cell.IsWall;
			if(!foundEast && Game.Instance.HaveMonster(_playerMovement.X + i, _playerMovement.Z))
			{
				_playerFace.SetMainReaction(i <=3 ? Reaction.DESPERATE : Reaction.ALERT);
				return;
			}
			cell = Map.Instance.FastGetCell(_playerMovement.X - i, _playerMovement.Z);
			foundWest = foundWest || cell.IsWall;
			if(!foundWest && Game.Instance.HaveMonster(_playerMovement.X - i, _playerMovement.Z))
			{
				_playerFace.SetMainReaction(i <=3 ? Reaction.DESPERATE : Reaction.ALERT);
				return;
			}
		}
		// Reached only when no direction showed a monster within RangePerception, which returns
		// the face to NORMAL.
		_playerFace.SetMainReaction(Reaction.NORMAL);
	}

	/// <summary>
	/// SHOOT is queued before searching, so it plays whether or not anything is hit. Along the
	/// facing axis, with NORTH as Z+ and EAST as X+ like the perception scan, up to RangeShotGun
	/// cells are checked and only the first monster found is killed, followed by COMMEMORATION.
	/// </summary>
	public void CheckMonsterAheadAndKill(){
		
		Debug.Log("CheckMonsterAheadAndKill");
		PlayerMovement.Direction dir = (PlayerMovement.Direction)_playerMovement.CurrentDirection;
		Cell cell ;
		Monster monster;
		bool found = false;
		_playerFace.QueueReaction(Reaction.SHOOT);
		switch(dir){
		case PlayerMovement.Direction.NORTH :
			found = false;
			// The loop ends after a wall cell because found enters the condition; with
			// RangeShotGun 3 and a wall at distance 2, only distance 1 can be hit.
			for(int i=1;i<=RangeShotGun && !found;i++){
				cell = Map.Instance.FastGetCell(_playerMovement.X , _playerMovement.Z + i);
				found = cell.IsWall;
				monster = Game.Instance.GetMonster(_playerMovement.X , _playerMovement.Z + i);
				if(!found && monster)
				{
					monster.DieMonsterDiiieeee();
					_playerFace.QueueReaction(Reaction.COMMEMORATION);
					return;
				}
				
			}
			break;
		case PlayerMovement.Direction.SOUTH :
			found = false;
			for(int i=1;i<=RangeShotGun && !found;i++){
				cell = Map.Instance.FastGetCell(_playerMovement.X , _playerMovement.Z - i);
				found = cell.IsWall;
				monster = Game.Instance.GetMonster(_playerMovement.X , _playerMovement.Z - i);
				if(!found && monster)
				{
					monster.DieMonsterDiiieeee();
					_playerFace.QueueReaction(Reaction.COMMEMORATION);
					return;
				}
				
			}
			break;
		case PlayerMovement.Direction.EAST :
			found = false;
			for(int i=1;i<=RangeShotGun && !found;i++){
				cell = Map.Instance.FastGetCell(_playerMovement.X + i , _playerMovement.Z );
				found = cell.IsWall;
				monster = Game.Instance.GetMonster(_playerMovement.X + i, _playerMovement.Z);
				if(!found && monster)
				{
					monster.DieMonsterDiiieeee();
					_playerFace.QueueReaction(Reaction.COMMEMORATION);
					return;
				}
				
			}
			break;
		case PlayerMovement.Direction.WEST :
			found = false;
			for(int i=1;i<=RangeShotGun && !found;i++){
				cell = Map.Instance.FastGetCell(_playerMovement.X - i , _playerMovement.Z );
				found = cell.IsWall;
				monster = Game.Instance.GetMonster(_playerMovement.X - i, _playerMovement.Z);
				if(!found && monster)
				{
					monster.DieMonsterDiiieeee();
					_playerFace.QueueReaction(Reaction.COMMEMORATION);
					return;
				}
				
			}
			break;
		}

	}
	
	/// <summary>
	/// A wall takes precedence over a monster standing in the same cell.
	/// </summary>
	private FoundElement GetFoundElement(int x, int z)
	{
		Cell cell = Map.Instance.GetCell(x,z).GetComponent<Cell>();
		if(cell.IsWall)
			return FoundElement.WALL;
		if(Game.Instance.HaveMonster(x,z))
			return FoundElement.MONSTER;
		return FoundElement.NOTHING;
	}
	
}
