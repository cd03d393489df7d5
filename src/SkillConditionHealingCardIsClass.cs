/*
 * Condition that checks whether a player's recorded healing cards include that player's class
 * object, choosing self or opponent at construction; the pre-play check is identical.
 */
using System.Linq;
using Wizard;

public class SkillConditionHealingCardIsClass : ISkillConditionChecker
{
	public SkillConditionHealingCardIsClass(BattleCardBase ownerCard, bool isSelf)
	{
		this._ownerCard = ownerCard;
		this._isSelf = isSelf;
	}

	public bool IsAdditionalEffect
	{
		get
		{
			return false;
		}
	}

	public bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		// The object casts make this a reference comparison, so an equal but distinct object does
		// not match. Self mode pairs the self info with the owner's self player; otherwise both
		// sides switch to the opponent.
		return (!this._isSelf) ? playerInfoPair.ReadOnlyOpponent.SkillInfoHealingCards.Any((c) => (object)c == (object)this._ownerCard.OpponentBattlePlayer.Class) : playerInfoPair.ReadOnlySelf.SkillInfoHealingCards.Any((c) => (object)c == (object)this._ownerCard.SelfBattlePlayer.Class);
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase _ownerCard;

	private bool _isSelf;
}
