using GAF.Core;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This component is used to create point and clik wanderer behavior on mobile devices.
/// It has optional componets to play spawn particles in the position clicked and to play an anim in the center of a prop for feedback
/// </summary>
public class FXOnClick : MonoBehaviour {
    public bool moveSelf = false;

    public ParticleSystem particleEffect;
    public int particleCount = 2;

    public AudioSource clip;

    public GAFMovieClip anim;
    Vector3 clickPos;

    void OnMouseDown() {
        if (EventSystem.current.IsPointerOverGameObject()) return;

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float clickZ = particleEffect != null ? particleEffect.transform.position.z : transform.position.z;
        clickPos = new Vector3(mousePos.x, mousePos.y, clickZ);
        if (moveSelf) transform.position = clickPos;

        PlayParticleEffect();
        PlayAudioClip();
        PlayGAFAnimation();
    }

    void PlayParticleEffect() {
        if (particleEffect == null) return;

        particleEffect.transform.position = clickPos;
        particleEffect.Emit(particleCount);
    }
    void PlayAudioClip() {
        if (clip == null) return;

        clip.Play();
    }
    void PlayGAFAnimation() {
        if (anim == null) return;

        anim.gotoAndPlay(0);
    }
}
