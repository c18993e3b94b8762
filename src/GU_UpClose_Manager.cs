/*
 * Runs umbrella rounds in which one good and one leaking umbrella are shown on two buttons in
 * random order. Choosing one shows that umbrella in the scene and turns on rain collision. It also
 * plays Dot's happy or sad sequence with matching voice clips. Four seconds later, a correct pick
 * loads a fresh pair, while a wrong pick keeps the same pair. umbrellaListIndex walks both
 * shuffled lists together and wraps with a reshuffle at the shorter list's length.
 */
using System.Collections;
using System.Collections.Generic;
using ExtensionMethods;
using GAF.Asset;
using GAF.Core;
using GAF.Objects;
using GAFInternal.Data;
using UnityEngine;
using GAFInternal.Parsers;
using System;

public class GU_UpClose_Manager : MonoBehaviour {
    public GAFMovieClip dotAnim;
    public GAFObject umbrellaObject;
    private List<GAFAtlasElementData> customRegions;

    public List<Umbrella> goodUmbrellas;
    public List<Umbrella> badUmbrellas;
    private int minUmbrellaCount;
    private int umbrellaListIndex;
    private Umbrella[] currentPair = new Umbrella[2];
    private GameObject activeUmbrella;

    public ParticleSystem umbrellaRainParticles;
    private ParticleSystem.CollisionModule rainCollision;

    public ParticleSystem rainDropHits;
    public ParticleSystem umbrellaDrips;
    private ParticleSystem.EmissionModule drips;

    public BigPressyButton[] umbrellaSelectButtons;

    public VOManager vo;

    void Start() {
        customRegions = dotAnim.asset.getCustomRegions(1f);

        umbrellaObject.GetComponent<MeshRenderer>().enabled = false;

        // Each umbrella's leaks flag comes from which list it is in, overriding whatever the
        // inspector held; that flag alone decides right or wrong.
        for (int i = 0; i < goodUmbrellas.Count; i++) {
            goodUmbrellas[i].umbrellaInScene.SetActive(false);
            goodUmbrellas[i].leaks = false;
        }
        for (int i = 0; i < badUmbrellas.Count; i++) {
            badUmbrellas[i].umbrellaInScene.SetActive(false);
            badUmbrellas[i].leaks = true;
        }

        goodUmbrellas.Shuffle();
        badUmbrellas.Shuffle();

        // Capping at the shorter list keeps umbrellaListIndex valid for both lists; with 5 good
        // and 3 bad umbrellas, only 3 pairs are used before reshuffling.
        minUmbrellaCount = Mathf.Min(goodUmbrellas.Count, badUmbrellas.Count);

        rainCollision = umbrellaRainParticles.collision;
        drips = umbrellaDrips.emission;

        SetupUmbrellaChoices();

        vo.AddClip("intro", 0f);
        vo.AddClip("intro2", .3f);
        vo.Play();
    }

    void SetupUmbrellaChoices() {
        // Randomizing the order keeps the good umbrella from always sitting on the same button.
        if (UnityEngine.Random.value > .5f) {
            currentPair[0] = goodUmbrellas[umbrellaListIndex];
            currentPair[1] = badUmbrellas[umbrellaListIndex];
        } else {
            currentPair[0] = badUmbrellas[umbrellaListIndex];
            currentPair[1] = goodUmbrellas[umbrellaListIndex];
        }

        for (int i = 0; i < 2; i++) {
            // ResetButton also slides the buttons back in after a correct pick hid them.
            umbrellaSelectButtons[i].ResetButton();
            umbrellaSelectButtons[i].buttonIcon.GetComponent<UnityEngine.UI.Image>().sprite = currentPair[i].icon;
        }

        // Example with minUmbrellaCount 3: pairs use indices 0, 1, 2, and after index 2 the index
        // returns to 0 and both lists are reshuffled.
        if (umbrellaListIndex + 1 >= minUmbrellaCount) {
            umbrellaListIndex = 0;
            goodUmbrellas.Shuffle();
            badUmbrellas.Shuffle();
        } else {
            umbrellaListIndex++;
        }

        dotAnim.setSequence("Raining_Idle", true);
        if (activeUmbrella != null) {
            activeUmbrella.SetActive(false);
        }
        SetRain(false);
    }

    public void ChooseUmbrella(int choice) {
        if (activeUmbrella != null) {
            activeUmbrella.SetActive(false);
        }
        // choice indexes currentPair, so it must be 0 or 1.
        currentPair[choice].umbrellaInScene.SetActive(true);
        activeUmbrella = currentPair[choice].umbrellaInScene;
        SetRain(true, currentPair[choice].leaks);

        StartCoroutine(OnUmbrellaChoice(choice));
    }

    IEnumerator OnUmbrellaChoice(int choice) {
        vo.Stop();

        bool isRightAnswer = false;
        if (currentPair[choice].leaks) {
            isRightAnswer = false;
            dotAnim.setSequence("Raining_Sad", true);

            vo.AddClip("wa_sfx", .3f);
            vo.AddClip((UnityEngine.Random.value > .5f) ? "wa1" : "wa2", .3f);
            vo.Play();
        } else {
            isRightAnswer = true;
            dotAnim.setSequence("Raining_Happy", true);

            vo.AddClip("ca_sfx", .3f);
            vo.Play();

            // PressDown sets each button's pressed state, so further taps are ignored while the
            // buttons slide away during the feedback wait.
            umbrellaSelectButtons[0].PressDown();
            umbrellaSelectButtons[0].HideButton(1f);
            umbrellaSelectButtons[1].PressDown();
            umbrellaSelectButtons[1].HideButton(1f);
        }

        // Gives the feedback voice and animation time to play before the next pair appears.
        yield return new WaitForSeconds(4f);
        if (currentPair[choice].leaks) {
            // if we choose badly the same pair stays up
        } else {
            // if we pick right we get new ones
            SetupUmbrellaChoices();
        }
    }

    /// <summary>
    /// Sets the state of the rain.
    /// </summary>
    /// <param name="blocked">If set to <c>true</c> blocked from raining on the character.</param>
    void SetRain(bool blocked, bool dripping = false) {
        // The collision module struct cached in Start writes through to the particle system, so
        // enabling it makes rain hit the umbrella instead of falling through.
        if (blocked) {
            rainCollision.enabled = true;
        } else {
            rainCollision.enabled = false;
        }
    }
}

[Serializable]
public class Umbrella {
    public GameObject umbrellaInScene;
    public Sprite icon;
    public bool leaks;
    public string vo;
}

/// <summary>
/// Lets UmbrellaPairList assets be created from the Unity asset menu.
/// </summary>
[CreateAssetMenu]
public class UmbrellaPairList : ScriptableObject {
    public Umbrella[] umbrellas;
}
