/*
 * Plays the player's reactions one at a time: callers queue reactions, and once per second Update
 * clears the brief animations and starts the next queued one. LEFT, RIGHT, COMMEMORATION and SHOOT
 * are brief poses cleared on the next tick; any other reaction becomes the lasting main state,
 * shown as alert, despair or idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerFace : MonoBehaviour {

    private Queue<PlayerPerception.Reaction> _queue;
    private float _refreshRate = 1;
    /// <summary>
    /// This starts at zero, so the first Update acts at once.
    /// </summary>
    private float _timeLeft;
    private PlayerPerception.Reaction _last;
    private PlayerPerception.Reaction _main = PlayerPerception.Reaction.NORMAL;
    public GameObject model;
    private PlayerAnimationController _controller;
    // Use this for initialization
	void Start () {
        _queue = new Queue<PlayerPerception.Reaction>();
	    _controller  = model.GetComponent<PlayerAnimationController>();
        
	}
	
	// Update is called once per frame
	void Update () {
        _timeLeft -= Time.deltaTime;
        if (_timeLeft > 0)
        {
            return;
        }
        //Stop last
        _timeLeft = _refreshRate;
        // Clearing happens even when the queue is empty, so a brief pose lasts at most one refresh
        // period.
        StopAnimation(_last);
        
        if (_queue.Count == 0) {
            return;
        }
        //Start another animation
        PlayerPerception.Reaction reaction = _queue.Dequeue();
        Debug.Log(string.Format("[PlayerFace] Anim={0}", reaction));
        switch (reaction)
        {
            case PlayerPerception.Reaction.LEFT:
                _controller.LOOKLEFT(true);break;
            case PlayerPerception.Reaction.RIGHT:
                _controller.LOOKRIGHT(true); break;
            case PlayerPerception.Reaction.COMMEMORATION:
                _controller.RELIEF(true);break;
            case PlayerPerception.Reaction.SHOOT:
                _controller.SHOOT(true); break;
            default:
                SetMainReaction(reaction) ;break;
        }

        _last = reaction;
	}

    public void StopAnimation(PlayerPerception.Reaction reaction) {
        _controller.LOOKLEFT(false);
        _controller.LOOKRIGHT(false);
        _controller.FINDITEM(false);
        _controller.RELIEF(false);
        _controller.SHOOT(false);
        _controller.ALERT(_main == PlayerPerception.Reaction.ALERT);
        _controller.DESPAIR(_main == PlayerPerception.Reaction.DESPERATE);
        // Because _main is unchanged, this call returns at once, which keeps StopAnimation and
        // SetMainReaction from recursing.
        SetMainReaction(this._main);
    }

    public void SetMainReaction(PlayerPerception.Reaction reaction) {
        if (_main == reaction)
        {
            return;
        }
        // _main must be assigned before StopAnimation runs, or StopAnimation's call back into this
        // method would recurse without end.
        this._main = reaction;
        StopAnimation(PlayerPerception.Reaction.SHOOT);
        if (reaction == PlayerPerception.Reaction.ALERT)
        {
            _controller.ALERT(true);
        }
        else if (reaction == PlayerPerception.Reaction.DESPERATE)
        {
            _controller.DESPAIR(true);
        }
        else { _controller.IDLE(true); }
    }
    
    public void QueueReaction(PlayerPerception.Reaction reaction) {
        Debug.Log(string.Format("[PlayerFace] EnqueueReaction reaction={0}", reaction));
        // Only a repeat of the reaction last started is dropped; e.g. while LEFT is playing,
        // queueing RIGHT twice enqueues both.
        if (_last == reaction)
        {
            return;
        }
        _queue.Enqueue(reaction);
    }

}
