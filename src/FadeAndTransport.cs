/*
 * On Start, waits waitTime seconds, sets the assigned ScreenFade's fadeDirection to 1, then loads
 * nextScene by name one second later.
 */
using UnityEngine;
using System.Collections;
using VELVATIX.Trampoline;
using UnityEngine.SceneManagement;

public class FadeAndTransport : MonoBehaviour {

    public ScreenFade screenFade;
    public float waitTime = 0;
    public string nextScene;

	// Use this for initialization
	void Start () {
        StartCoroutine(WaitAndTransport());
	}

    IEnumerator WaitAndTransport() {
        yield return new WaitForSeconds(waitTime);
        screenFade.fadeDirection = 1;
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(nextScene);
    }

}
