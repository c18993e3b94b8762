/*
 * Runs a matching round in which each scene shows one character with a target of hot or cold, and
 * the player picks a temperature to reach it. Scenes wait 12.8 units to the side and slide in with
 * DOTween. SetupScene resets the active scene, picks the next character and a random target, and
 * OnTemperatureChange compares the resulting environment with that target to play a correct or
 * incorrect reaction.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WC_UpClose_Manager : MonoBehaviour {

    public enum EnvironmentType {HOT, COLD, NEUTRAL};

    EnvironmentType currentTemp = EnvironmentType.NEUTRAL;
    /// <summary>
    /// Temperatures up to 50 count as cold and temperatures from 60 up count as hot; 51 to 59,
    /// including the starting 56, leave the environment unchanged.
    /// </summary>
    float hotThreshold = 60f;
    float coldThreshold = 50f;
    int temperature = 56;
    public EnvironmentType targetTemp;

    public UpCloseWeatherEnvironment[] upCloseScenes;
    UpCloseWeatherEnvironment activeScene;

    public BigPressyButton[] tempButtons;
    public BigPressyButton nextButton;
    public GameObject[] calloutArrows;

    int sceneIndex = 0;
    int characterIndex = 0;
    UpCloseWeatherEnvironment.WCUCharacter activeChar;
    string currentOutfit;

    public VOManager vo;


    void Start() {
        activeScene = upCloseScenes[sceneIndex];
        for(int i=0; i < upCloseScenes.Length; i++) {
            upCloseScenes[i].transform.position = new Vector3(12.8f, 0f, 0f);
        }
        upCloseScenes[sceneIndex].transform.position = Vector3.zero;

        SetupScene();
    }

    void SetupScene() {

        currentTemp = EnvironmentType.NEUTRAL;
        temperature = 56;
        for(int i=0; i < calloutArrows.Length; i++) {
            calloutArrows[i].SetActive(true);
        }
        nextButton.HideButton(0f);

        activeScene.ResetScene();
        activeScene.ResetCharacters();

        // The index advances before the character is chosen, so starting from 0 the first scene
        // shows del, then dee, then dot, cycling through the three.
        characterIndex = (characterIndex + 1) % 3;
        switch(characterIndex) {
            case 0:
                activeChar = activeScene.dot;
                break;
            case 1:
                activeChar = activeScene.del;
                break;
            case 2:
                activeChar = activeScene.dee;
                break;
            default:
                activeChar = activeScene.dot;
                Debug.LogError("Character index out of range");
                break;
        }

        activeChar.clip.gameObject.SetActive(true);

        vo.Stop();
        // The target is hot or cold with equal chance, and the matching outfit name is stored for
        // SetCharacterAnimation.
        if(Random.value > 0.5f) {
            targetTemp = EnvironmentType.HOT;
            currentOutfit = activeChar.hotOutfit;
            vo.PlayClip(activeChar.hotClip, 0f, true);
        } else {
            targetTemp = EnvironmentType.COLD;
            currentOutfit = activeChar.coldOutfit;
            vo.PlayClip(activeChar.coldClip, 0f, true);
        }

        activeChar.clip.transform.parent = activeScene.characterPosition.parent;
        activeChar.clip.transform.position = activeScene.characterPosition.position;

        SetCharacterAnimation("Idle");
    }

    public void ChangeScene(int direction) {
        // For direction +1 the old scene slides to x -12.8 while the new one starts at +12.8 and
        // slides to 0, both over one second; -1 mirrors this. The index wraps at both ends.
        activeScene.transform.DOMoveX(-12.8f * direction, 1f);
        if(sceneIndex + direction >= upCloseScenes.Length) {
            sceneIndex = 0;
        } else if(sceneIndex + direction < 0) {
            sceneIndex = upCloseScenes.Length - 1;
        } else {
            sceneIndex = sceneIndex + direction;
        }
        activeScene = upCloseScenes[sceneIndex];
        activeScene.transform.position = new Vector3(12.8f * direction, 0f, 0f);
        activeScene.transform.DOMoveX(0f, 1f);

        SetupScene();
    }

    public void OnTemperatureChange(int newTemp) {

        temperature = newTemp;
        nextButton.ResetButton(true);

        for(int i = 0; i < calloutArrows.Length; i++) {
            calloutArrows[i].SetActive(false);
        }
        
        bool correctInput = false;
        // The code reacts only when the temperature enters a different band. With a hot target,
        // choosing 45 gives the incorrect reaction, choosing 40 next does nothing, and choosing 70
        // after that gives the correct one.
        if(temperature <= coldThreshold && currentTemp != EnvironmentType.COLD) {
            currentTemp = EnvironmentType.COLD;
            activeScene.SetScene(currentTemp);
            if(currentTemp == targetTemp) {
                correctInput = true;
                OnCorrect();
            } else {
                correctInput = false;
                OnIncorrect();
            }
        }
        else if(temperature >= hotThreshold && currentTemp != EnvironmentType.HOT) {
            currentTemp = EnvironmentType.HOT;
            activeScene.SetScene(currentTemp);
            if(currentTemp == targetTemp) {
                correctInput = true;
                OnCorrect();
            } else {
                correctInput = false;
                OnIncorrect();
            }
        }
    }

    void OnCorrect() {
        SetCharacterAnimation("Correct");

        // Stops any current voice-over before queuing the sound effect and the scene prompt, then
        // starts the queue.
        vo.Stop();
        vo.AddClip("ca_sfx", 0f);
        vo.AddClip("scene_to", 5f);
        vo.Play();
    }

    void OnIncorrect() {
        SetCharacterAnimation("Incorrect");

        vo.Stop();
        vo.AddClip("wa_sfx", 0f);
        vo.AddClip("wa_vo", 0.5f);
        vo.AddClip("scene_to", 5f);
        vo.Play();
    }

    void SetCharacterAnimation(string animName) {
        // Sequence names are the outfit followed by an underscore and the animation, such as the
        // hot outfit name followed by "_Idle".
        string animationString = currentOutfit + "_" + animName;

        activeChar.clip.setSequence(animationString, true);
    }
}
