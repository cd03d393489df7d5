/*
 * Supplies overridable defaults for a vfx step: it is not ended until a subclass sets IsEnd, Play
 * and Update do nothing, Cancel hands back the same object, and IsVfxNonEmpty answers true.
 */
using Cute;
using System.Collections.Generic;

namespace Wizard.Battle.View.Vfx
{
    public class VfxBaseJoined : VfxBase // renamed: the global VfxBase is the one root (see src/VfxBase.cs)
    {
        public virtual bool IsEnd { get; protected set; }
        public virtual void Update(float dt, List<IEffectVfx> effectVfxList) { }

        public virtual void Play() { }

        public virtual VfxBase Cancel()
        {
            return this;
        }

        public virtual bool IsVfxNonEmpty()
        {
            return true;
        }
    }
}
