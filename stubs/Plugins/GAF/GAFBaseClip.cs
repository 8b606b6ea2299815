// Stand-in for GAF's clip base, settings, wrap modes and clip interface (GAFInternal.Core).
using UnityEngine;

namespace GAFInternal.Core
{
    public enum GAFWrapMode
    {
        Once,
        Loop,
    }

    public class GAFAnimationPlayerSettings
    {
        public uint targetFPS = 30;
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
