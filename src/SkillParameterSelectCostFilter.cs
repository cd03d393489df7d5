/*
 * Maps battle cards to their cost values, one value per card, in input order.
 */
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle;

/// <summary>
/// コストデータフィルター
/// </summary>
public class SkillParameterSelectCostFilter : ISkillParameterSelectFilter
{

    /// <summary>
    /// フィルタリング
    /// </summary>
    /// <param name="cardInfos">カードデータ一覧</param>
    /// <returns>フィルタリングの値一覧を返します</returns>
    public IEnumerable<int> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cardInfos)
    {
        // Lazy: costs are read only when the caller enumerates the result.
        return cardInfos.Select(c => c.Cost);
    }
}
