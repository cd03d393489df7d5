/*
 * Stays unfinished until Callback is called, which sets IsEnd; nothing else here ends it.
 */
using Cute;

namespace Wizard.Battle.View.Vfx
{
    public class WaitCallbackVfx : VfxBase
    {
        public WaitCallbackVfx()
        {
            
        }
		
        public void Callback()
        {
            IsEnd = true;
        }
    }
}
