/*
 * Removes the gray mask by setting _Color to white on the materials of the first renderer in each
 * level of the card's normal LOD group, the reverse of StartCardMaskVfx.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// カードマスクを停止させるクラス
    /// </summary>
    public class StopCardMaskVfx : VfxBase
    {
        private readonly IBattleCardView m_cardView;

        public StopCardMaskVfx(IBattleCardView card)
        {
            m_cardView = card;
        }

        public override void Play()
        {
            base.Play();
            var cardTemplate = m_cardView.CardTemplate;

            var lodArray = cardTemplate.CardNormalLodGroup.GetLODs();
            foreach (var lod in lodArray)
            {
                // Touches the same first-renderer material instances that the start step tinted,
                // so any other renderers stay as they were.
                foreach (var renData in lod.renderers[0].materials)
                {
                    renData.SetColor("_Color", Color.white);
                }
            }
            IsEnd = true;
        }
    }
}
