// Stand-in for GAF's clip base, settings, wrap modes and clip interface (GAFInternal.Core).
using System;
using UnityEngine;

namespace GAFInternal.Core
{
    public enum GAFWrapMode
    {
        Once,
        Loop,
    }

    [Serializable]
    public class GAFAnimationPlayerSettings
    {
        public uint targetFPS = 30;
        // Set in a clip's prefab: the clip plays by itself when it starts. A placeholder clip has no
        // prefab data, so it waits for the code (or a test or the Player that sets this).
        public bool playAutomatically;
    }

    public interface IGAFMovieClip
    {
        uint getCurrentSequenceIndex();
        string sequenceIndexToName(uint index);
        void setSequence(string sequenceName, bool playImmediately);
        void setDefaultSequence(bool playImmediately);
        void stop();
    }

    public class GAFBaseClip : MonoBehaviour
    {
        public GAFAnimationPlayerSettings settings = new GAFAnimationPlayerSettings();

        /// <summary>
        /// Rebuilds the clip's drawing from its asset; a placeholder clip draws nothing.
        /// </summary>
        public void reload()
        {
        }
    }
}
