/*
 * Runs a loading vfx first and creates the main vfx through a supplied factory only after loading
 * has ended. Play starts just the loading part. Each Update advances loading while it runs. On the
 * first frame after loading has ended, Update builds and plays the main vfx, and later frames
 * update it.
 */
using Cute;
using System;
using System.Collections.Generic;

namespace Wizard.Battle.View.Vfx
{
    public class VfxWithLoading : VfxBase
    {
        Func<VfxBase> _getMainVfx;
        
        protected VfxWithLoading() { }
        protected VfxWithLoading(VfxBase loadingVfx, Func<VfxBase> getMainVfx)
        {
            LoadingVfx = loadingVfx;
            _getMainVfx = getMainVfx;
        }

        public virtual VfxBase LoadingVfx { get; private set; }
        public virtual VfxBase MainVfx    { get; private set; }

        public override bool IsEnd
        {
            get
            {
                // False while no main vfx exists, so the whole stays unfinished during loading and
                // until the main part itself ends.
                if (MainVfx == null) return false;
                return MainVfx.IsEnd;
            }
        }

        public override void Play()
        {
            base.Play();
            LoadingVfx.Play();
        }
        
        public override void Update(float dt, List<IEffectVfx> effectVfxList)
        {
            base.Update(dt, effectVfxList);
            
            if (LoadingVfx.IsEnd == false)
            {
                LoadingVfx.Update(dt, effectVfxList);
                return;
            }

            if (MainVfx != null)
            {
                MainVfx.Update(dt, effectVfxList);
                return;
            }

            MainVfx = _getMainVfx();
            MainVfx.Play();
        }

        public static VfxWithLoading Create(VfxBase loadingVfx, Func<VfxBase> getMainVfx)
        {
            return new VfxWithLoading(loadingVfx, getMainVfx);
        }
    }
}
