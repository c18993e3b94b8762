/*
 * Makes a floating body take on water. While any fill point is below sim's water line, mass rises
 * from emptyMass to filledMass over fillRate seconds, and it drains back at the same pace once all
 * points are out. Reaching full plays the sink sound, and on enable a coroutine retries once a
 * second to play a voice clip while the object floats empty near the water line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Water2DTool;

public class FillableBuoyantObject : MonoBehaviour {

    public bool rightWhenOutOfWater = false;
    public List<GameObject> objectFillPoints;

    public float emptyMass = 1f;
    public float filledMass = 5f;
    public float fillRate = 0.5f;

    public Water2D_Simulation sim;

    bool filling;
    bool underwater;

    float lerpTime;
    float currentMass;

    Vector3 initialRotation;

    Rigidbody2D body;
    PlayRandomSound sinkSound;

    public VOManager vo;
    public string voClip;
    public float waterLineThreshold;
    Coroutine voAttemptCoroutine;

    // Use this for initialization
    void Start() {
        currentMass = emptyMass;
        body = GetComponent<Rigidbody2D>();
        initialRotation = transform.localEulerAngles;
        sinkSound = GetComponent<PlayRandomSound>();
    }

    void OnEnable() {
        if (vo != null && voClip != null && voClip != string.Empty) {
            voAttemptCoroutine = StartCoroutine(WaitAndPlayVo());
        }
    }

    void OnDisable() {
        if (voAttemptCoroutine != null) {
            StopCoroutine(voAttemptCoroutine);
            voAttemptCoroutine = null;
        }
    }

    // Update is called once per frame
    void Update() {

        underwater = false;
        for (int x = 0; x < objectFillPoints.Count; x++) {
            if (objectFillPoints[x].transform.position.y < sim.waterLineCurrentGlobalPos.y) {
                underwater = true;
            }
        }

        if (underwater && !filling) {
            filling = true;
        }
        else if (!underwater && filling) {
            filling = false;
            // Leaving the water resets the rotation only for kinematic bodies that have
            // rightWhenOutOfWater set.
            if (rightWhenOutOfWater && body.isKinematic) {
                SetUpright();
            }
        }

        ChangeMass();
    }

    void ChangeMass() {

        if (filling) {
            if (lerpTime < fillRate) {
                lerpTime += Time.deltaTime;

                // Fires once per fill, on the frame lerpTime reaches fillRate; draining and then
                // refilling fires it again.
                if (lerpTime >= fillRate) {
                    OnFilled();
                }
            }
        }
        else {
            if (lerpTime > 0) {
                lerpTime -= Time.deltaTime;
            }
        }

        // Lerp clamps t, so lerpTime going slightly below 0 or above fillRate still gives an
        // in-range mass. With mass 1 to 5 over 0.5 s, the mass is 3 after 0.25 s submerged.
        currentMass = Mathf.Lerp(emptyMass, filledMass, lerpTime / fillRate);
        body.mass = currentMass;
    }

    void SetUpright() {
        transform.localEulerAngles = initialRotation;
    }

    void OnFilled() {
        if (sinkSound != null) {
            sinkSound.Play();
        }
    }

    IEnumerator WaitAndPlayVo() {
        yield return new WaitForSeconds(1.0f);

        float distanceFromWaterline = Mathf.Abs(transform.position.y - sim.waterLineCurrentGlobalPos.y);

        if (distanceFromWaterline < waterLineThreshold && currentMass <= emptyMass && !vo.isPlaying) {
            vo.PlayClip(voClip, 0f, true);
        }
        else {
            // Each retry stores the new coroutine so that OnDisable stops the latest one; after
            // one successful play, retrying ends.
            voAttemptCoroutine = StartCoroutine(WaitAndPlayVo());
        }
    }
}
