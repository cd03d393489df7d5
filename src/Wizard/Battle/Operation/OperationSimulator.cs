// Plays an operation (play, evolve, attack) on a virtual copy of both players, so the AI and the forecast can see the board it would leave.
using System.Linq;
using Wizard;
using Wizard.Battle;

/// <summary>
/// Each operation works only on a VirtualClone of the pair taken with CloneActualFlags.All, and the
/// clone is returned. Cards are looked up in the clone by side and index. The skills the operation
/// starts are queued in a new SkillProcessor and then processed against the clone. If a needed card
/// is not found, the clone comes back with no operation applied, so a caller can't tell that from
/// an operation that changed nothing.
/// </summary>
public static class OperationSimulator
{
	public static BattlePlayerPair Play(BattlePlayerPair pair, IBattleCardUniqueID playCard, IBattleCardUniqueID target)
	{
		BattlePlayerPair clone = pair.VirtualClone(CloneActualFlags.All);
		BattleCardBase card = Find(clone, playCard);
		if (card == null)
		{
			return clone;
		}
		BattlePlayerBase owner = Owner(clone, card.IsPlayer);
		var skillProcessor = new SkillProcessor();
		// The target is set before the card is played so that the play skills read it as the
		// owner's last target.
		SetTarget(clone, owner, target);
		owner.PlayCard(card);
		card.Play(skillProcessor);
		skillProcessor.Process(clone);
		return clone;
	}

	public static BattlePlayerPair Evolve(BattlePlayerPair pair, IBattleCardUniqueID evolveCard, IBattleCardUniqueID target)
	{
		BattlePlayerPair clone = pair.VirtualClone(CloneActualFlags.All);
		BattleCardBase card = Find(clone, evolveCard);
		if (card == null)
		{
			return clone;
		}
		BattlePlayerBase owner = Owner(clone, card.IsPlayer);
		var skillProcessor = new SkillProcessor();
		SetTarget(clone, owner, target);
		// The evolution is recorded on the owner before it is applied; false is passed to both
		// calls.
		owner.RecordEvolution(card, false);
		card.Evolution(false, skillProcessor);
		skillProcessor.Process(clone);
		return clone;
	}

	public static BattlePlayerPair Attack(BattlePlayerPair pair, IBattleCardUniqueID attackCard, IBattleCardUniqueID targetCard)
	{
		BattlePlayerPair clone = pair.VirtualClone(CloneActualFlags.All);
		BattleCardBase attacker = Find(clone, attackCard);
		BattleCardBase target = Find(clone, targetCard);
		// Both cards must be found, or no attack is made.
		if (attacker == null || target == null)
		{
			return clone;
		}
		var skillProcessor = new SkillProcessor();
		attacker.Attack(target, skillProcessor);
		skillProcessor.Process(clone);
		return clone;
	}

	private static BattlePlayerBase Owner(BattlePlayerPair pair, bool isPlayer)
	{
		// The side is chosen by comparing with Self, so this works whichever side Self is. For
		// example, if Self is the enemy (IsPlayer false) and isPlayer is false, Self is returned.
		return (pair.Self.IsPlayer == isPlayer) ? pair.Self : pair.Opponent;
	}

	private static BattleCardBase Find(BattlePlayerPair pair, IBattleCardUniqueID id)
	{
		if (id == null)
		{
			return null;
		}
		// The first card on that side with a matching Index, among all its cards; a null id gives
		// null.
		return Owner(pair, id.IsPlayer).AllCards.FirstOrDefault(c => c.Index == id.Index);
	}

	// A chosen skill target is what the simulated skill reads as the owner's last target.
	private static void SetTarget(BattlePlayerPair pair, BattlePlayerBase owner, IBattleCardUniqueID target)
	{
		BattleCardBase targetCard = Find(pair, target);
		// The list is cleared even with no target, so a last target copied with the clone can't
		// reach the simulated skill.
		owner.LastTarget.Clear();
		if (targetCard != null)
		{
			owner.LastTarget.Add(targetCard);
		}
	}
}
