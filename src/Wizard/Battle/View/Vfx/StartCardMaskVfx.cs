/*
 * Tints a card gray by setting _Color on the materials of the first renderer in each level of its
 * normal LOD group, as an instant step that StopCardMaskVfx reverses with white.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// カードマスクを開始するクラス
    /// </summary>
    public class StartCardMaskVfx : VfxBase
    {
        private readonly IBattleCardView m_cardView;

        public StartCardMaskVfx(IBattleCardView card)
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
                // Only the first renderer of each level changes. Unity's materials property
                // returns per-renderer instances, so other renderers sharing the material keep
                // their colour.
                foreach (var renData in lod.renderers[0].materials)
                {
                    renData.SetColor("_Color", Color.gray);
                }
            }
            IsEnd = true;
        }
    }
}
