/*
 * Counts a wait time down by each Update's dt and ends at zero or below.
 */
using Cute;
using System.Collections.Generic;

namespace Wizard.Battle.View.Vfx
{
    public class WaitVfx : VfxBase
    {
        float _timer;
        
        WaitVfx(float waitTime)
        {
            _timer = waitTime;
        }
        
        public override void Update(float dt, List<IEffectVfx> effectVfxList)
        { 
            base.Update(dt, effectVfxList);
            
            _timer -= dt;
            
            // A wait of 0 or less ends on the first Update; 0.5 with dt 0.2 gives 0.3, 0.1, -0.1,
            // ending on the third.
            if (_timer <= 0f)
            {
                IsEnd = true;
            }
        }
        
        public static WaitVfx Create(float waitTime)
        {
            return new WaitVfx(waitTime);
        }
    }
}
