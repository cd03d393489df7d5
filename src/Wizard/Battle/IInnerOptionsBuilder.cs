// Supplies the side-specific parts of a battle's cards: the emotions of the class card and the cards' inner options.
using Wizard.Battle.Card.InnerOptions;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.View;

namespace Wizard.Battle
{
	public interface IInnerOptionsBuilder
	{
		IPlayerEmotion CreatePlayerEmotion(IClassBattleCardView classCardView);

		IEmotion CreateEnemyEmotion(IClassBattleCardView classCardView);

		CardInnerOptionsBase CreateCardOptions();
	}
}
