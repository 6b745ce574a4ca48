/*
 * Tracks a three-shell shotgun, gating each shot on the shot sound and on an automatic reload that
 * begins when the last shell is fired.
 */
using UnityEngine;
using System.Collections;

public class ShooterController : MonoBehaviour {

 	int full_shells = 3;
	int shells;
	bool reloading;
	
	public static ShooterController Instance { get; set; }
	
	void Awake() {
		Instance = this;
	}
	
	void Start () {
		shells = full_shells;
	}
	
	void Update () {	
	}
	
	void OnGUI() {
		if(Game.isDebugMode)
		{
			if (GUI.Button(new Rect(10, 250, 150, 20), "TryShot"))
				TryShot ();
		}

	}
	
	public bool TryShot() {
		if (SoundController.Instance.IsPlayingShot()) { 
			return false;	
		}
		if (reloading) {
			SoundController.Instance.PlayShotClick();
 			return false;
		}
		shells--;
		// The emptying shot's sound is played by ReloadTime, so PlayShot is skipped here.
		if (!reloading && shells == 0) {
			reloading = true;
			StartCoroutine(ReloadTime());
			return true;
		}
		SoundController.Instance.PlayShot();
		return true;
	}
	
	/// <summary>
	/// Reloading takes 1 s plus 0.5 s per shell, 2.5 s for three, and TryShot only clicks until it
	/// ends.
	/// </summary>
	IEnumerator ReloadTime() {
		
		SoundController.Instance.PlayShot();
		yield return new WaitForSeconds(1);
		for(int i=0;i<full_shells;i++){
			SoundController.Instance.PlayOneShotgunLoading();
			yield return new WaitForSeconds(0.5f);
		}
 
		shells = full_shells;
		reloading = false;
	}
	
	public void FoundShells(int number) {
		shells += number;
		SoundController.Instance.PlayShotgunLoading(number);
	}
}
