/*
 * Player view effects restoring its state on recovery and at turn start.
 */
namespace Wizard.Battle.View
{
    public interface IBattlePlayerView
    {
        VfxBase Recovery(bool doseFirst);

        VfxBase RecoveryTurnStart();
    }
}
