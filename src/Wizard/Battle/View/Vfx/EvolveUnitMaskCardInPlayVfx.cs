// Shows a unit on the field in its evolved in-play frame and field layout; with the effect, the evolved frame effect lights up too.
namespace Wizard.Battle.View.Vfx
{
	public class EvolveUnitMaskCardInPlayVfx : VfxBase
	{
		private readonly BattleCardView _view;
		private readonly bool _withFrameEffect;

		public EvolveUnitMaskCardInPlayVfx(BattleCardView view, bool withFrameEffect = true)
		{
			_view = view;
			_withFrameEffect = withFrameEffect;
		}

		public override void Play()
		{
			var template = (_view != null && _view.GameObject != null) ? _view.CardTemplate : null;
			if (template != null)
			{
				if (template.FieldNormalMeshTemp != null)
				{
					template.FieldNormalMeshTemp.SetActive(false);
				}
				if (template.FieldEvolMeshTemp != null)
				{
					template.FieldEvolMeshTemp.SetActive(true);
				}
				if (template.FrameEffectNormal != null)
				{
					template.FrameEffectNormal.SetActive(false);
				}
				if (_withFrameEffect && template.FrameEffectEvolve != null)
				{
					template.FrameEffectEvolve.SetActive(true);
				}
				// The field layout, as ChangeInPlayViewVfx sets it: the hand face and its labels off, the field's attack and life icons on.
				template.CardNormalTemp.SetActive(false);
				template.NormalAtkLabelTemp.gameObject.SetActive(false);
				template.NormalLifeLabelTemp.gameObject.SetActive(false);
				template.AtkLabelTemp.transform.parent.gameObject.SetActive(true);
				template.LifeLabelTemp.transform.parent.gameObject.SetActive(true);
			}
			IsEnd = true;
		}
	}
}
