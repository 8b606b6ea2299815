// Stand-in for Unity's yield instructions (UnityEngine): Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, ResourceRequest.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Data-only yield instructions that the Engine reads; a Coroutine holds its owner, iterator,
    /// current wait and done flag.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int waitFrame;
        internal double waitUntil;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int readyFrame;

        // Done from the frame after it was started.
        public bool isDone { get { return Engine.frameCount >= readyFrame; } }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset { get { return loaded; } }
    }
}
