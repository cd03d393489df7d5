/*
 * Updates a player's graveyard count on the status panel and refreshes hand playability, ending
 * within Play.
 */
using UnityEngine;


// 墓地枚数変更演出クラス
public class CemetaryChangeVfx : VfxBase
{
    protected readonly BattlePlayerBase m_battlePlayerBase;
    private readonly int m_cemetaryCount;

    /// <summary>
    /// 墓地枚数変更演出インスタンス生成。
    /// </summary>
    /// <param name="battlePlayerBase">バトルプレイヤー基底インスタンス</param>
    public CemetaryChangeVfx(BattlePlayerBase battlePlayerBase)
    {
        m_battlePlayerBase = battlePlayerBase;

        // Counted when the effect is built, not when it plays, so the panel shows the count from
        // when the effect was queued.
        m_cemetaryCount = battlePlayerBase.CemetaryList.Count;
    }

    /// <summary>
    /// 再生。
    /// </summary>
    public override void Play()
    {
        m_battlePlayerBase.StatusPanelControl.SetGrave(m_cemetaryCount);

        // 墓地操作により、手札の使用可能/不可能状態が変化する可能性があるので、状態更新を指示
        m_battlePlayerBase.UpdateHandCardsPlayability(false);

        IsEnd = true;
    }
}
