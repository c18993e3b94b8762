/*
 * Loads the neighbouring or current scene by build index, with the neighbours worked out once in
 * Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CycleScenes : MonoBehaviour {
    
    private int nextSceneIndex = 0;
    private int previousSceneIndex;
    
    void Start () {

		// Defaults wrap around: with five scenes, scene 4 gets next 0 and previous 3, and scene 0
		// gets previous 4.
		nextSceneIndex = 0;
		previousSceneIndex = SceneManager.sceneCountInBuildSettings - 1;

        if (SceneManager.GetActiveScene().buildIndex + 1 < SceneManager.sceneCountInBuildSettings) {
            nextSceneIndex = SceneManager.GetActiveScene().buildIndex + 1;
        }

        if (SceneManager.GetActiveScene().buildIndex - 1 >= 0) {
            previousSceneIndex = SceneManager.GetActiveScene().buildIndex - 1;
        }

    }
	
	void Update () {
	
	}

    public void NextScene() {
        SceneManager.LoadScene(nextSceneIndex);
    }

    public void PreviousScene() {
        SceneManager.LoadScene(previousSceneIndex);
    }

    public void ReloadCurrentScene() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

}
