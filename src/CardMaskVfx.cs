/*
 * Greys out a card by setting the colour of its normal LOD materials to gray, and restores it by
 * setting them back to white; both finish within Play.
 */
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;


/// <summary>
/// カードにマスクをかける演出クラス。
/// </summary>
public class StartCardMaskVfx : VfxBase
{
    private readonly IBattleCardView m_cardView;

    /// <summary>
    /// カードにマスク(色)をかける演出のインスタンス生成。
    /// </summary>
    /// <param name="card">演出を加えたいカード情報</param>
	public StartCardMaskVfx(IBattleCardView card)
    {
        m_cardView = card;
    }

    /// <summary>
    /// 演出の開始を処理する。
    /// </summary>
    public override void Play()
    {
        base.Play();

        var cardTemplate = m_cardView.CardTemplate;
        LOD[] lods = cardTemplate.CardNormalLodGroup.GetLODs();
        foreach (var perLod in lods)
        {
            // Each LOD level is expected to hold exactly one renderer, and only that first
            // renderer's materials are tinted.
            Debug.Assert(1 == perLod.renderers.Length);
            // Renderer.materials gives this renderer its own material instances, so the tint stays
            // on this card rather than on every card sharing the material.
            foreach (var material in perLod.renderers[0].materials)
            {
                material.SetColor("_Color", Color.gray);
            }
        }

        IsEnd = true;
    }
}



/// <summary>
/// カードのマスクを解除する演出クラス。
/// </summary>
public class StopCardMaskVfx : VfxBase
{
    private readonly IBattleCardView m_cardView;

    /// <summary>
    /// カードにかかったマスク(色)を解除する演出のインスタンス生成。
    /// </summary>
    /// <param name="card">演出を加えたいカード情報</param>
	public StopCardMaskVfx(IBattleCardView card)
    {
        m_cardView = card;
    }

    /// <summary>
    /// 演出の開始を処理する。
    /// </summary>
    public override void Play()
    {
        base.Play();

        var cardTemplate = m_cardView.CardTemplate;
        LOD[] lods = cardTemplate.CardNormalLodGroup.GetLODs();
        foreach (var perLod in lods)
        {
            Debug.Assert(1 == perLod.renderers.Length);
            foreach (var material in perLod.renderers[0].materials)
            {
                // Restores plain white, so any other colour the card had before the mask is not
                // kept.
                material.SetColor("_Color", Color.white);
            }
        }

        IsEnd = true;
    }
}
