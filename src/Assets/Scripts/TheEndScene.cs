/*
 * Shows each ending texture in turn on this renderer, fading it in over 2 s, holding it for 5 s,
 * fading it out over about 2 s and pausing 1 s, then quits the application.
 */
using UnityEngine;
using System.Collections;

public class TheEndScene : MonoBehaviour {

	public Texture2D[] ends;
	
	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
		
		// Starts fully transparent so the first image doesn't flash before its fade.
		setAlpha(0);
		StartCoroutine(FadeIn());		
	}
	
	void setAlpha(float a) {
		Color color = renderer.material.color;
		
		color.a = a;
		
		renderer.material.color = color;
	}
	
	IEnumerator FadeIn() {
		Debug.Log("start");
		for(int count=0;count < ends.Length;count++){
			renderer.material.mainTexture = ends[count];
			for(int i = 0; i < 20; i++) {	
				setAlpha(i * 0.05f);					
				yield return new WaitForSeconds(0.1f);
			}
			setAlpha(1);
			Debug.Log("wait");
			yield return new WaitForSeconds(5f);
			for(int i = 20; i >= 0; i--) {	
				setAlpha(i * 0.05f);					
				yield return new WaitForSeconds(0.1f);
			}
			setAlpha(0);
			Debug.Log("stop");
			yield return new WaitForSeconds(1f);
		}
		Application.Quit();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
}
