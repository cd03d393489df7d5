/*
 * Starts the looping skill-invincible buff effect on a card's wrap object and finishes within
 * Play, so a containing player moves straight on.
 */
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class SkillShieldStartVfx : VfxBase
    {
        private BattleCardView cardView;

        public SkillShieldStartVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_SKILL_INVINCIBLE_1, cardView.CardWrapObject);
            this.IsEnd = true;
        }
    }
}
