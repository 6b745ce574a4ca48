using UnityEngine;

public class ItemController : MonoBehaviour {

    public static ItemController Instance { get; set; }

	// Use this for initialization
    void Awake() {
        // Whichever instance wakes last becomes Instance.
        Instance = this;
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
