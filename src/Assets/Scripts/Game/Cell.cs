/*
 * Holds one maze cell's flags and grid coordinates and, in the editor, draws a sphere coloured by
 * its type.
 */
using UnityEngine;

public class Cell : MonoBehaviour {

    public bool IsWall = false;
    public bool HaveBullets = false;
    public bool HaveGun = false;
    public bool IsEnd = false;

    public int X { get; set; }

    public int Z { get; set; }

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnDrawGizmos() {
        Gizmos.color = IsWall ? Color.red: Color.yellow;
        // Green for the end cell overrides both the wall and floor colours.
        if (IsEnd)
        {
            Gizmos.color = Color.green;
        }
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
