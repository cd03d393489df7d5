/*
 * Selects every given card, ignoring the option both for the count and for the filtering, so the
 * card set passes through unchanged.
 */
using System.Collections.Generic;
using Wizard.Battle;

/// <summary>
/// 全て選択フィルター
/// </summary>
public class SkillSelectAllFilter : ISkillSelectFilter
{
    /// <summary>
    /// カウント数を計算
    /// </summary>
    /// <returns>カウント数</returns>
    public int CalcCount(SkillOptionValue option)
    {
        // Returns -1 whatever the option holds.
        return -1;
    }

    /// <summary>
    /// フィルタリング
    /// </summary>
    /// <param name="cards">カードデータ一覧</param>
    /// <returns>フィルタリングの値一覧を返します</returns>
    public IEnumerable<BattleCardBase> Filtering(IEnumerable<BattleCardBase> cards, SkillOptionValue option)
    {
        // Same sequence, neither sorted nor filtered.
        return cards;
    }
}
