using UnityEngine;

//this scripts rotaes a cube between its own rotation and -90 degrees around its x axis
//easeType specifies how the rotation should be influenced
//loopType determines if the cube rotates in a ping-pong like fashion or just jumps back to its original rotation

public class RotateSample : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {	
        // RotateBy amounts are fractions of a full turn, so 0.25 is a quarter turn (90 degrees);
        // pingPong swings it back and forth after a 0.4 s delay.
        iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
