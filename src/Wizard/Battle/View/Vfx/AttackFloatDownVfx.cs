/*
 * Builds a two-step sequence that eases the targeted card along z over half a second, then waits
 * the same half second so later steps see the card settled.
 */
namespace Wizard.Battle.View.Vfx
{
    public class AttackFloatDownVfx : SequentialVfxPlayer
    {
        public AttackFloatDownVfx(BattleCardView targetCardView, int numberOfAttacksLeft, bool isTargetDead)
        {
            // A target that survived and still has attacks left stays raised at z -0.29; in any
            // other case, with no attacks left or a dead target, the card drops back to z 0.
            if (numberOfAttacksLeft > 0 && !isTargetDead)
            {
                Register(InstantVfx.Create(() =>
                {
                    iTween.MoveTo(targetCardView.GameObject, iTween.Hash(
                         "z", -0.29f,
                         "time", 0.5f,
                         "easetype", iTween.EaseType.easeInOutExpo));
                }));
            }
            else
            {
                Register(InstantVfx.Create(() =>
                {
                    iTween.MoveTo(targetCardView.GameObject, iTween.Hash(
                         "z", 0f,
                         "time", 0.5f,
                         "easetype", iTween.EaseType.easeInOutExpo));
                }));
            }

            Register(WaitVfx.Create(0.5f));
        }
    }
}
