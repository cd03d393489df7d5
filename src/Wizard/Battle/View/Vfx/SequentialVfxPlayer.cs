/*
 * Plays registered Vfx one after another: Update takes the next queued item when none is running,
 * plays and updates it, and clears it once it ends so the next starts on the following update.
 * Play is not overridden, so children start only through Update. Empty Vfx are dropped at
 * registration, and the player ends when the queue and the current slot are both empty.
 */
using System;

namespace Wizard.Battle.View.Vfx
{
using System.Collections.Generic;
using System.Linq;

    public class SequentialVfxPlayer : VfxBase
    {
        private Queue<VfxBase> m_vfxQueue = new Queue<VfxBase>();

        /// <summary>
        /// The child now playing; null between children and after the last one.
        /// </summary>
        private VfxBase m_currentVfx;

        public SequentialVfxPlayer() { }

        public SequentialVfxPlayer(IEnumerable<VfxBase> vfxCollection)
        {
            foreach (var vfx in vfxCollection)
            {
                Register(vfx);
            }
        }

        public SequentialVfxPlayer(params VfxBase[] vfxCollection)
        {
            foreach (var vfx in vfxCollection)
            {
                Register(vfx);
            }
        }

        public override bool IsEnd => m_vfxQueue.Count == 0 && m_currentVfx == null;

        public override void Update(float dt, List<IEffectVfx> effectVfxList)
        {
            base.Update(dt, effectVfxList);

            if (IsEnd)
            {
                return;
            }

            try
            {
                // Play and the first Update of a child happen in the same call, so an instant
                // child ends on the update that starts it.
                if (m_currentVfx == null)
                {
                    var vfx = m_vfxQueue.Dequeue();

                    vfx.Play();

                    m_currentVfx = vfx;
                }

                m_currentVfx.Update(dt, effectVfxList);

                if (m_currentVfx.IsEnd)
                {
                    VfxMgr.CheckAndAddEffectVfxList(m_currentVfx, effectVfxList);
                    m_currentVfx = null;
                }
            }
            catch (Exception)
            {
                // An exception from a child drops that child, and the next queued one starts on
                // the next update.
                m_currentVfx = null;
            }
        }

        public void Register<T>(T vfx) where T : VfxBase
        {
            // Unlike the parallel player, nothing empty is queued, and a null argument throws here
            // because IsVfxNonEmpty is called on it.
            if (!vfx.IsVfxNonEmpty())
            {
                return;
            }

            m_vfxQueue.Enqueue(vfx);
        }

        public void Register<T>(IEnumerable<T> vfxCollection) where T : VfxBase
        {
            foreach (var vfx in vfxCollection)
            {
                Register(vfx);
            }
        }

        public override VfxBase Cancel()
        {
            // Only queued children are cancelled, keeping their order; the child already playing
            // is left to run.
            var cancelledVfxArray = new Queue<VfxBase>(m_vfxQueue.Count);
            while (m_vfxQueue.Any())
            {
                cancelledVfxArray.Enqueue(m_vfxQueue.Dequeue().Cancel());
            }
            m_vfxQueue = cancelledVfxArray;
            return this;
        }

        /// <summary>
        /// Only the queue is checked, so a player whose last child is still running reports empty.
        /// </summary>
        public override bool IsVfxNonEmpty() => m_vfxQueue.Any(v => v.IsVfxNonEmpty());

        public static SequentialVfxPlayer Create(IEnumerable<VfxBase> vfxCollection)
        {
            return new SequentialVfxPlayer(vfxCollection);
        }

        public static SequentialVfxPlayer Create(params VfxBase[] vfxCollection)
        {
            return new SequentialVfxPlayer(vfxCollection);
        }
    }
}
