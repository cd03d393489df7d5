/*
 * Keeps cards that have a spell charge, with an exception in network battles: cards whose IsPlayer
 * is false pass whatever their charge. The iterator is deferred, so GameMgr's network flag is read
 * when enumeration starts, not when Filtering is called.
 */
using Wizard.Battle;

public class SkillAbilitySpellChargeFilter : ISkillCardFilter
{
	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
        if (GameMgr.GetIns().m_isNetworkBattle)
        {
            foreach (IReadOnlyBattleCardInfo card in cards)
            {
                // Cards whose IsPlayer is false pass here without any HasSpellCharge check.
                if (!card.IsPlayer)
                {
                    yield return card;
                }
                else if (card.HasSpellCharge)
                {
                    yield return card;
                }
            }
        }
        else
        {
            // Outside network battles, HasSpellCharge alone decides, whichever side owns the card.
            foreach (IReadOnlyBattleCardInfo readOnlyBattleCardInfo in cards)
            {
                if (readOnlyBattleCardInfo.HasSpellCharge)
                {
                    yield return readOnlyBattleCardInfo;
                }
            }
        }
	}
}
