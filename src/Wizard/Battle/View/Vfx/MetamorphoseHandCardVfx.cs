/*
 * Plays a card's metamorphose change as a sequence: the given morph effect, then, for an
 * opponent's card outside spectating, hiding the card's display except its texture, then
 * refreshing the card's movability display. Each later step is wrapped in an instant Vfx so it
 * runs only after the morph effect ends, not at construction.
 */
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    using System;
    using PassiveSkill.Player;

    /// <summary>
    /// カードスキル「変容」による見た目替えをするVfxのクラス
    /// </summary>
    public class MetamorphoseHandCardVfx : SequentialVfxPlayer
    {
        public MetamorphoseHandCardVfx(Skill_metamorphose.MetamorphoseCardPair cardPair, VfxBase morphVfx)
        {
            var morphedCard = cardPair.newCard;
            var previousCard = cardPair.oldCard;

            Register(morphVfx);

            Register(InstantVfx.Create(() =>
            {
                // 変容后の敵カードの綺麗な姿を隠す
                // テクスチャ以外の表示隠す
                if (!GameMgr.GetIns().IsWatchBattle && !morphedCard.IsPlayer)
                {
                    HideEnemyCardMesh(morphedCard);
                }
            }));

            Register(InstantVfx.Create(() => morphedCard.BattleCardView.UpdateMovability()));
        }

        /// <summary>
        /// カードのテクスチャ以外の見た目を非表示
        /// </summary>
        /// <param name="morphedCard"></param>
        private void HideEnemyCardMesh(BattleCardBase morphedCard)
        {
            var baseCardView = morphedCard.BattleCardView;

            baseCardView.CardTemplate.CardNormalLodGroup.enabled = false;
            baseCardView.CardTemplate.NormalCostLabelTemp.enabled = false;
            baseCardView.CardTemplate.NormalNameLabelTemp.enabled = false;

            // Hand cards are matched by Index; SingleOrDefault throws if two hand cards share the
            // morphed card's Index.
            var isOnHand =
                morphedCard.SelfBattlePlayer.HandCardList.
                    SingleOrDefault(c => c.Index == morphedCard.Index) != null;

            if (!isOnHand)
            {
                baseCardView.CardTemplate.NormalAtkLabelTemp.enabled = false;
                baseCardView.CardTemplate.NormalLifeLabelTemp.enabled = false;
            }
        }
    }
}
