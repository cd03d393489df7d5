/*
 * Supplies a computer opponent's battle parts: no player-side emotion, an opponent emotion built
 * from the enemy skin id, the card view's class character and the AI's emote controller, and
 * default card options.
 */
using Wizard.Battle.Card.InnerOptions;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.View;

namespace Wizard.Battle
{
    public class EnemyAIInnerOptionsBuilder : IInnerOptionsBuilder
    {
        public IPlayerEmotion CreatePlayerEmotion(IClassBattleCardView classCardView)
        {
            return new NullPlayerEmotion();
        }

        public IEmotion CreateEnemyEmotion(IClassBattleCardView classCardView)
        {
            return new EnemyAIEmotion(GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId(), classCardView.ClassCharacter, BattleMgrBase.GetIns().m_EnemyAI.EmoteCtrl());
        }

        public CardInnerOptionsBase CreateCardOptions()
        {
            return new CardInnerOptionsBase();
        }
    }
}
