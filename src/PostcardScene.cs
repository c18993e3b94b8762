/*
 * Slides a postcard on and off screen and shows one of three characters in a cycling pose. Awake
 * hides all characters and parks the card offScreenDistance to the right. SetActiveCharacter picks
 * a character and advances its pose. CardEnter slides the card to its start point and then plays
 * the voice clip named sceneName_character, while CardExit stops the voice and slides the card out
 * the opposite side.
 */
using DG.Tweening;
using GAF.Core;
using UnityEngine;

public class PostcardScene : MonoBehaviour {
    public string sceneName;
    public VOManager vo;

    // animation related variables
    public GAFMovieClip dot;
    public GAFMovieClip del;
    public GAFMovieClip dee;
    public int outfitCount = 5;
    public string outfitName;

    GAFMovieClip activeCharacterRef;
    string activeCharName;
    int animationStage;

    // movement related variables
    DG.Tweening.Tween moveTween;
    DG.Tweening.Tween flashTween;
    Vector3 initialPosition;
    Vector3 leftPos;
    Vector3 rightPos;
    public float offScreenDistance;

    void Awake() {
        dot.gameObject.SetActive(false);
        del.gameObject.SetActive(false);
        dee.gameObject.SetActive(false);

        initialPosition = transform.position;
        rightPos = new Vector3(initialPosition.x + offScreenDistance, initialPosition.y, initialPosition.z);
        leftPos = new Vector3(initialPosition.x - offScreenDistance, initialPosition.y, initialPosition.z);
        transform.position = rightPos;
    }

    public void SetActiveCharacter(int charIndex) {
        dot.gameObject.SetActive(charIndex == 0);
        del.gameObject.SetActive(charIndex == 1);
        dee.gameObject.SetActive(charIndex == 2);

        // Any index other than 1 or 2 falls back to dot for the name and clip, even though no
        // character object is shown for it.
        switch (charIndex) {
            case 0:
                activeCharacterRef = dot;
                activeCharName = "dot";
                break;
            case 1:
                activeCharacterRef = del;
                activeCharName = "del";
                break;
            case 2:
                activeCharacterRef = dee;
                activeCharName = "dee";
                break;
            default:
                activeCharacterRef = dot;
                activeCharName = "dot";
                break;
        }

        CyclePose();
    }

    public void CyclePose() {
        // Wraps within outfitCount; with 5 outfits, stage 4 becomes 0 and plays outfitName_01, and
        // the first call from 0 plays outfitName_02.
        animationStage = (animationStage + 1) % outfitCount;

        string animName = outfitName + "_0" + (animationStage + 1);
        activeCharacterRef.setSequence(animName, false);
    }

    public void CardEnter(int dir) {
        // Finishing any running slide first keeps two moves from overlapping before the card is
        // repositioned.
        if (moveTween != null) {
            moveTween.Complete();
        }

        // A positive dir enters from the right and exits to the left; with initial x 0 and
        // offScreenDistance 20, the card enters from x 20 and leaves to x -20.
        transform.position = dir > 0 ? rightPos : leftPos;

        moveTween = transform.DOMove(initialPosition, .8f).OnComplete(OnEnterComplete);
    }

    void OnEnterComplete() {
        string clipName = sceneName + "_" + activeCharName;
        vo.PlayClip(clipName, 0f, true);
    }

    public void CardExit(int dir) {
        if (moveTween != null) {
            moveTween.Complete();
        }

        // Stops the current card's voice so it does not overlap the next card's clip.
        vo.Stop();

        transform.position = initialPosition;

        moveTween = transform.DOMove(dir > 0 ? leftPos : rightPos, .8f);
    }
}
