// Stand-in for GAF's movie clip: plays the asset's named sequences frame by frame on the clock, written from what src/ calls.
using System;
using GAF.Asset;
using GAFInternal.Core;
using GAFInternal.Data;
using UnityEngine;

namespace GAF.Core
{
    public class GAFMovieClip : MonoBehaviour, IGAFMovieClip
    {
        public GAFAnimationAsset asset;
        public float frameRate = 30f;
        public GAFWrapMode wrapMode = GAFWrapMode.Loop;

        public event Action<IGAFMovieClip> on_stop_play;

        GAFSequenceData sequence;
        uint frame;
        bool playing;
        float elapsed;

        public void setSequence(string name, bool autoPlay)
        {
            GAFSequenceData s = asset != null ? asset.getSequence(name) : null;
            if (s == null)
            {
                Debug.LogWarning("GAFMovieClip " + this.name + ": no sequence " + name);
                return;
            }
            sequence = s;
            frame = s.startFrame;
            elapsed = 0f;
            playing = autoPlay;
        }

        public GAFSequenceData getCurrentSequence()
        {
            return sequence;
        }

        public uint getCurrentFrameNumber()
        {
            return frame;
        }

        public void gotoAndPlay(uint frameNumber)
        {
            frame = sequence == null ? frameNumber : Math.Clamp(frameNumber, sequence.startFrame, sequence.endFrame);
            elapsed = 0f;
            playing = true;
        }

        public void play()
        {
            playing = true;
        }

        public void stop()
        {
            playing = false;
        }

        public bool isPlaying()
        {
            return playing;
        }

        public void setAnimationWrapMode(GAFWrapMode mode)
        {
            wrapMode = mode;
        }

        public GAFWrapMode getAnimationWrapMode()
        {
            return wrapMode;
        }

        void Update()
        {
            if (!playing || sequence == null)
            {
                return;
            }
            elapsed += Time.deltaTime;
            float step = 1f / frameRate;
            while (playing && elapsed >= step)
            {
                elapsed -= step;
                if (frame < sequence.endFrame)
                {
                    frame++;
                }
                else if (wrapMode == GAFWrapMode.Loop)
                {
                    frame = sequence.startFrame;
                }
                else
                {
                    playing = false;
                    on_stop_play?.Invoke(this);
                }
            }
        }
    }
}
