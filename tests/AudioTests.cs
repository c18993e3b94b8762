// Audio: voice-over queue, music and overlays, narration playlist, random sounds.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its objects in code, moves simulated time with Host.Advance or Host.Step, and
/// ends by checking that no script exception was caught.
/// </summary>
public class AudioTests : GameTest
{
    // Fields the inspector sets are there before Awake: the object wakes on activation.
    static T Inactive<T>(out GameObject go) where T : Component
    {
        go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// maxPlays left at 0 is what the uncapped clips use; both language clips get the same length,
    /// so only which object is assigned shows the language.
    /// </summary>
    static VOManager.LocalizedClipSet Set(string name, float seconds, int maxPlays = 0) => new VOManager.LocalizedClipSet
    {
        name = name, english = SilentClip(name + "_en", seconds), spanish = SilentClip(name + "_es", seconds), maxPlays = maxPlays
    };

    static VOManager Voice(out AudioSource source)
    {
        var vo = Inactive<VOManager>(out var go);
        // Indices matter below: 0 hello (1 s), 1 bye (0.5 s), 2 once (0.5 s, one play), 3 mute,
        // which has no clip in either language.
        vo.clipList = new[] { Set("hello", 1f), Set("bye", 0.5f), Set("once", 0.5f, 1), new VOManager.LocalizedClipSet { name = "mute" } };
        go.SetActive(true);
        source = go.GetComponent<AudioSource>();
        return vo;
    }

    [Fact]
    public void VOManagerPlaysQueuedClipsInOrderWithTheirDelays()
    {
        var vo = Voice(out var source);
        vo.PlayClip("hello");
        vo.AddClip("bye", 0.5f);

        // Timeline: hello runs 0 to 1 s, then bye waits its 0.5 s delay. At 0.5 s hello plays. At
        // 1.1 s bye is already current and loaded but still at time 0. At 1.7 s it is running. At
        // 2.2 s it has ended (at 2.0), so the queue is empty and the name is null.
        Host.Advance(0.5f);
        Assert.Equal("hello", vo.currentClipName);
        Assert.Same(vo.clipList[0].english, source.clip);
        Host.Advance(0.6f);
        Assert.Equal("bye", vo.currentClipName);
        Assert.Same(vo.clipList[1].english, source.clip);
        Assert.Equal(0f, source.time);
        Host.Advance(0.6f);
        Assert.True(source.time > 0f);
        Host.Advance(0.5f);
        Assert.False(vo.isPlaying);
        Assert.Null(vo.currentClipName);

        // A set with no clips is passed over: with mute queued before bye, Play lands straight on
        // bye.
        vo.AddClip("mute");
        vo.AddClip("bye");
        vo.Play();
        Assert.Equal("bye", vo.currentClipName);
        AssertNoErrors();
    }

    [Fact]
    public void VOManagerFollowsLanguageSkipsCappedClipsAndIdlesAndStops()
    {
        var vo = Voice(out var source);
        // From English, one switch selects each set's Spanish clip.
        LocalizationManager.Instance.SwitchLanguage();
        vo.PlayClip("once");
        Assert.Same(vo.clipList[2].spanish, source.clip);
        // One second outlasts the 0.5 s clip, so its single allowed play is used up.
        Host.Advance(1f);

        // With that play spent, neither PlayClip nor PlayClipIfIdle starts once again.
        vo.PlayClip("once");
        Assert.False(vo.isPlaying);
        vo.PlayClipIfIdle("once");
        Assert.False(vo.isPlaying);

        vo.PlayClipIfIdle("hello");
        Assert.Equal("hello", vo.currentClipName);
        vo.PlayClipIfIdle("bye");
        Assert.Equal("hello", vo.currentClipName);

        vo.AddClip("bye");
        // Stop also drops the queued bye: two seconds later nothing has started.
        vo.Stop();
        Assert.False(source.isPlaying);
        Host.Advance(2f);
        Assert.False(vo.isPlaying);
        Assert.False(source.isPlaying);
        AssertNoErrors();
    }

    [Fact]
    public void MusicManagerPlaysABaseTrackAndFadesInOneOverlayUntilDisabled()
    {
        var music = Inactive<MusicManager>(out var go);
        // Which of the two base tracks plays is not fixed, so the assert only asks that it is one
        // of them.
        music.baseTracks = new[] { SilentClip("a", 60f), SilentClip("b", 60f) };
        var names = new[] { "drums", "strings" };
        music.overlayTracks = names.Select(n => new MusicManager.OverlayAudio
        {
            name = n, source = Make<AudioSource>(n, go.transform)
        }).ToArray();
        foreach (var o in music.overlayTracks) o.source.clip = SilentClip(o.name, 60f);
        go.SetActive(true);
        var baseSource = go.GetComponent<AudioSource>();
        Assert.Contains(baseSource.clip, music.baseTracks);
        Assert.True(baseSource.isPlaying);
        Assert.Equal(music.musicVolume, baseSource.volume);
        // Every overlay already plays at volume 0 alongside the base track; later choices only
        // change volumes.
        Assert.All(music.overlayTracks, o => Assert.True(o.source.isPlaying && o.source.volume == 0f));

        music.PlayOverlayTrack("drums");
        // 0.6 s is past the fade, so the chosen overlay reaches musicVolume to four decimals.
        Host.Advance(0.6f);
        Assert.Equal(music.musicVolume, music.overlayTracks[0].source.volume, 4);
        music.PlayOverlayTrack("strings");
        Host.Advance(0.6f);
        // Choosing strings fades drums back to 0, leaving one audible overlay.
        Assert.Equal(new[] { 0f, music.musicVolume }, music.overlayTracks.Select(o => o.source.volume));

        // After DisableOverlayTrack, a later request leaves every overlay silent.
        music.DisableOverlayTrack();
        music.PlayOverlayTrack("drums");
        Host.Advance(0.6f);
        Assert.All(music.overlayTracks, o => Assert.Equal(0f, o.source.volume));
        AssertNoErrors();
    }

    [Fact]
    public void AudioPlaylistNarratesThenRepeatsItsReminderWhileIdle()
    {
        var list = Make<AudioPlaylist>();
        list.clips = new[] { SilentClip("one", 1f), SilentClip("two", 1f) };
        list.delays = new[] { 0.5f, 0.2f };
        list.timeoutLoop = SilentClip("reminder", 0.5f);
        list.timeoutDelay = 2f;
        var source = list.GetComponent<AudioSource>();
        var heard = new List<string>();
        // Logs each change in the source: a clip name when a new clip starts, and "-" once it
        // falls quiet.
        for (int i = 0; i < 600; i++)
        {
            Host.Step();
            if (source.isPlaying && (heard.Count == 0 || heard[^1] != source.clip.name)) heard.Add(source.clip.name);
            if (!source.isPlaying && heard.Count > 0 && heard[^1] != "-") heard.Add("-");
        }
        // Only the first nine entries are checked: both narration clips with their gaps, then the
        // reminder recurring while idle.
        Assert.Equal(new[] { "one", "-", "two", "-", "reminder", "-", "reminder", "-", "reminder" }, heard.Take(9));
        AssertNoErrors();
    }

    [Fact]
    public void PlayRandomSoundPlaysEachOfItsClipsOnAwakeAndOnDemand()
    {
        var sound = Inactive<PlayRandomSound>(out var go);
        sound.clipList = new[] { SilentClip("a"), SilentClip("b"), SilentClip("c") };
        sound.playOnAwake = true;
        go.SetActive(true);
        var source = go.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);

        var picked = new HashSet<AudioClip> { source.clip };
        // If picks were uniform over three clips, missing one in all 41 draws has odds of about 3
        // × (2/3)^41, some 2 in ten million.
        for (int i = 0; i < 40; i++)
        {
            sound.Play();
            picked.Add(source.clip);
        }
        Assert.Equal(sound.clipList.ToHashSet(), picked);
        AssertNoErrors();
    }
}
