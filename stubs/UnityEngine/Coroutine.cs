// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame and WaitForFixedUpdate
// (Unity engine): what a coroutine may yield; EngineHost steps them. Written from src's callers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;     // set when started by name
        internal IEnumerator routine;   // the enumerator it was started with
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();  // nested IEnumerator yields
        internal object waitFor;        // what the top enumerator last yielded
        internal int waitFrame;         // Time.frameCount when it yielded
        internal float waitUntil;       // for WaitForSeconds
        internal bool yieldedAtEndOfFrame;
        internal bool done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
