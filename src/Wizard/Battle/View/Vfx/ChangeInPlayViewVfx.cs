/*
 * Switches a card view from its hand look to its field look in one step. It hides the normal card
 * template, shows the field mesh and flags the view as in play. For units it also swaps the plain
 * attack and life labels for the field label groups. It ends within Play.
 */
using UnityEngine;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class ChangeInPlayViewVfx : VfxBase
    {
        private readonly IBattleCardView _view;

        public ChangeInPlayViewVfx(IBattleCardView view)
        {
            _view = view;
        }

        public override void Play()
        {
            base.Play();

            var cardTemplate = _view.GameObject.GetComponent<CardTemplate>();
            cardTemplate.CardNormalTemp.gameObject.SetActive(false);
            cardTemplate.FieldNormalMeshTemp.gameObject.SetActive(true);

            _view.InPlayModelActive = true;

            // ユニットの場合はフィールド用テンプレートセットを表示する。
            if (_view.CardInfo.IsUnit)
            {
                cardTemplate.NormalAtkLabelTemp.gameObject.SetActive(false);
				cardTemplate.NormalLifeLabelTemp.gameObject.SetActive(false);
                cardTemplate.AtkLabelTemp.transform.parent.gameObject.SetActive(true);
                cardTemplate.LifeLabelTemp.transform.parent.gameObject.SetActive(true);
            }

            IsEnd = true;
        }
    }
}
