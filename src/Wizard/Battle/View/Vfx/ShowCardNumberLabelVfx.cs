// Shows a card's number labels: the field set (attack/life) when it is on the field, otherwise the hand set (cost/attack/life).
namespace Wizard.Battle.View.Vfx
{
	public class ShowCardNumberLabelVfx : VfxBase
	{
		private readonly IBattleCardView _view;
		private readonly bool _isField;

		public ShowCardNumberLabelVfx(IBattleCardView view, bool isField)
		{
			_view = view;
			_isField = isField;
		}

		public override void Play()
		{
			var template = (_view != null && _view.GameObject != null) ? _view.CardTemplate : null;
			if (template != null)
			{
				SetLabel(template.NormalCostLabelTemp, !_isField);
				SetLabel(template.NormalAtkLabelTemp, !_isField && _view.CardInfo.IsUnit);
				SetLabel(template.NormalLifeLabelTemp, !_isField && _view.CardInfo.IsUnit);
				SetLabel(template.AtkLabelTemp, _isField && _view.CardInfo.IsUnit);
				SetLabel(template.LifeLabelTemp, _isField && _view.CardInfo.IsUnit);
			}
			IsEnd = true;
		}

		private static void SetLabel(UILabel label, bool visible)
		{
			if (label != null)
			{
				label.enabled = visible;
			}
		}
	}
}
