/*
 * Wraps the player's Animator: each method sets one boolean parameter by name, and Update copies
 * several of those parameters into public fields every frame, exposing their current values.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour {

    /// <summary>
    /// This is fetched in Awake, which Unity runs before any Start, so other scripts can call the
    /// setters from their own Start.
    /// </summary>
    private Animator animator;

    public static PlayerAnimationController Instance { get; set; }
    public bool walkStatus;
    public bool idleStatus;
    public bool leftStatus;
    public bool rightStatus;
    public bool reliefStatus;
    public bool finditemStatus;
    public bool despairStatus;

    void Awake() {
        Instance = this;
        animator = GetComponent<Animator>();        
    }

    /// <summary>
    /// Each setter's string must match a bool parameter defined in the Animator controller.
    /// </summary>
    public void IDLE(bool enabled) {
        animator.SetBool("idle", enabled);
    }
    public void WALK(bool enabled) {
        animator.SetBool("walk", enabled);
    }
    public void RUN(bool enabled) {
        animator.SetBool("run", enabled);
    }

    public void DESPAIR(bool enabled) {
        animator.SetBool("despair", enabled);
    }

    //alert
    public void ALERT(bool enabled) {
        animator.SetBool("alert", enabled);
    }

    //lookright
    public void LOOKRIGHT(bool enabled) {
        animator.SetBool("lookright", enabled);
    }
    //lookleft
    public void LOOKLEFT(bool enabled) {
        animator.SetBool("lookleft", enabled);
    }
    //death
    public void DEATH(bool enabled) {
        animator.SetBool("death", enabled);
    }

    //relief
    public void RELIEF(bool enabled) {
        animator.SetBool("relief", enabled);
    }

    //shoot
    public void SHOOT(bool enabled) {
        animator.SetBool("shoot", enabled);
    }
    //reload
    public void RELOAD(bool enabled) {
        animator.SetBool("reload", enabled);
    }
    //nobullet
    public void NOBULLET(bool enabled) {
        animator.SetBool("nobullet", enabled);
    }
    //finditem
    public void FINDITEM(bool enabled) {
        animator.SetBool("finditem", enabled);
    }
	// Use this for initialization
	void Start () {
        // Idle is raised once at start; later changes come from PlayerFace and PlayerMovement.
        IDLE(true);
	}
	
	// Update is called once per frame
	void Update () {
        // These fields are rewritten every frame, so values typed into them in the inspector are
        // overwritten and do not drive the animator.
        walkStatus = animator.GetBool("walk");
        idleStatus = animator.GetBool("idle");
        leftStatus = animator.GetBool("lookleft");
        rightStatus = animator.GetBool("lookright");
        reliefStatus = animator.GetBool("relief");
        finditemStatus = animator.GetBool("finditem");
        despairStatus = animator.GetBool("despair");
	}
}
