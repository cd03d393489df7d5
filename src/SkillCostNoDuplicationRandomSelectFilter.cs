/*
 * Picks up to a requested number of cards at random so that no two picked cards have the same
 * cost. The candidates are first ordered by Index, which makes each random draw map to a fixed
 * card. After each pick, all remaining cards of that cost are removed. The option-driven instance
 * method records its count for GetFilteredCount, and the static overload returns a finished list.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using Wizard;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class SkillCostNoDuplicationRandomSelectFilter : ISkillSelectFilter
{
    private readonly string m_contText;
    private int m_count;

    public SkillCostNoDuplicationRandomSelectFilter(string randomCountText)
    {
        m_contText = randomCountText;
    }

    public int CalcCount(SkillOptionValue option)
    {
        return option.ParseInt(m_contText);
    }

    public int GetFilteredCount()
    {
        return m_count;
    }

    public IEnumerable<BattleCardBase> Filtering(IEnumerable<BattleCardBase> cards, SkillOptionValue option)
    {
        // This is set only when enumeration begins, because the method body is a lazy iterator.
        m_count = CalcCount(option);
        cards = cards.OrderBy(x => x.Index);

        var cardList = cards.ToList();
        var battleMgr = BattleMgrBase.GetIns();

        m_count = Math.Min(m_count, cardList.Count);

        for (var i = 0; i < m_count; i++)
        {
            if (cardList.Count > 0)
            {
                var randomIndex = BattleMgrBase.isRandomDraw ? battleMgr.StableRandom(cardList.Count) : 0;
                var card = cardList[randomIndex];
                cardList = cardList.Where(c => c._card.BaseParameter.Cost != card.BaseParameter.Cost).ToList();
                yield return card;
            }
        }
    }

    public static IEnumerable<BattleCardBase> Filtering(int selectCount, IEnumerable<BattleCardBase> cards, BattleMgrBase battleMgr)
    {
        var _count = selectCount;
        cards = cards.OrderBy(x => x.Index);

        var cardList = cards.ToList();

        List<BattleCardBase> retList = new List<BattleCardBase>();
        // Example: costs 2,2,3,5 with count 3 could pick a 2, leaving 3,5, then 5, leaving 3, then
        // 3. A larger count stops adding once the list empties.
        for (int i = Math.Min(_count, cardList.Count); i-- > 0;)
        {
            if (cardList.Count > 0)
            {
                int randomIndex = battleMgr.StableRandom(cardList.Count);
                var card = cardList[randomIndex];
                cardList = cardList.Where(c => c._card.BaseParameter.Cost != card.BaseParameter.Cost).ToList();
                retList.Add(card);
            }
        }
        return retList;
    }
}
