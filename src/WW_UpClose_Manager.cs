using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GAF.Core;
using UnityEngine.UI;

public class WW_UpClose_Manager : MonoBehaviour
{
    [System.Serializable]
    public struct PoolObjectGroup
    {
        public WaterwaysPoolItem poolItem;
        public GameObject trayItem;
        public string voClip;
    }

    public List<PoolObjectGroup> itemList;

    public UniversalUIDrawer objectDrawer;
    public BigPressyButton whistleButton;

    [Header("AUDIO")]
    public AudioSource whistleSource;
    public AudioSource vanishSource;

    private bool didPlaySinkPrompt = false;

    [Header("GAF")]
    public GAFMovieClip del;

    [Header("VO")]
    public VOManager vo;

    [Header("Params")]
    public float whistleDelay = 1f;
    private int whistlePromptThreshold = 5; //after how many objects in the pile does the whistle prompt start?
    private int sinkPromptThreshold = 5; // after how many objects in the pile does the sink prompt play?

    private bool isCleaningPool = false;
    private Coroutine whistlePromptCoroutine;

    private void Start()
    {
        vo.PlayClip("intro", 0.0f, true);
    }

    //the whistle prompt activates after enough objects are in the pile
    private void PlayWhistlePrompt()
    {
        if (whistlePromptCoroutine == null)
        {
            whistlePromptCoroutine = StartCoroutine(PulseWhistleButton());
        }
    }

    IEnumerator PulseWhistleButton()
    {
        whistleButton.transform.DOPunchScale(Vector3.one * 0.2f, 1f, 5);
        vo.PlayClipIfIdle("whistle_prompt");

        yield return new WaitForSeconds(10.0f);

        whistlePromptCoroutine = StartCoroutine(PulseWhistleButton());
    }

    //shrink all of the active objects within the pool group
    //add a slight delay after activation/removal to reduce the "visual blinking" effect
    public void BlowWhistle()
    {
        List<PoolObjectGroup> objectsToShrink = itemList.FindAll(item => item.poolItem.gameObject.activeInHierarchy == true);

        if (isCleaningPool == true || objectsToShrink.Count <= 0) return;

        if (whistlePromptCoroutine != null)
        {
            StopCoroutine(whistlePromptCoroutine);
            whistlePromptCoroutine = null;
        }

        isCleaningPool = true;

        whistleSource.Play();
        del.setSequence("Whistle", true);
        del.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);

        StartCoroutine(WaitAndShrinkPoolItems(objectsToShrink));
    }

    IEnumerator WaitAndShrinkPoolItems(List<PoolObjectGroup> itemsToShrink)
    {
        yield return new WaitForSeconds(whistleDelay);

        for (int i = 0; i < itemsToShrink.Count; i++)
        {
            itemsToShrink[i].poolItem.PopWithRandomDelay();
        }

        vanishSource.Play();

        yield return new WaitForSeconds(2f);

        del.setSequence("Idol", true);
        del.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
    }

    public void AllowCleanup()
    {
        isCleaningPool = false;
    }

    //check the number of disabled objects
    private int objectsActiveInScene()
    {
        int objectCount = 0;
        foreach (Transform child in objectDrawer.drawerContent)
        {
            if (child.gameObject.activeInHierarchy == false)
            {
                objectCount++;
            }
        }
        return objectCount;
    }

    //enable one object in the given pool
    public void AddItemToScene(GameObject trayItemRef)
    {
        List<PoolObjectGroup> itemsToActivate = itemList.FindAll(item => item.trayItem == trayItemRef);

        for (int i = 0; i < itemsToActivate.Count; i++)
        {
            itemsToActivate[i].trayItem.SetActive(false);
            itemsToActivate[i].poolItem.gameObject.SetActive(true);
            itemsToActivate[i].poolItem.Appear();
        }

        //pass any clips from the pool items' data to play on Appear
        PlayVo(itemsToActivate[0]);
    }

    private void PlayVo(PoolObjectGroup poolItemRef)
    {
        //if this is a question pool item
        if (poolItemRef.voClip != null && poolItemRef.voClip != string.Empty)
        {
            vo.PlayClipIfIdle(poolItemRef.voClip);
        }
        //if water object stack is big enough, and not already played
        else if (objectsActiveInScene() > sinkPromptThreshold && !vo.isPlaying && didPlaySinkPrompt == false)
        {
            vo.PlayClip("q_sink", 0.0f, true);
            didPlaySinkPrompt = true;
        }
        //if big stack and not currently cleaning up
        else if (objectsActiveInScene() > whistlePromptThreshold && isCleaningPool == false)
        {
            PlayWhistlePrompt();
        }
    }

    //hide and disable pooled objects
    public void RemoveItemFromScene(WaterwaysPoolItem poolItemRef)
    {
        List<PoolObjectGroup> itemsToDeactivate = itemList.FindAll(item => item.poolItem == poolItemRef);

        for (int i = 0; i < itemsToDeactivate.Count; i++)
        {
            itemsToDeactivate[i].trayItem.SetActive(true);
            itemsToDeactivate[i].poolItem.Disappear();
        }
    }
}
