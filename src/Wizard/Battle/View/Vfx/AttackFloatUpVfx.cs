/*
 * Lifts the target card to a small negative z in 0.04 s, then waits 0.06 s so the tween has
 * finished before the sequence continues.
 */
namespace Wizard.Battle.View.Vfx
{
    public class AttackFloatUpVfx : SequentialVfxPlayer
    {
        public AttackFloatUpVfx(BattleCardView targetCardView)
        {
            Register(InstantVfx.Create(() =>
            {
                iTween.MoveTo(targetCardView.GameObject, iTween.Hash(
                     "z", -0.0390625f,
                     "time", 0.04f,
                     "easetype", iTween.EaseType.easeInOutExpo));
            }));

            Register(WaitVfx.Create(0.06f));
        }
    }
}
