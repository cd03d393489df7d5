// Join of the two Vfx generations: this global VfxBase is the one root (Cancel moved here); Wizard.Battle.View.Vfx.VfxBase is renamed VfxBaseJoined, so every VfxBase name binds here; the B players' constructors are public for the A callers.
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View.Vfx;

public class VfxBase
{
    public virtual bool IsEnd { get; protected set; }

    public virtual void Update(float dt, List<IEffectVfx> effectVfxList)
    {
    }

    public virtual VfxBase Cancel()
    {
        return this;
    }

    public virtual void Play()
    {
    }

    public virtual bool IsVfxNonEmpty()
    {
        return true;
    }
}
