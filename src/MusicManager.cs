/*
 * Plays one base music track on the required AudioSource, with named overlay sources layered on
 * top. Every overlay starts playing at zero volume in Awake and is afterwards switched only by
 * fading its volume, so choosing an overlay is a crossfade rather than a restart. A flag can block
 * overlays and fade them all out.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

[RequireComponent (typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    [System.Serializable]
    public struct OverlayAudio
    {
        public string name;
        public AudioSource source;
    }

    private AudioSource baseSource;
    public AudioClip[] baseTracks;
    private AudioClip currentBaseTrack;
    public float musicVolume = 0.2f;

    public OverlayAudio[] overlayTracks;
    private Dictionary<string, OverlayAudio> overlayDict = new Dictionary<string, OverlayAudio>();
    private string currentOverlayTrack;

    private bool canPlayOverlayTrack = true;

    private void Awake()
    {
        baseSource = GetComponent<AudioSource>();
        baseSource.volume = musicVolume;

        for (int i = 0; i < overlayTracks.Length; i++)
        {
            // Overlay names must be unique, since Dictionary.Add throws on a repeated key.
            overlayDict.Add(overlayTracks[i].name, overlayTracks[i]);
            overlayTracks[i].source.volume = 0;
            overlayTracks[i].source.Play();
        }

        PlayRandomTrack();
    }

    public void PlayRandomTrack()
    {
        // Random.Range with int arguments excludes the maximum, so every track can be chosen; an
        // empty baseTracks array makes the indexing throw.
        int randTrackSelector = Random.Range(0, baseTracks.Length);
        currentBaseTrack = baseTracks[randTrackSelector];
        baseSource.clip = currentBaseTrack;
        baseSource.Play();
    }

    public void PlayTrack(int trackNumber)
    {
        currentBaseTrack = baseTracks[trackNumber];
        baseSource.clip = currentBaseTrack;
        baseSource.Play();
    }

    public void PlayOverlayTrack(string trackName)
    {
        if (overlayTracks.Length <= 0 || !canPlayOverlayTrack)
        {
            return;
        }

        // The lookup throws for a name missing from overlayTracks; the matching track fades to
        // musicVolume over half a second while each other overlay fades to silence.
        currentOverlayTrack = overlayDict[trackName].name;
        for (int i = 0; i < overlayTracks.Length; i++)
        {
            if (overlayTracks[i].name == currentOverlayTrack)
            {
                overlayTracks[i].source.DOFade(musicVolume, 0.5f);
            }
            else
            {
                overlayTracks[i].source.DOFade(0, 0.5f);
            }
        }
    }

    public void StopMusic()
    {
        baseSource.Stop();
        for (int i = 0; i < overlayTracks.Length; i++)
        {
            overlayTracks[i].source.Stop();
        }
    }

    public void EnableOverlayTrack()
    {
        // Only lifts the block; nothing fades back in until PlayOverlayTrack is called again.
        canPlayOverlayTrack = true;
    }

    public void DisableOverlayTrack()
    {
        canPlayOverlayTrack = false;

        for(int i = 0; i < overlayTracks.Length; i++)
        {
            overlayTracks[i].source.DOFade(0, 0.5f);
        }
    }
}
