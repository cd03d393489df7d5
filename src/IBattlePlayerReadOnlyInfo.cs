// Read-only picture of one battle side (turn, PP and card zones) that skill conditions and the AI read.
using System.Collections.Generic;
using Wizard.Battle;

/// <summary>
/// Each card zone comes back as a sequence of IReadOnlyBattleCardInfo, while CanEvolution is the
/// one member that takes a BattleCardBase.
/// </summary>
public interface IBattlePlayerReadOnlyInfo
{
	bool IsPlayer { get; }
	bool IsSelfTurn { get; }
	int PpTotal { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoDeckCards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoHandCards { get; }
	/// <summary>
	/// This sits beside SkillInfoInPlayCards and SkillInfoClass, which are declared separately
	/// below, so a reader can ask for either set on its own.
	/// </summary>
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoClassAndInPlayCards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoCemetarys { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoBanishCards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoReturnCards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoSkillDestroyedCards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoLastTargets { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoInHandCards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoDiscards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoHealingCards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoSkillSummonedCards { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoNecromanceZoneCards { get; }
	int TurnPlayCardCount { get; }
	IEnumerable<IReadOnlyBattleCardInfo> SkillInfoInPlayCards { get; }
	IReadOnlyBattleCardInfo SkillInfoClass { get; }
	/// <summary>
	/// This is the only member that takes arguments, so its answer can vary with the card given and
	/// with the isSkill flag.
	/// </summary>
	bool CanEvolution(BattleCardBase card, bool isSkill);
}
