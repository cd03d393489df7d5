/*
 * Writes a new cost on a card's normal cost label and ends within Play; the value is fixed when
 * the effect is built.
 */
using UnityEngine;

// コスト変更演出クラス
public class CostChangeVfx : VfxBase
{
    private readonly Wizard.Battle.View.BattleCardView m_view;
    private readonly int m_cost;

    /// <summary>
    /// コスト変更演出インスタンス生成。
    /// </summary>
    /// <param name="view">カードビュー情報</param>
    /// <param name="cost">コスト値</param>
    public CostChangeVfx(Wizard.Battle.View.BattleCardView view, int cost)
    {
        m_view = view;
        m_cost = cost;
    }

    /// <summary>
    /// 再生。
    /// </summary>
    public override void Play()
    {
        base.Play();
        
        // The card's view object must carry a CardTemplate component.
        var cardTemp = m_view.GameObject.GetComponent<CardTemplate>();
        cardTemp.NormalCostLabelTemp.text = m_cost.ToString();
        // 表示が残ることがあるので有効・無効を切り替え
        cardTemp.NormalCostLabelTemp.enabled = false;
        cardTemp.NormalCostLabelTemp.enabled = true;

        IsEnd = true;
    }
}
