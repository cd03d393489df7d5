/*
 * A battle phase whose setup, per-frame update and teardown each yield effects, with Update
 * pairing effects with a phase.
 */
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
    public interface IPhase
    {
        VfxBase Setup();

        VfxWith<IPhase> Update(float dt);

        VfxBase Teardown();

        void Pause();
    }
}
