/*
 * Wraps an action for LeanThreadPool. Dispatch queues a new job and returns it, and Run executes
 * the action once and then sets isDone, which callers can poll.
 */
using System;
using UnityEngine;

namespace Cute
{
    public class ParallelJob
    {
        public bool isDone { get; private set; }

        private Action _action;

        private ParallelJob(Action action)
        {
            this.isDone = false;
            this._action = action;
        }

        public static ParallelJob Dispatch(Action action)
        {
            var result = new ParallelJob(action);
            LeanThreadPool.Instance.AddJob(result);
            return result;
        }

        internal void Run()
        {
            // The action is dropped after running and isDone blocks reruns; if the action throws,
            // isDone stays false.
            if (!this.isDone)
            {
                if (_action != null)
                {
                    _action();
                    _action = null;
                }
                this.isDone = true;
            }
        }
    }
}
