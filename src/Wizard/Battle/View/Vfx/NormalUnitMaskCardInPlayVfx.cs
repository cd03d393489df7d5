// Shows a unit on the field in its normal (unevolved) in-play frame.
namespace Wizard.Battle.View.Vfx
{
	public class NormalUnitMaskCardInPlayVfx : VfxBase
	{
		private readonly BattleCardView _view;

		public NormalUnitMaskCardInPlayVfx(BattleCardView view)
		{
			_view = view;
		}

		public override void Play()
		{
			// A null view or destroyed game object leaves template null, so Play only ends.
			var template = (_view != null && _view.GameObject != null) ? _view.CardTemplate : null;
			if (template != null)
			{
				// Only the two meshes switch; frame effects and labels are not touched, unlike
				// EvolveUnitMaskCardInPlayVfx.
				SetActive(template.FieldEvolMeshTemp, false);
				SetActive(template.FieldNormalMeshTemp, true);
			}
			IsEnd = true;
		}

		private static void SetActive(UnityEngine.GameObject obj, bool active)
		{
			if (obj != null)
			{
				obj.SetActive(active);
			}
		}
	}
}
