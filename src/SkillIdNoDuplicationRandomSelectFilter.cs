/*
 * Picks up to a requested number of cards at random so that no two picked cards share a base card
 * id. Candidates are sorted by Index before drawing, so the same random sequence always lands on
 * the same cards. After each pick, every remaining card with the picked base id is dropped. The
 * instance method reads the count from skill options, while the static one takes the count and the
 * battle manager as arguments and returns a built list.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using Wizard;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class SkillIdNoDuplicationRandomSelectFilter : ISkillSelectFilter
{
    private readonly string m_contText;
    private int m_count;

    public SkillIdNoDuplicationRandomSelectFilter(string randomCountText)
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
        // The method is an iterator, so its body runs only when the result is enumerated; until
        // then GetFilteredCount returns the previous value.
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
                cardList = cardList.Where(c => c._card.BaseParameter.BaseCardId != card.BaseParameter.BaseCardId).ToList();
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
        // The loop runs min(count, cards) times. For example, ids A,A,B,C,C with count 4 pick A,
        // then C, then B, and the fourth pass finds the list empty and adds nothing.
        for (int i = Math.Min(_count, cardList.Count); i-->0;)
        {
            if (cardList.Count > 0)
            {
                int randomIndex = battleMgr.StableRandom(cardList.Count);
                var card = cardList[randomIndex];
                cardList = cardList.Where(c => c._card.BaseParameter.BaseCardId != card.BaseParameter.BaseCardId).ToList();
                retList.Add(card);
            }
        }
        return retList;
    }
}
