/*
 * Factory for every battle phase; only the result phase is built from whether the player won.
 */
namespace Wizard.Battle.Phase
{
    public interface IPhaseCreator
    {
        IPhase CreateFirstPhase();

        IPhase CreateOpeningPhase();

        IPhase CreateMulliganPhase();

        IPhase CreateMainPhase();

        IResultPhase CreateResultPhase(bool winnerIsPlayer);
    }
}
