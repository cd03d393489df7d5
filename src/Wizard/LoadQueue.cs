/*
 * Runs groups of asset paths one at a time from a queue that accepts groups at the front or the
 * back. For each group it calls the start callback, loads the paths, then calls the end callback.
 * Groups with a non-empty id are also indexed by id, so they can be replaced or removed while
 * still queued. Start begins the chain, and each finished group's end callback calls LoadNext, so
 * loading moves on through callbacks rather than a loop. Pause and Clear only raise flags, which
 * stop the chain once the group in flight finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Wizard;


namespace Wizard
{
    public class LoadQueue
    {
        public delegate void Callback(string id);


        //======================================================================
        // Private type (State) member
        //======================================================================

        private enum State
        {
            IDLE,
            LOAD,
        }


        //======================================================================
        // Private type (Data) member
        //======================================================================

        private class Data
        {
            public string id;
            public List<string> pathList;
            public Callback onStart;
            public Callback onEnd;

            public Data(
                string id,
                List<string> pathList,
                Callback onStart,
                Callback onEnd
            )
            {
                this.id = id;
                this.pathList = pathList;
                this.onStart = onStart;
                this.onEnd = onEnd;
            }
        }


        //======================================================================
        // Private member (variable)
        //======================================================================

        private List<Data> m_loadList = new List<Data>();
        /// <summary>
        /// Indexes only queued groups with a non-empty id; LoadNext drops the entry when a group
        /// leaves the queue, so the id of a group in flight is no longer here.
        /// </summary>
        private Dictionary<string, Data> m_idList = new Dictionary<string, Data>();
        private State m_state;
        /// <summary>
        /// Set by Pause and Clear; OnEndOneLoad checks both after the current group ends and then
        /// resets them.
        /// </summary>
        private bool m_isChangingPause;
        private bool m_isClearing;


        //======================================================================
        // Public member (method)
        //======================================================================

        public void AddToFirst(
            string id,
            List<string> pathList,
            Callback onStart,
            Callback onEnd
        )
        {
            Add(true, id, pathList, onStart, onEnd);
        }

        public void AddToLast(
            string id,
            List<string> pathList,
            Callback onStart,
            Callback onEnd
        )
        {
            Add(false, id, pathList, onStart, onEnd);
        }

        public void Add(
            bool isFirst,
            string id,
            List<string> pathList,
            Callback onStart,
            Callback onEnd
        )
        {
            // Groups without an id are never indexed, so several can coexist and none can be
            // removed by id. Re-adding an existing id drops the older queued group, and the new
            // one goes to the chosen end.
            bool isGlobal = !string.IsNullOrEmpty(id);
            if (isGlobal && m_idList.ContainsKey(id))
            {
                m_loadList.Remove(m_idList[id]);
                m_idList.Remove(id);
            }

            Data data = new Data(id, pathList, onStart, onEnd);
            if (isFirst)
            {
                m_loadList.Insert(0, data);
            }
            else
            {
                m_loadList.Add(data);
            }

            if (isGlobal)
            {
                m_idList.Add(id, data);
            }
        }

        public bool Remove(string id)
        {
            if (m_idList.ContainsKey(id))
            {
                m_loadList.Remove(m_idList[id]);
                m_idList.Remove(id);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing while already loading; on an empty queue LoadNext falls straight back to
        /// IDLE. After a pause, calling Start again resumes with the next queued group.
        /// </summary>
        public void Start()
        {
            if (m_state == State.LOAD)
                return;

            m_state = State.LOAD;
            LoadNext();
        }

        private void LoadNext()
        {
            if (m_loadList.Count <= 0)
            {
                m_state = State.IDLE;
                return;
            }

            if (m_state != State.LOAD)
                return;

            Data data = m_loadList[0];

            string id = data.id;
            // The group is dequeued before its callbacks run, so onStart can add or remove other
            // groups without affecting this one.
            m_loadList.RemoveAt(0);
            if (!string.IsNullOrEmpty(id))
                m_idList.Remove(id);

            if (data.onStart != null)
                data.onStart(id);

            // The queue's handler is appended after the caller's, so the caller's end callback
            // runs first and then the chain advances; a null onEnd simply becomes this handler.
            data.onEnd += OnEndOneLoad;

            if (data.pathList != null)
            {
                // Null and empty paths are dropped. A null list, or one left empty, skips loading
                // and ends the group at once; for example, ["", null] calls onEnd immediately.
                data.pathList = data.pathList.Where(x => !string.IsNullOrEmpty(x)).ToList();
                if (data.pathList.Count > 0)
                {
                    // The loader takes an action with no arguments, so this closure supplies the
                    // group's id when loading finishes.
                    System.Action onEnd = () => data.onEnd(id);
                    Cute.Toolbox.ResourcesManager.
                        StartCoroutine_LoadAssetGroupAsync( data.pathList, onEnd, true );
                    return;
                }
            }

            // Runs synchronously, so consecutive groups without paths are processed by recursion
            // inside this call.
            data.onEnd(id);
        }

        // Callback
        private void OnEndOneLoad(string id)
        {
            // Either flag stops the chain here: state returns to IDLE with any remaining groups
            // still queued after a pause, and both flags are cleared so the next Start proceeds.
            if (m_isChangingPause || m_isClearing)
            {
                m_state = State.IDLE;
                m_isChangingPause = false;
                m_isClearing = false;
                return;
            }

            LoadNext();
        }

        public void Pause()
        {
            // Pausing while idle does nothing.
            if (m_state == State.LOAD)
                m_isChangingPause = true;
        }

        public bool IsChangingPause()
        {
            return m_isChangingPause;
        }

        public void Clear()
        {
            m_loadList.Clear();
            m_idList.Clear();
            // Queued groups are dropped at once, but a group already loading still completes and
            // fires its end callback before the queue stops.
            if (m_state == State.LOAD)
                m_isClearing = true;
        }

        public bool IsClearing()
        {
            return m_isClearing;
        }

        public bool IsEmpty()
        {
            // After a pause that leaves groups queued, state is IDLE but this still returns false.
            return (m_loadList.Count <= 0 && m_state == State.IDLE);
        }
    }
}
