/*
 * Supplies an online opponent's battle parts: a no-op player emotion, a NetworkOpponentEmotion and
 * default card options.
 */
using Wizard.Battle.Card.InnerOptions;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.View;

namespace Wizard.Battle
{
    public class NetworkOpponentInnerOptionsBuilder : IInnerOptionsBuilder
    {
        public IPlayerEmotion CreatePlayerEmotion(IClassBattleCardView classCardView)
        {
            return new NullPlayerEmotion();
        }

        public IEmotion CreateEnemyEmotion(IClassBattleCardView classCardView)
        {
            // The enemy class id from the data manager is passed as the first constructor
            // argument, which is forwarded as skinId.
            return new NetworkOpponentEmotion(GameMgr.GetIns().GetDataMgrIns().GetEnemyClassId(), classCardView.ClassCharacter);
        }

        public CardInnerOptionsBase CreateCardOptions()
        {
            return new CardInnerOptionsBase();
        }
    }
}
