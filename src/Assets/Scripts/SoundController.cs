/*
 * Owns the game's audio through five AudioSources created at Start and exposes the play calls used
 * by the shotgun and player code. Footsteps loop the whole time and are heard or silenced only
 * through volume fades. A string state lets a newer fade cancel an older one. From Update, the
 * ambience track is replaced at random intervals.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour  {

	public static SoundController Instance { get; set; }

	void Awake() {
		Instance = this;
	}
 
	AudioSource background;
	AudioSource footSteps;
	AudioSource shotgun;
	AudioSource voice;
	AudioSource playerDeath;
	
	float nextAmbienceChange;
	
	public AudioClip shotgunLoadBulletClip;
	public AudioClip shotgunShotClip;
	public AudioClip shotgunShotAndReloadClip;
	public AudioClip shotgunClickClip;
		
	public AudioClip walkClip;
	public AudioClip runClip;

	public AudioClip deathClip;

	string footStepState = "none";
	
	public AudioClip[] ambienceClips;
	
	private float defaultFootStepVolume = 0.3f;

	public bool IsPlayingFootSteps { get; set; }
	
	
	void Start () {
		
		background 		= (AudioSource) gameObject.AddComponent ("AudioSource");
		footSteps 		= (AudioSource) gameObject.AddComponent ("AudioSource");
		shotgun   		= (AudioSource) gameObject.AddComponent ("AudioSource");
		voice   		= (AudioSource) gameObject.AddComponent ("AudioSource");
		playerDeath   	= (AudioSource) gameObject.AddComponent ("AudioSource");
		
		footSteps.loop = true;
		
		// Footsteps start out playing silently; PlayFootSteps and StopFootSteps only change the
		// volume.
		footSteps.volume = 0f;
		footSteps.clip = walkClip;
		footSteps.Play();

		shotgun.volume = 0.8f;

		playerDeath.clip = deathClip;
			
	}
	

	
	void Update() {

		if (Time.time > nextAmbienceChange) {
			ChangeAmbience();	
		}
	}

	void OnGUI() {
		if(Game.isDebugMode)
		{
			if (GUI.Button(new Rect(10, 10, 150, 20), "play walk"))
				PlayFootSteps();
			
			if (GUI.Button(new Rect(10, 30, 150, 20), "stop walk"))
				StopFootSteps();
			
			if (GUI.Button(new Rect(10, 50, 150, 20), "walk"))
				SetWalking();
			
			if (GUI.Button(new Rect(10, 70, 150, 20), "running"))
				SetRunning();
			
			if (GUI.Button(new Rect(10, 90, 150, 20), "change ambience"))
				ChangeAmbience();
			
			if (GUI.Button(new Rect(10, 110, 150, 20), "shotgun load"))
				PlayShotgunLoading(3);
			
			if (GUI.Button(new Rect(10, 130, 150, 20), "shotgun shot and reload"))
				PlayShotAndReload();
			
			if (GUI.Button(new Rect(10, 150, 150, 20), "shotgun shot"))
				PlayShot();
			
			if (GUI.Button(new Rect(10, 170, 150, 20), "shotgun click"))
				PlayShotClick();			
		}
 	}
	
	/// <summary>
	/// Checks footStepState at every step, so calling PlayFootSteps mid-fade makes this coroutine
	/// quit at its next step. The volume goes 0.3, 0.27 … 0.03 over one second, then 0.
	/// </summary>
	IEnumerator FadeOutFootSteps() {
		for(int i = 10; i > 0; i--) {
			if (footStepState != "fadeout") {
				yield break;	
			}
			footSteps.volume = i * 0.1f * defaultFootStepVolume;
			yield return new WaitForSeconds(0.1f);
		}
		if (footStepState != "fadeout") yield break;
		footSteps.volume = 0;
		footStepState = "none";
	}
	
	/// <summary>
	/// Mirrors the fade-out: 0, 0.03 … 0.27 over one second, then the full 0.3, unless
	/// StopFootSteps changed the state first.
	/// </summary>
	IEnumerator FadeInFootSteps() {
		for(int i = 0; i < 10; i++) {
			if (footStepState != "fadein") {
				yield break;	
			}
			footSteps.volume = i * 0.1f * defaultFootStepVolume;
			yield return new WaitForSeconds(0.1f);
		}
		if (footStepState != "fadein") yield break;
		footSteps.volume = defaultFootStepVolume;
		footStepState = "none";
	}	
	
	public void ChangeAmbience() {
		// The integer overload excludes its upper bound, so only indices 0 to 3 of ambienceClips
		// can be picked.
		int random = Random.Range (0, 4);
		
		AudioClip theNewClip = ambienceClips[random];
		
		background.clip = theNewClip;
		background.volume = 0.1f;
		
		audio.Play();
		
		// The next change comes 30 to 150 seconds from now; for example, Random.value 0.5 gives 90
		// s.
		nextAmbienceChange = Time.time + Random.value * 120 + 30;
	}
	
	public void PlayTheKingIsDead()
	{
		playerDeath.Play();
	}
	public void PlayFootSteps() {
		IsPlayingFootSteps = true;
		footStepState = "fadein";
		
		StartCoroutine(FadeInFootSteps());
	}
	
	public void StopFootSteps() {

		IsPlayingFootSteps = false;
		footStepState = "fadeout";
		StartCoroutine(FadeOutFootSteps());
	}
	
	/// <summary>
	/// Swapping the clip restarts the loop but keeps the current fade volume.
	/// </summary>
	public void SetWalking() {
 		footSteps.clip = walkClip;
		footSteps.Play();
	}
	
	public void SetRunning() {
		footSteps.clip = runClip;
		footSteps.Play();
	}
	
	public void PlayShot() {
		shotgun.clip = shotgunShotClip;
		shotgun.Play();
	}

	public void PlayShotAndReload() {
		shotgun.clip = shotgunShotAndReloadClip;
		shotgun.Play();
	}
	
	public void PlayShotClick() {
		shotgun.clip = shotgunClickClip;
		shotgun.Play();
	}
	
	/// <summary>
	/// Replays the load clip numShots times, 0.5 s apart; each Play restarts the same source, so a
	/// longer clip is cut short.
	/// </summary>
	public void PlayShotgunLoading(int numShots) {
		shotgun.clip = shotgunLoadBulletClip;
		StartCoroutine(Reload(numShots));
 	}
	
	public void PlayOneShotgunLoading() {
		shotgun.clip = shotgunLoadBulletClip;
		shotgun.Play();
 	}
	
	/// <summary>
	/// ShooterController uses this as its rate limit: it allows no new shot while any shotgun clip
	/// is playing, including a click or a load.
	/// </summary>
	public bool IsPlayingShot() {
		return shotgun.isPlaying;
	}
 
	IEnumerator Reload(int numShots) {
		for(int i=0;i<numShots;i++){
			shotgun.Play();
			yield return new WaitForSeconds(0.5f);
		}
	}
}
