using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View.Vfx;

public class VfxBase
{
    public virtual bool IsEnd { get; protected set; }

    public virtual void Update(float dt, List<IEffectVfx> effectVfxList)
    {
    }

    public virtual void Play()
    {
    }

    public virtual bool IsVfxNonEmpty()
    {
        return true;
    }
}
