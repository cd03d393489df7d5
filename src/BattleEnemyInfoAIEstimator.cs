/*
 * Gives the AI a settable picture of the opposing side. Most zone properties are assigned directly
 * by callers, while SetClassAndInPlayCards fills the two in-play views by copying each incoming
 * card sequence into its own list. Until it is assigned, every zone property is null.
 */
using System.Collections.Generic;
using Wizard.Battle;

public class BattleEnemyInfoAIEstimator : IBattlePlayerReadOnlyInfo
{
    public BattleEnemyInfoAIEstimator()
    {
    }
    /// <summary>
    /// Always false, so decision code reading this snapshot treats it as the non-player side.
    /// </summary>
    public bool IsPlayer
    {
        get { return false; }
    }
    public bool IsSelfTurn { get; set; }
    public int PpTotal { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoDeckCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoHandCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoClassAndInPlayCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoCemetarys { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoBanishCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoReturnCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoSkillDestroyedCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoLastTargets { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoInHandCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoDiscards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoHealingCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoSkillSummonedCards { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoNecromanceZoneCards { get; set; }
    public int TurnPlayCardCount { get; set; }
    public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoInPlayCards { get; set; }
    public IReadOnlyBattleCardInfo SkillInfoClass { get; set; }
    public bool CanEvolution(BattleCardBase card,bool isSkill)
    {
        return false;
    }


    /// <summary>
    /// Each argument is converted separately, so a null for one still leaves the other populated
    /// and turns the null one into an empty sequence.
    /// </summary>
    public void SetClassAndInPlayCards(IEnumerable<BattleCardBase> InPlayCards, IEnumerable<BattleCardBase> ClassAndInPlayCards)
    {
        this.SkillInfoClassAndInPlayCards = ConvertToSkillInfoCollection(ClassAndInPlayCards);
        this.SkillInfoInPlayCards = ConvertToSkillInfoCollection(InPlayCards);
    }
    IEnumerable<IReadOnlyBattleCardInfo> ConvertToSkillInfoCollection(IEnumerable<BattleCardBase> cards)
    {
        // Returning an empty array instead of null lets callers enumerate the result without
        // checking for null.
        if (cards == null)
        {
            return new IReadOnlyBattleCardInfo[] { };
        }
        var es = new List<IReadOnlyBattleCardInfo>();
        // The cards are copied into a new list, so adding to or removing from the source
        // collection later does not change this snapshot, although the card objects themselves are
        // shared.
        foreach (BattleCardBase card in cards)
        {
            es.Add(card);
        }
        return es;
    }
}
