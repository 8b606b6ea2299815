// Stand-in for GAF's movie clip player (GAFInternal.Core): a placeholder clip with no asset that plays named sequences over simulated time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GAFInternal.Core
{
    /// <summary>
    /// A placeholder clip has no asset, so any sequence name is accepted and every named sequence
    /// is SequenceFrames long (one second at the default 30 fps). "Default", GAF's whole timeline,
    /// is as long as the furthest trigger set on the clip (at least SequenceFrames), so that the
    /// triggers the code sets fall within the clip. Sequence indices follow the order in which
    /// names were first used; "Default" is 0. Frames are numbered from 1 within the current
    /// sequence; internalFrameNumber is the 0-based position. While playing, frames advance with
    /// Time.deltaTime at settings.targetFPS; a trigger fires when playback steps onto its frame. In
    /// Once mode (the default) the clip stops on the last frame and raises on_stop_play; in Loop
    /// mode it goes back to frame 1. stop() rewinds without raising on_stop_play. A clip plays by
    /// itself only if settings.playAutomatically is set, and then once, when it starts (its first
    /// frame active), not each time it is enabled again.
    /// </summary>
    public class GAFMovieClipInternal : GAFBaseClip, IGAFMovieClip
    {
        private const uint SequenceFrames = 30;
        private const string DefaultSequence = "Default";

        public event Action<IGAFMovieClip> on_stop_play;

        private List<string> mSequences = new List<string> { DefaultSequence };
        private readonly List<KeyValuePair<uint, Action<GAFBaseClip>>> mTriggers = new List<KeyValuePair<uint, Action<GAFBaseClip>>>();
        private uint mSequence;
        private uint mPosition;
        private float mPendingFrames;
        private bool mPlaying;
        private GAFWrapMode mWrapMode = GAFWrapMode.Once;

        public uint internalFrameNumber
        {
            get { return mPosition; }
            set
            {
                mPosition = value;
                mPendingFrames = 0f;
            }
        }

        public void setSequence(string sequenceName, bool playImmediately)
        {
            int index = mSequences.IndexOf(sequenceName);
            if (index < 0)
            {
                index = mSequences.Count;
                mSequences.Add(sequenceName);
            }
            mSequence = (uint)index;
            internalFrameNumber = 0;
            mPlaying = playImmediately;
        }

        public void setDefaultSequence(bool playImmediately)
        {
            setSequence(DefaultSequence, playImmediately);
        }

        public uint getCurrentSequenceIndex()
        {
            return mSequence;
        }

        public string sequenceIndexToName(uint index)
        {
            return index < mSequences.Count ? mSequences[(int)index] : null;
        }

        /// <summary>
        /// Plays on from the current frame; a sequence that already ran to its end starts over.
        /// </summary>
        public void play()
        {
            if (mPosition + 1 >= frames)
                internalFrameNumber = 0;
            mPlaying = true;
        }

        public void pause()
        {
            mPlaying = false;
        }

        public void stop()
        {
            mPlaying = false;
            internalFrameNumber = 0;
        }

        public void gotoAndStop(uint frameNumber)
        {
            mPlaying = false;
            internalFrameNumber = frameNumber > 0 ? frameNumber - 1 : 0;
        }

        public bool isPlaying()
        {
            return mPlaying;
        }

        public void setAnimationWrapMode(GAFWrapMode mode)
        {
            mWrapMode = mode;
        }

        public void addTrigger(Action<GAFBaseClip> callback, uint frameNumber)
        {
            mTriggers.Add(new KeyValuePair<uint, Action<GAFBaseClip>>(frameNumber, callback));
        }

        public void removeTrigger(Action<GAFBaseClip> callback, uint frameNumber)
        {
            int index = mTriggers.FindIndex(t => t.Key == frameNumber && t.Value == callback);
            if (index >= 0)
                mTriggers.RemoveAt(index);
        }

        protected void Start()
        {
            if (settings.playAutomatically)
                play();
        }

        protected void Update()
        {
            if (!mPlaying)
                return;
            mPendingFrames += Time.deltaTime * settings.targetFPS;
            while (mPlaying && mPendingFrames >= 1f)
            {
                mPendingFrames -= 1f;
                if (mPosition + 1 < frames)
                {
                    mPosition++;
                }
                else if (mWrapMode == GAFWrapMode.Loop)
                {
                    mPosition = 0;
                }
                else
                {
                    mPlaying = false;
                    mPendingFrames = 0f;
                    if (on_stop_play != null)
                        on_stop_play(this);
                    return;
                }
                fireTriggers(mPosition + 1);
            }
        }

        private uint frames
        {
            get { return mSequence == 0 && mTriggers.Count > 0 ? Math.Max(SequenceFrames, mTriggers.Max(t => t.Key)) : SequenceFrames; }
        }

        private void fireTriggers(uint frameNumber)
        {
            List<KeyValuePair<uint, Action<GAFBaseClip>>> due = mTriggers.FindAll(t => t.Key == frameNumber);
            foreach (KeyValuePair<uint, Action<GAFBaseClip>> trigger in due)
                trigger.Value(this);
        }
    }
}
