/*
 * Tutorial loading phase: its teardown plays the initial-hand setup effect to completion, then the
 * loading-end effect, in sequence.
 */
using Wizard.Battle.Controller.Udp;
using Wizard.Battle.Layer;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Tutorial;

namespace Wizard.Battle.Phase
{
    public class TutorialLoadingPhase : LoadingPhase
    {
        /// <summary>
        /// Held with the tutorial type, since the base field cannot reach SetupInitialHandVfx.
        /// </summary>
        private readonly TutorialBattleMgrBase _tutorialBattleMgr;

        public TutorialLoadingPhase(TutorialBattleMgrBase tutorialBattleMgr)
            : base(tutorialBattleMgr)
        {
            _tutorialBattleMgr = tutorialBattleMgr;
        }

        public override VfxBase Teardown()
        {
            return SequentialVfxPlayer.Create(
                _tutorialBattleMgr.SetupInitialHandVfx(),
                new BattleLoadingEndVfx(_tutorialBattleMgr)
                );
        }
    }
}
