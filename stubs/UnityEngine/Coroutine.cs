// Stand-in for UnityEngine.Coroutine: a running coroutine; yielding it waits for its end.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal int yieldFrame;
        internal bool yieldedLate;
        internal float resumeTime;
        internal bool done;
    }
}
