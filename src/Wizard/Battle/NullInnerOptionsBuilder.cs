// Builder for cards that need no side-specific parts (the player's own and virtual cards): no-op emotions and default card options.
using Wizard.Battle.Card.InnerOptions;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.View;

namespace Wizard.Battle
{
	public class NullInnerOptionsBuilder : IInnerOptionsBuilder
	{
		private static readonly NullInnerOptionsBuilder _instance = new NullInnerOptionsBuilder();

		public static NullInnerOptionsBuilder GetInstance()
		{
			return _instance;
		}

		public IPlayerEmotion CreatePlayerEmotion(IClassBattleCardView classCardView)
		{
			return new NullPlayerEmotion();
		}

		public IEmotion CreateEnemyEmotion(IClassBattleCardView classCardView)
		{
			return new NullPlayerEmotion();
		}

		public CardInnerOptionsBase CreateCardOptions()
		{
			return new CardInnerOptionsBase();
		}
	}
}
