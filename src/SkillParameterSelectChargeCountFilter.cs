/*
 * Maps battle cards to their spell charge counts, one value per card, in input order.
 */
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle;


/// <summary>
/// チャージ数表示フィルター
/// </summary>
public class SkillParameterSelectChargeCountFilter : ISkillParameterSelectFilter
{

    /// <summary>
    /// フィルタリング
    /// </summary>
    /// <param name="cardInfos">カードデータ一覧</param>
    /// <returns>フィルタリングの値一覧を返します</returns>
    public IEnumerable<int> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cardInfos)
    {
        // Lazy: charge counts are read only when the caller enumerates the result.
        return cardInfos.Select(c => c.SpellChargeCount);
    }
}
