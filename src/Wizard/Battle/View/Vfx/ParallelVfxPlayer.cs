/*
 * Runs a group of Vfx side by side: Play starts every child, Update advances each unfinished
 * child, and the group counts as finished only when every child has. Children are registered
 * before play and kept in order; Cancel swaps each for its cancelled form.
 */
using System.Collections.Generic;
using System.Linq;

namespace Wizard.Battle.View.Vfx
{
    public class ParallelVfxPlayer : VfxBase
    {
        private readonly List<VfxBase> _vfxList = new List<VfxBase>();

        public ParallelVfxPlayer(){}

        public ParallelVfxPlayer(IEnumerable<VfxBase> vfxCollection)
        {
            foreach (var vfx in vfxCollection)
            {
                Register(vfx);
            }
        }

        public ParallelVfxPlayer(params VfxBase[] vfxCollection)
        {
            foreach (var vfx in vfxCollection)
            {
                Register(vfx);
            }
        }

        /// <summary>
        /// All returns true on an empty list, so a group with no children ends at once.
        /// </summary>
        public override bool IsEnd => _vfxList.All(v => v.IsEnd);

        public override void Update(float dt, List<IEffectVfx> effectVfxList)
        {
            base.Update(dt, effectVfxList);

            foreach (var vfx in _vfxList)
            {
                // A finished child is no longer updated, but on every later update it is still
                // offered to CheckAndAddEffectVfxList.
                if (vfx.IsEnd)
                {
                    VfxMgr.CheckAndAddEffectVfxList(vfx, effectVfxList);
                    continue;
                }

                vfx.Update(dt, effectVfxList);
            }
        }

        public override void Play()
        {
            base.Play();

            foreach (var vfx in _vfxList)
            {
                vfx.Play();
            }
        }

        public void Register<T>(T vfx) where T : VfxBase
        {
            // Null is dropped here, so callers can pass an optional Vfx without checking.
            if (vfx == null)
            {
                return;
            }

            _vfxList.Add(vfx);
        }

        public override VfxBase Cancel()
        {
            var cancelledVfxList = new List<VfxBase>(_vfxList);
            for (int i = 0; i < _vfxList.Count; i++)
            {
                // Each child is replaced in place by whatever its Cancel returns, and the group
                // itself stays the object handed back.
                _vfxList[i] = _vfxList[i].Cancel();
            }
            return this;
        }

        public override bool IsVfxNonEmpty()
        {
            foreach (var v in _vfxList)
            {
                // The group counts as non-empty as soon as one child does; with no children it is
                // empty.
                if (v.IsVfxNonEmpty()) return true;
            }
            return false;
        }

        public static ParallelVfxPlayer Create(IEnumerable<VfxBase> vfxCollection)
        {
            return new ParallelVfxPlayer(vfxCollection);
        }

        public static ParallelVfxPlayer Create(params VfxBase[] vfxCollection)
        {
            return new ParallelVfxPlayer(vfxCollection);
        }
    }
}
