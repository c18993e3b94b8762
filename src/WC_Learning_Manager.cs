/*
 * Drives a weather scene from a temperature slider and sun and rain buttons. ChangeTemperature
 * maps the slider value to a season, and ChangeSeason pushes that season to the season objects,
 * colour transitions and GAF animations. SetCorrectPrecipitation then sets particles, button
 * states and ambient sound from the shared season and isPrecipitating fields. Each animation plays
 * a one-shot transition, and the clip's stop event then switches it to a looping idle, while two
 * coroutines give voice-over hints.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GAF.Core;

public class WC_Learning_Manager : MonoBehaviour {

    //Season thresholds
    //Ice: 25, Winter: 50, Summer: 100
    int temperature = 72;

    /// <summary>
    /// Each threshold is an inclusive upper bound: up to 25 is ice, 26 to 50 is winter and 51 to
    /// 100 is summer. Above 100 no branch in ChangeTemperature matches, so the season stays as it
    /// was.
    /// </summary>
    int iceThreshold = 25;
    int winterThreshold = 50;
    int summerThreshold = 100;

    bool isPrecipitating = true;

    public Slider tempSlider;

    public Button sunButton;
    public Button rainButton;

    WeatherSeason lastSeason;
    WeatherSeason season;
    public SeasonObjectGroup[] seasonObjects;
    public SeasonColorTransition[] seasonColors;
    public GAFMovieClip[] sceneAnimations;
    public ParticleSystem[] snow;
    public ParticleSystem[] rain;

    public GameObject precipArrow;
    public GameObject tempArrow;

    /// <summary>
    /// Stays false while Start runs, so the SetPrecipitation(true) call there plays no rain or snow
    /// response.
    /// </summary>
    bool setupComplete = false;

    Coroutine toCoroutine;

    public VOManager vo;
    public MusicManager music;
    public MusicManager environmentSounds;


    /// <summary>
    /// The calls here run before toCoroutine exists, so their timeout restart is skipped until the
    /// timeout is started further down. Both arrows are shown only after SetPrecipitation, which
    /// hides the precipitation arrow.
    /// </summary>
    void Start() {
        ChangeTemperature();
        ChangeSeason(WeatherSeason.SUMMER);
        SetPrecipitation(true);
        music.PlayOverlayTrack("hot");
        precipArrow.SetActive(true);
        tempArrow.SetActive(true);
        for(int i=0; i < sceneAnimations.Length; i++) {
            // clip is declared inside the loop, so each stop handler captures its own clip rather
            // than the last one in the array.
            GAFMovieClip clip = sceneAnimations[i];
            clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
            clip.on_stop_play += delegate(GAFInternal.Core.IGAFMovieClip obj) {
                FinishTransition(clip);
            };
        }
        vo.PlayClip("intro", 0f, true);
        toCoroutine = StartCoroutine(TimeoutVo());
        StartCoroutine(PromptVo());

        setupComplete = true;
    }

    public void SetPrecipitation(bool precipitationIsOn) {
        isPrecipitating = precipitationIsOn;
        SetCorrectPrecipitation();
        // Hiding the arrow marks the precipitation control as used, and TimeoutVo reads that to
        // choose its hint.
        precipArrow.SetActive(false);

        for(int i=0; i < sceneAnimations.Length; i++) {
            sceneAnimations[i].setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
            sceneAnimations[i].setSequence(GetAnimationString(false), true);
        }

        if(setupComplete && precipitationIsOn) {
            // Above the winter threshold the response is rain, so a temperature of 51 plays
            // rain_response and 50 plays snow_response.
            vo.PlayClip(temperature > winterThreshold ? "rain_response" : "snow_response", 0f, true);
        }

        if(toCoroutine != null) {
            StopCoroutine(toCoroutine);
            toCoroutine = StartCoroutine(TimeoutVo());
        }

        ScreenshotManager.Instance.TakeScreenshotDelayed(2f);
    }

    public void ChangeTemperature() {
        temperature = (int)tempSlider.value;
        tempArrow.SetActive(false);

        // Season and music change only when the temperature moves into a different band. For
        // example, moving the slider from 40 to 30 stays in winter and does nothing, while moving
        // from 30 to 20 switches to ice and plays the cold overlay.
        if(temperature <= iceThreshold) {
            if(season != WeatherSeason.ICE) {
                ChangeSeason(WeatherSeason.ICE);
                music.PlayOverlayTrack("cold");
            }
        }
        else if(temperature <= winterThreshold) {
            if(season != WeatherSeason.WINTER) {
                ChangeSeason(WeatherSeason.WINTER);
                music.PlayOverlayTrack("cold");
            }
        }
        else if(temperature <= summerThreshold) {
            if(season != WeatherSeason.SUMMER) {
                ChangeSeason(WeatherSeason.SUMMER);
                music.PlayOverlayTrack("hot");
            }
        }
    }

    void ChangeSeason(WeatherSeason newSeason) {
        lastSeason = season;
        season = newSeason;

        for(int i=0; i < seasonObjects.Length; i++) {
            seasonObjects[i].ChangeSeason(season);
        }

        for(int i=0; i < seasonColors.Length; i++) {
            seasonColors[i].ChangeColor(season, isPrecipitating);
        }

        for(int i=0; i < sceneAnimations.Length; i++) {
            sceneAnimations[i].setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
            sceneAnimations[i].setSequence(GetAnimationString(true), true);
        }

        SetCorrectPrecipitation();

        if(toCoroutine != null) {
            StopCoroutine(toCoroutine);
            toCoroutine = StartCoroutine(TimeoutVo());
        }

        ScreenshotManager.Instance.TakeScreenshotDelayed(2f);
    }

    /// <summary>
    /// With no precipitation, all particles stop and the sun button is disabled; with
    /// precipitation, winter or ice plays snow, any other season plays rain, and the rain button is
    /// disabled. The button for the current state is therefore never pressable.
    /// </summary>
    void SetCorrectPrecipitation() {

        for(int i=0; i < seasonObjects.Length; i++) {
            seasonObjects[i].ChangePrecipitation(isPrecipitating);
        }

        for(int i=0; i < seasonColors.Length; i++) {
            seasonColors[i].ChangeColor(season, isPrecipitating);
        }

        if(!isPrecipitating) {
            for(int i=0; i < snow.Length; i++) {
                snow[i].Stop();
            }
            for(int i=0; i < rain.Length; i++) {
                rain[i].Stop();
            }
            sunButton.interactable = false;
            rainButton.interactable = true;

            if(season == WeatherSeason.SUMMER) {
                environmentSounds.PlayOverlayTrack("sun");
            } else {
                environmentSounds.PlayOverlayTrack("snow");
            }
        }
        else if(season == WeatherSeason.WINTER || season == WeatherSeason.ICE) {
            for(int i=0; i < snow.Length; i++) {
                snow[i].Play();
            }
            for(int i=0; i < rain.Length; i++) {
                rain[i].Stop();
            }
            sunButton.interactable = true;
            rainButton.interactable = false;
            environmentSounds.PlayOverlayTrack("snow");
        }
        else {
            for(int i=0; i < snow.Length; i++) {
                snow[i].Stop();
            }
            for(int i=0; i < rain.Length; i++) {
                rain[i].Play();
            }
            sunButton.interactable = true;
            rainButton.interactable = false;
            environmentSounds.PlayOverlayTrack("rain");
        }
    }

    /// <summary>
    /// For a season change from WINTER to SUMMER, raining gives "trans_winweather_sumweather" and
    /// dry gives "trans_win_sum". For a precipitation toggle in summer, turning rain on gives
    /// "trans_sum_sumweather" and turning it off gives "trans_sumweather_sum".
    /// </summary>
    string GetAnimationString(bool changeTemp) {

        //deal with sun and snow transition exception
        if(changeTemp && ((lastSeason == WeatherSeason.ICE && season == WeatherSeason.SUMMER)
            || (lastSeason == WeatherSeason.SUMMER && season == WeatherSeason.ICE))) {
            // A jump straight between ice and summer skips the trans_ name and plays the target
            // idle instead, such as "idle_ice" or "idle_sumweather".
            return "idle_" + SeasonToAnimName(season) + (isPrecipitating ? "weather" : string.Empty);
        }


        string animationString = "trans_";

        if(changeTemp) {
            animationString += SeasonToAnimName(lastSeason);
            animationString += isPrecipitating ? "weather_" : "_";
            animationString += SeasonToAnimName(season);
            animationString += isPrecipitating ? "weather" : string.Empty;
        }
        else {
            animationString += SeasonToAnimName(season);
            animationString += isPrecipitating ? "_" : "weather_";
            animationString += SeasonToAnimName(season);
            animationString += isPrecipitating ? "weather" : string.Empty;
        }

        return animationString;
    }

    /// <summary>
    /// NEUTRAL shares the summer name, and any value not listed returns an empty string.
    /// </summary>
    string SeasonToAnimName(WeatherSeason input) {
        string output = string.Empty;
        switch(input) {
            case WeatherSeason.SUMMER:
                output = "sum";
                break;
            case WeatherSeason.NEUTRAL:
                output = "sum";
                break;
            case WeatherSeason.WINTER:
                output = "win";
                break;
            case WeatherSeason.ICE:
                output = "ice";
                break;
        }
        return output;
    }

    public void PlayOnClick(GAFMovieClip clip) {
        string animationString = "click_";
        animationString += SeasonToAnimName(season);
        animationString += isPrecipitating ? "weather" : string.Empty;

        clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
        clip.setSequence(animationString, true);
    }

    /// <summary>
    /// Runs from each clip's stop handler, so a one-shot transition or click sequence ends in the
    /// looping idle for the current state.
    /// </summary>
    void FinishTransition(GAFMovieClip clip) {
        string animationString = "idle_" + SeasonToAnimName(season) + (isPrecipitating ? "weather" : string.Empty);

        clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
        clip.setSequence(animationString, true);
    }

    IEnumerator TimeoutVo() {
        yield return new WaitForSeconds(12f);

        if(tempArrow.activeInHierarchy) {
            vo.PlayClip("temp_to", 0.5f, false);
        }
        else if(precipArrow.activeInHierarchy) {
            // The temperature hint takes priority. The precipitation hint names the action still
            // open: sun while raining, cloud while dry. Once both arrows are hidden nothing plays,
            // but the loop keeps running.
            vo.PlayClip(isPrecipitating ? "sun_to" : "cloud_to", 0.5f, false);
        }

        toCoroutine = StartCoroutine(TimeoutVo());
    }

    IEnumerator PromptVo() {
        yield return new WaitForSeconds(30f);

        string voString;
        // Uses two separate random draws. When dry, cloud_prompt has a 50% chance and animals and
        // characters 25% each; while precipitating, animals and characters are 50% each.
        if(Random.value > 0.5f && !isPrecipitating) {
            voString = "cloud_prompt";
        }
        else if(Random.value > 0.5f) {
            voString = "animals_prompt";
        }
        else {
            voString = "characters_prompt";
        }

        vo.PlayClip(voString, 0.5f, false);
        StartCoroutine(PromptVo());
    }

}
