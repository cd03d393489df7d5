/*
 * Picks a capped number of cards with no repeats after sorting them by Index. The instance
 * Filtering reads the count from option text and draws at random, or takes cards in Index order
 * when random draw is off. It sets the value GetFilteredCount returns only once enumeration
 * starts. The static Filtering takes the count directly.
 */
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// ランダム選択フィルター
/// </summary>
public class SkillRandomSelectFilter : ISkillSelectFilter
{
    /// <summary>
    /// Key text passed to option.ParseInt to get the count.
    /// </summary>
    readonly string m_contText;
    int m_count;


    /// <param name="randomCountText">ランダム選択フィルターに設定した数の指定テキスト(Optionに設定してあるテキスト)</param>
    public SkillRandomSelectFilter(string randomCountText)
    {
        m_contText = randomCountText;
    }

    /// <summary>
    /// カウント数を計算
    /// </summary>
    /// <returns>カウント数</returns>
    public int CalcCount(SkillOptionValue option)
    {
        return option.ParseInt(m_contText);
    }

    /// <summary>
    /// フィルタリング後の要素数
    /// </summary>
    /// <returns>フィルタ後の要素数</returns>
    public int GetFilteredCount()
    {
        return m_count;
    }

    /// <summary>
    /// フィルタリング
    /// </summary>
    /// <param name="cards">カードデータ一覧</param>
    /// <returns>フィルタリングの値一覧を返します</returns>
    public IEnumerable<BattleCardBase> Filtering(IEnumerable<BattleCardBase> cards, SkillOptionValue option)
    {
        m_count = CalcCount(option);

        // index順に並び変える
        cards = cards.OrderBy(x => x.Index);
        var cardList = cards.ToList();

        var battleMgr = BattleMgrBase.GetIns();
        // Caps the count at the cards available, so 5 cards and a count of 8 give 5 picks, and a
        // negative count gives none.
        m_count = Math.Min(m_count, cardList.Count);

        int processCount = 0;
        while (processCount < m_count)
        {
            // With random draw off, index 0 each time yields the first m_count cards in Index
            // order.
            int random = (BattleMgrBase.isRandomDraw)
                ? battleMgr.StableRandom(cardList.Count)
                : 0
            ;
            
            var result = cardList[random];
            // Removing the pick keeps a card from being drawn twice and shrinks the random range.
            cardList.Remove(result);
            yield return result;
            ++processCount;
        }
    }

    /// <summary>
    /// 条件なしでフィルタリングを行う
    /// </summary>
    /// <param name="selectCount">選択する数</param>
    /// <param name="cards">カードデータ一覧</param>
    /// <returns>フィルタリングの値一覧を返します</returns>
    public static IEnumerable<BattleCardBase> Filtering(int selectCount, IEnumerable<BattleCardBase> cards, BattleMgrBase battleMgr)
    {
        // index順に並び変える
        cards = cards.OrderBy(x => x.Index);
        var selected = cards.ToList();

        var result = new List<BattleCardBase>();
        // Always draws with StableRandom, ignoring isRandomDraw, and returns a filled list rather
        // than a lazy sequence.
        for (int i = Math.Min(selectCount, selected.Count), j = 0; j < i; j++)
        {
            int selectIndex = battleMgr.StableRandom(selected.Count);
            var card = selected[selectIndex];
            selected.Remove(card);
            result.Add(card);
        }

        return result;
    }
}
