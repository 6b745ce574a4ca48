/*
 * Shows a random ending image, fades it in, holds it and fades it out, then loads the main scene.
 */
using UnityEngine;
using System.Collections;

public class GameOverScene : MonoBehaviour {

    public Texture2D[] ends;

	// Use this for initialization
	void Start () {
        Screen.showCursor = false;
        // The int overload of Random.Range excludes its upper bound, so every index of ends can be
        // picked.
        renderer.material.mainTexture = ends[Random.Range(0, ends.Length)];
        setAlpha(0f);
        StartCoroutine(FadeIn());

	}
    private void setAlpha(float a){
        Color color = renderer.material.color;
        color.a = a;
        renderer.material.color = color;
    }
    private IEnumerator FadeIn() {
        Debug.Log("start");
        for (int t = 0; t < 20; t++)
        {
            setAlpha(t * 0.05f);
            yield return new WaitForSeconds(0.1f);
        }
        setAlpha(1f);
        Debug.Log("wait");
        yield return new WaitForSeconds(5f);
        // Counting down from 20 fades from 1.0 to 0 in 21 steps of 0.1 s; the fade-in stops at
        // 0.95 before the explicit 1.
        for (int t = 20; t >= 0; t--)
        {
            setAlpha(t * 0.05f);
            yield return new WaitForSeconds(0.1f);
        }
        setAlpha(0f);
        Debug.Log("stop");

        Application.LoadLevel("mainscene");
    }
	// Update is called once per frame
	void Update () {
	
	}
}
