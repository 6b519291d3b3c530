// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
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
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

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

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            until = -1f;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f)
                    until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until)
                    return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool finished;
        bool allow = true;

        /// <summary>
        /// A handler added after Finish is never called in this stub; Unity calls a handler added
        /// after the operation completed straight away.
        /// </summary>
        public event Action<AsyncOperation> completed;

        public bool isDone
        {
            get { return finished; }
        }

        public float progress
        {
            // Reads 0.9 from the start until Finish and then 1 in this stub; Unity's value climbs
            // from 0 towards 0.9 while loading.
            get { return finished ? 1f : 0.9f; }
        }

        public int priority { get; set; }

        public bool allowSceneActivation
        {
            get { return allow; }
            set { allow = value; }
        }

        internal void Finish()
        {
            finished = true;
            if (completed != null)
                completed(this);
        }
    }
}
