/*
 * Runs a free-play scene. Each RollObjectList entry becomes a drawer button, and releasing a
 * button spawns that object's physics prefab from the pool at the spawn point. Each spawn may
 * queue a roll or slide question, restarts a 15-second idle prompt, and can start a repeating
 * bulldoze prompt. Bulldoze spawns a pooled bulldozer, and Update clears the bulldozing flag once
 * that bulldozer is inactive. Despawned objects reactivate their drawer button through a
 * DespawnEvent that is attached on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

public class RR_Explore_Manager : MonoBehaviour
{
    public bool testMode;
    public UniversalUIDrawer objectDrawer;
    public RollObjectList physicsObjects;
    List<GameObject> spawnButtons;
    public GameObject drawerButtonTemplate;
    public Transform objectLayoutContainer;
    public GameObject spawnPoint;

    bool isBulldozing;
    public BigPressyButton bulldozeButton;
    public GameObject bulldozerTemplate;
    GameObject bulldozer;

    public VOManager vo;
    Coroutine toCoroutine;
    Coroutine bulldozeCoroutine;
    public PlayRandomSound popOnEffects;

    /// <summary>
    /// Prompting starts only when more than this many drawer children are inactive, so nine or
    /// more.
    /// </summary>
    int autoBulldozeThreshold = 8;

    // Start is called before the first frame update
    void Start()
    {
        SetupObjectDrawer();
        vo.PlayClip("intro", 0, true);

    }

    // Update is called once per frame
    void Update()
    {
        // Deactivating the bulldozer is what lets Bulldoze run again.
        if (isBulldozing && bulldozer != null && !bulldozer.activeInHierarchy)
        {
            isBulldozing = false;
        }
    }

    void SetupObjectDrawer()
    {
        objectDrawer.EmptyDrawer();

        spawnButtons = new List<GameObject>();
        for (int i = 0; i < physicsObjects.rollObjects.Length; i++)
        {

            GameObject newButton = Instantiate(drawerButtonTemplate);
            newButton.GetComponentInChildren<Image>().sprite = physicsObjects.rollObjects[i].icon;
            newButton.GetComponentInChildren<Image>().SetNativeSize();

            // A for-loop variable is shared by every iteration, so without this copy every
            // listener would see the final value of i.
            int index = i;
            newButton.GetComponent<DraggableUIDrawerItem>().onRelease.AddListener(delegate
            {
                StartExploreObject(index);
            });

            newButton.transform.SetParent(objectLayoutContainer, false);
            newButton.SetActive(true);


            // spawnButtons keeps the order of rollObjects, so OnDespawnExploreObject can look up a
            // button by object index.
            spawnButtons.Add(newButton);
            
        }
        
    }

    public void StartExploreObject(int objectIndex)
    {
        // Pooled instances can return with an old position and velocity, so both are reset before
        // activation.
        GameObject spawnedObject = SimplePool.Spawn(physicsObjects.rollObjects[objectIndex].physicsObject, Vector3.zero, new Quaternion());
        spawnedObject.transform.position = spawnPoint.transform.position;
        spawnedObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        spawnedObject.SetActive(true);

        DespawnEvent despawner = spawnedObject.GetComponent<DespawnEvent>();
        // A missing DespawnEvent means this instance is used here for the first time, so the
        // listener and drag component are added once. Later spawns of the same instance only call
        // Release on its existing drag component.
        if (despawner == null)
        {
            spawnedObject.AddComponent<DespawnEvent>();
            despawner = spawnedObject.GetComponent<DespawnEvent>();
            despawner.despawnEvent = new UnityEvent();
            despawner.despawnEvent.AddListener(delegate
            {
                OnDespawnExploreObject(objectIndex);
            });

            spawnedObject.AddComponent<PhysicsObjectDrag>();
        }
        else {

            spawnedObject.GetComponent<PhysicsObjectDrag>().Release();
        }

        if (!vo.isPlaying) {
            bool slides = physicsObjects.rollObjects[objectIndex].slides;
            string clipName = string.Empty;
            // About half the time the general question is chosen; otherwise the question matches
            // the object's slides flag.
            if (Random.value > 0.5f)
            {
                clipName = "q_rollslide";
            }
            else {
                clipName = slides ? "q_slide" : "q_roll";
            }
            vo.AddClip(clipName, 0);
            vo.AddClip(slides ? "slide_explanation" : "roll_explanation", 3);
            vo.Play();    
        }
       

        print(vo.currentClipName);
        // All four must hold: no pulse running, enough inactive drawer children, no bulldozer out,
        // and the current clip is not "intro".
        if(bulldozeCoroutine == null && objectsActiveInScene() > autoBulldozeThreshold && !isBulldozing && vo.currentClipName != "intro")
        {
            bulldozeCoroutine = StartCoroutine(PulseBulldozeButton());
        }

        if(toCoroutine != null)
        {
            StopCoroutine(toCoroutine);
            toCoroutine = null;
        }
        // Restarting this coroutine resets the 15-second idle timer on every spawn.
        toCoroutine = StartCoroutine(PickObjectPrompt());

        popOnEffects.Play();

    }

    /// <summary>
    /// Each run starts a fresh copy of itself after 10 seconds and stores it in bulldozeCoroutine,
    /// so Bulldoze always stops the latest one.
    /// </summary>
    IEnumerator PulseBulldozeButton()
    {
        bulldozeButton.transform.DOPunchScale(Vector3.one * 0.2f, 1, 5, 1);
        vo.PlayClip("bulldoze_prompt", 0, true);
        yield return new WaitForSeconds(10);
        bulldozeCoroutine = StartCoroutine(PulseBulldozeButton());
    }

    public void OnDespawnExploreObject(int objectIndex)
    {
        GameObject attachedUIButton = spawnButtons[objectIndex];
        if (!attachedUIButton.activeInHierarchy)
        {
            attachedUIButton.SetActive(true);
        }
    }

    /// <summary>
    /// Counts the drawer content's children that are inactive in the hierarchy.
    /// </summary>
    int objectsActiveInScene() {
        int retInt = 0;

        foreach (Transform child in objectDrawer.drawerContent)
        {
            if (!child.gameObject.activeInHierarchy)
            {
                retInt += 1;
            }
        }

        return retInt;
    }

    #region BULLDOZER

    /// <summary>
    /// Ignored while a bulldozer is out. Otherwise it stops the pulse, restarts the idle prompt,
    /// and spawns the bulldozer at the template's own pose.
    /// </summary>
    public void Bulldoze() {
        if (isBulldozing)
        {
            return;
        }

        if (bulldozeCoroutine != null)
        {
            StopCoroutine(bulldozeCoroutine);
            bulldozeCoroutine = null;
        }

        if (toCoroutine != null) {
            StopCoroutine(toCoroutine);
            toCoroutine = null;
        }
        toCoroutine = StartCoroutine(PickObjectPrompt());

        bulldozer = SimplePool.Spawn(bulldozerTemplate, bulldozerTemplate.transform.position, bulldozerTemplate.transform.rotation);
        bulldozer.SetActive(true);
        isBulldozing = true;
    }

    IEnumerator PickObjectPrompt() {
        yield return new WaitForSeconds(15);
        if (objectDrawer.ObjectsActiveInDrawer() > 0) {
            vo.PlayClip("pick_prompt", 0, true);
        }
    }

    #endregion

}
