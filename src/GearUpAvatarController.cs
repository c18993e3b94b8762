using GAF.Core;
using GAF.Objects;
using GAFInternal.Core;
using GAFInternal.Data;
using UnityEngine;

public class GearUpAvatarController : MonoBehaviour {
    // external
    public GAFMovieClip head;
    public GAFMovieClip body;
    public GAFMovieClip feet;
    private string currentAnimation;    // for if the gaf sequence ends
    // outfit options
    public string[] headOutfits;
    public string[] bodyOutfits;
    public string[] feetOutfits;

    // defaults
    public ClothingItem defaultHead;
    public ClothingItem defaultBody;
    public ClothingItem defaultFeet;

    // dress
    [HideInInspector]
    public ClothingItem currentHead;
    [HideInInspector]
    public ClothingItem currentBody;
    [HideInInspector]
    public ClothingItem currentFeet;

    bool canChangeAnimation = true;

    void Start() {
        Reset();

        body.on_stop_play += (x) => FinishSequence();
    }

    void Update() {

    }

    /// <summary>
    /// Changes the animation of the character rig.
    /// </summary>
    /// <param name="anim">The base name of the desired animation, stored in the class up top.</param>
    /// <param name="loop">Determines if we loop or not.</param>
    public void ChangeAnimation(string anim, bool loop = false) {
        // stop changing
        if (!canChangeAnimation) {
            return;
        }

        canChangeAnimation = false;
        currentAnimation = anim;

        SetRig(loop);
    }

    /// <summary>
    /// Changes the outfit portion of the rig.
    /// </summary>
    /// <param name="item">The item to wear.</param>
    public void ChangeDressItem(ClothingItem item) {
        switch (item.type) {
            case ClothingItem.ItemType.HEAD:
                currentHead = item;
                ChangeAnimation("responsehat");
                break;
            case ClothingItem.ItemType.BODY:
                currentBody = item;
                ChangeAnimation("responsebody");
                break;
            case ClothingItem.ItemType.FEET:
                currentFeet = item;
                ChangeAnimation("responsefeet");
                break;
        }
    }

    /// <summary>
    /// Determines whether or not all selected items are appropriate.
    /// </summary>
    /// <param name="weather">Weather we compare to.</param>
    public bool IsDressedAppropriately(WeatherData.WeatherCondition weather) {
        bool correct = false;

        switch (weather) {
            case WeatherData.WeatherCondition.COLD:
                if (currentHead.cold && currentBody.cold && currentFeet.cold) {
                    correct = true;
                    ChangeAnimation("happycorrect");
                } else {
                    ChangeAnimation("sadcold", true);
                }
                break;
            case WeatherData.WeatherCondition.HOT:
                if (currentHead.hot && currentBody.hot && currentFeet.hot) {
                    correct = true;
                    ChangeAnimation("happycorrect");
                } else {
                    ChangeAnimation("sadhot", true);
                }
                break;
            case WeatherData.WeatherCondition.RAIN:
                if (currentHead.rain && currentBody.rain && currentFeet.rain) {
                    correct = true;
                    ChangeAnimation("happycorrect");
                } else {
                    ChangeAnimation("sadrain", true);
                }
                break;
        }

        return correct;
    }

    /// <summary>
    /// Resets the rig to default at Standing.
    /// </summary>
    public void Reset() {
        currentHead = defaultHead;
        currentBody = defaultBody;
        currentFeet = defaultFeet;

        ChangeAnimation("Standing", true);
    }

    void FinishSequence() {
        print("Finishing Sequence");

        if (body.getAnimationWrapMode() == GAFWrapMode.Once
            && currentAnimation != "happycorrect") {
            ChangeAnimation("Standing", true);
        }
    }

    /// <summary>
    /// Sets our rigs sequences to be correct.
    /// </summary>
    void SetRig(bool loop) {
        head.stop();
        body.stop();
        feet.stop();

        head.setSequence(currentHead.itemName + "_" + currentAnimation, true);
        body.setSequence(currentBody.itemName + "_" + currentAnimation, true);
        feet.setSequence(currentFeet.itemName + "_" + currentAnimation, true);

        if (!loop) {
            head.setAnimationWrapMode(GAFWrapMode.Once);
            body.setAnimationWrapMode(GAFWrapMode.Once);
            feet.setAnimationWrapMode(GAFWrapMode.Once);
        } else {
            head.setAnimationWrapMode(GAFWrapMode.Loop);
            body.setAnimationWrapMode(GAFWrapMode.Loop);
            feet.setAnimationWrapMode(GAFWrapMode.Loop);
        }

        canChangeAnimation = true;
    }
}
