/*
 * Runs a temperature comparison activity. The player steps through the comparison scenes in a
 * loop, and choosing a thermometer type spawns two copies of that thermometer, which slide to a
 * left and a right slot and read the current scene's left and right temperatures. Changing scene
 * destroys the pair on screen and resets the buttons, so each scene needs a new choice. Two
 * self-restarting coroutines play reminder voice-over every 10 seconds, and their current handles
 * are kept in arrowTO and thermTO so they can be stopped and restarted.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class WC_Explore_Manager : MonoBehaviour {

    public TemperatureComparisonGroup[] comparisonScenes;

    public ThermometerController digitalThermometer;
    public ThermometerController mercuryThermometer;
    public ThermometerController gaugeThermometer;
    public RectTransform[] thermometerPositions;

    public BigPressyButton[] thermometerButtons;
    /// <summary>
    /// Left and right thermometers of the current pair; a non-null slot 0 is taken to mean a pair
    /// is on screen.
    /// </summary>
    ThermometerController[] currentThermometers = new ThermometerController[2];
    ThermometerType currentThermometerType = ThermometerType.MERCURY;

    int sceneIndex = 0;

    public VOManager vo;
    Coroutine arrowTO;
    Coroutine thermTO;

    void Start() {
        comparisonScenes[sceneIndex].SceneEnter(1);
        vo.PlayClip("intro", 0f, true);
        
        arrowTO = StartCoroutine(PlayArrowTO());
    }

    /// <summary>
    /// direction is expected to be +1 or -1, and the index wraps: with three scenes, stepping +1
    /// from index 2 lands on 0, and stepping -1 from 0 lands on 2.
    /// </summary>
    public void ChangeScene(int direction) {
        comparisonScenes[sceneIndex].SceneExit(direction);
        sceneIndex += direction;
        if(sceneIndex < 0) {
            sceneIndex = comparisonScenes.Length - 1;
        } else if(sceneIndex >= comparisonScenes.Length) {
            sceneIndex = 0;
        }
        comparisonScenes[sceneIndex].RandomizeScene();
        comparisonScenes[sceneIndex].SceneEnter(direction);

        DeselectThermometer();
        ResetThermometerButtons();

        if(arrowTO != null) {
            StopCoroutine(arrowTO);
        }
        arrowTO = StartCoroutine(PlayArrowTO());
        vo.Stop();
    }

    /// <summary>
    /// Moves the pressed button under the same parent as the spawned thermometers, keeping its
    /// local position values because worldPositionStays is false.
    /// </summary>
    public void GrabThermometer(int numericType) {
        thermometerButtons[numericType].transform.SetParent(digitalThermometer.transform.parent, false);
    }

    /// <summary>
    /// numericType both indexes thermometerButtons and is cast to ThermometerType, so button i must
    /// be the one for the type whose value is i. A type outside the switch logs an error and falls
    /// back to the digital thermometer.
    /// </summary>
    public void SelectThermometer(int numericType) {
        ThermometerType type = (ThermometerType)numericType;

        if(currentThermometers[0] != null) {
            DeselectThermometer();
        }

        //Disable other buttons
        for(int i=0; i < thermometerButtons.Length; i++) {
            if(i != numericType) {
                thermometerButtons[i].ResetButton(true);
            }
        }

        //Instantiate new thermometers
        GameObject thermToSpawn;
        switch(type) {
            case ThermometerType.DIGITAL:
                thermToSpawn = digitalThermometer.gameObject;
                vo.PlayClip("digital", 0f, true);
                break;

            case ThermometerType.MERCURY:
                thermToSpawn = mercuryThermometer.gameObject;
                vo.PlayClip("liquid", 0f, true);
                break;

            case ThermometerType.GAUGE:
                thermToSpawn = gaugeThermometer.gameObject;
                vo.PlayClip("dial", 0f, true);
                break;

            default:
                Debug.LogError("Not a valid thermometer type");
                thermToSpawn = digitalThermometer.gameObject;
                break;
        }

        // Each copy starts at the pressed button's position and tweens over 0.5 seconds to its
        // slot in thermometerPositions, index 0 for the left copy and 1 for the right.
        GameObject thermLeft = Instantiate(thermToSpawn);
        thermLeft.transform.SetParent(digitalThermometer.transform.parent, false);
        thermLeft.transform.localPosition = thermometerButtons[numericType].transform.localPosition;
        thermLeft.GetComponent<RectTransform>().DOAnchorPos(thermometerPositions[0].localPosition, 0.5f);


        GameObject thermRight = Instantiate(thermToSpawn);
        thermRight.transform.SetParent(digitalThermometer.transform.parent, false);
        thermRight.transform.localPosition = thermometerButtons[numericType].transform.localPosition;
        thermRight.GetComponent<RectTransform>().DOAnchorPos(thermometerPositions[1].localPosition, 0.5f);

        currentThermometers[0] = thermLeft.GetComponent<ThermometerController>();
        currentThermometers[1] = thermRight.GetComponent<ThermometerController>();

        // Each thermometer is set to zero before being adjusted to its side's scene temperature,
        // so every reading starts from the same value.
        currentThermometers[0].SetTemperature(0f);
        currentThermometers[0].AdjustTemperature(comparisonScenes[sceneIndex].LeftSceneTemp);

        currentThermometers[1].SetTemperature(0f);
        currentThermometers[1].AdjustTemperature(comparisonScenes[sceneIndex].RightSceneTemp);

        currentThermometerType = type;

        if(thermTO != null) {
            StopCoroutine(thermTO);
        }
        thermTO = StartCoroutine(PlayThermTO());
    }

    void DeselectThermometer() {
        if(currentThermometers[0] == null) {
            return;
        }
        Destroy(currentThermometers[0].gameObject);
        Destroy(currentThermometers[1].gameObject);
    }

    void ResetThermometerButtons() {
        for(int i=0; i < thermometerButtons.Length; i++) {
            thermometerButtons[i].ResetButton(true);
        }
    }

    IEnumerator PlayArrowTO() {
        yield return new WaitForSeconds(10f);

        vo.PlayClip("arrow_to", 0.5f, false);
        // Starting a fresh coroutine and storing its handle keeps arrowTO pointing at the live
        // one, so StopCoroutine in ChangeScene ends the repeating chain.
        arrowTO = StartCoroutine(PlayArrowTO());
    }

    IEnumerator PlayThermTO() {
        yield return new WaitForSeconds(10f);

        vo.PlayClip("therm_to", 0.5f, false);
        thermTO = StartCoroutine(PlayThermTO());
    }
}
