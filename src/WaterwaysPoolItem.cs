using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WaterwaysPoolItem : MonoBehaviour
{
	public float shrinkDuration = 1;
    public WW_UpClose_Manager manager; //the part of the scene that tracks all pooled objects
    private TouchDrag dragScript;   //applied to the object to make it draggable via touch/mouse

    private Vector3 initialScale = Vector3.one;
    private Vector3 initialRotation;
	private Vector3 shrinkScale = Vector3.one * 0.01f;
	public float randomPopOffset = 0.2f;
    private bool shrinking = false; //if true, suppress commands that would disrupt the shrinking

    [Header("Particles")]
    public ParticleSystem particleEffect;
    public int particleCount;

    [Header("AUDIO")]
    public AudioSource popSound;

    [Header("VO")]
    public VOManager vo;
    public string voClip;
    public float playBelowDepth; // VO only plays for this item if its y-position is below this value

    private Coroutine voAttemptCoroutine;

	// Use this for initialization
	void Start ()
    {
        initialScale = transform.localScale;
        dragScript = GetComponent<TouchDrag>();
	}

    void OnEnable()
    {
        transform.localEulerAngles = initialRotation;

        //check VO eligibility
        if (vo != null && voClip != null && voClip != string.Empty)
        {
            voAttemptCoroutine = StartCoroutine(WaitAndPlayVo());
        }
    }
	
    //place the object somewhere near the top of the screen (normally done to reuse the object)
    public void Appear()
    {
        shrinking = false;

        //if the scripts are null, load them now
		if (dragScript == null)
		{
            initialScale = transform.localScale;
			dragScript = GetComponent<TouchDrag>();
        }

        transform.localScale = initialScale;

        //if below the minimum Y limit, spawn near max Y
        if (dragScript.GetWorldPosition().y < dragScript.bottomLeft.y)
        {
            float targetY = dragScript.topRight.y;
            float targetX = Random.Range(dragScript.bottomLeft.x, dragScript.topRight.x);
            transform.position = new Vector2(targetX, targetY);
        }
        //spawn above the pointer
        else
        {
            dragScript.PlaceAtPointer();
            float targetY = dragScript.topRight.y;
            float targetX = transform.position.x;
            transform.position = new Vector2(targetX, targetY);
        }
    }

    //hide and stop an item
    public void Disappear()
    {
        if (voAttemptCoroutine != null)
        {
            StopCoroutine(voAttemptCoroutine);
            voAttemptCoroutine = null;
        }

        transform.localScale = initialScale;
        this.gameObject.SetActive(false);

    }

	public void ShrinkAndPop()
	{
		if (shrinking == true) return;

        if (voAttemptCoroutine != null)
        {
            StopCoroutine(voAttemptCoroutine);
            voAttemptCoroutine = null;
        }

        shrinking = true;

		transform.DOScale(shrinkScale, shrinkDuration).OnComplete(OnShrinkComplete);
	}

    public void PopImmediately()
    {
        if (shrinking == true) return;

        if (voAttemptCoroutine != null)
        {
            StopCoroutine(voAttemptCoroutine);
            voAttemptCoroutine = null;
        }

        shrinking = true;

        transform.localScale = shrinkScale;
        OnShrinkComplete();
    }

    public void PopWithRandomDelay()
    {
        if (shrinking == true) return;

        if (voAttemptCoroutine != null)
        {
            StopCoroutine(voAttemptCoroutine);
            voAttemptCoroutine = null;
        }

        shrinking = true;

        StartCoroutine(WaitAndPop());
    }

    IEnumerator WaitAndPop()
    {
        float randomSign = Random.value > 0.5f ? 1 : -1;
        yield return new WaitForSeconds(Random.value * randomPopOffset * randomSign);
        transform.localScale = shrinkScale;
        OnShrinkComplete();
    }

    void OnShrinkComplete()
    {
		PlayParticleEffect();
        PlayAudioClip();

        StartCoroutine(WaitAndRemoveFromScene());
    }

    IEnumerator WaitAndRemoveFromScene()
    {
        yield return new WaitForSeconds(0.5f);
        manager.RemoveItemFromScene(this);
        manager.AllowCleanup();
    }

	void PlayParticleEffect()
	{
        if (particleEffect == null)
        {
            return;
        }

		particleEffect.transform.position = this.transform.position;
		particleEffect.Emit(particleCount);
	}

    void PlayAudioClip()
    {
        if (popSound == null)
        {
            return;
        }

        popSound.Play();
    }

    IEnumerator WaitAndPlayVo()
    {
        // wait for the object to settle before attempting to play VO
        yield return new WaitForSeconds(1f);

        if (transform.position.y < playBelowDepth && vo.isPlaying == false)
        {
            vo.PlayClip(voClip, 0f, true);
        }
        else
        {
            //if neither condition is met, try again in 1 second
            voAttemptCoroutine = StartCoroutine(WaitAndPlayVo());
        }
    }
}
