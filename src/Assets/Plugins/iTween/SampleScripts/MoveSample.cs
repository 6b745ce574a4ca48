using UnityEngine;

//this scripts moves a cube between its position and 2 Unity units to the right (x)
//easeType specifies how the movement should be influenced
//loopType determines if the cube moves in a ping-pong like fashion or just jumps back to its original position

public class MoveSample : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
        // MoveBy is relative to the current position, so the cube travels 2 units along x and
        // pingPong brings it back, repeating forever after a 0.1 s delay.
        iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
