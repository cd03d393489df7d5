// Read-only values of a card that skill filters, conditions and views look at (a live card or a snapshot).
namespace Wizard.Battle
{
	public interface IReadOnlyBattleCardInfo
	{
		CardMaster.CardParameter BaseParameter { get; }
		int CardId { get; }
		CardBasePrm.TribeType Tribe { get; }
		int Cost { get; }
		int Atk { get; }
		int Life { get; }
		int ChantCount { get; }
		int SpellChargeCount { get; }
		bool IsEvolution { get; }
		bool CantBeFocusedSkill { get; }
		bool IsPlayer { get; }
		bool IsClass { get; }
		bool IsUnit { get; }
		bool IsSpell { get; }
		bool IsField { get; }
		bool IsChantField { get; }
		bool HasSpellCharge { get; }
		bool IsDead { get; }
		bool IsSneak { get; }
		bool HasSkillDestroyWhiteRitual { get; }

		string GetName();
	}
}
