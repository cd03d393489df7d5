/*
 * Contract for an effect: it reports whether it has ended and offers removal-check and destroy
 * calls.
 */
namespace Wizard.Battle.View.Vfx
{
	public interface IEffectVfx
	{
		bool IsEffectEnd{get;}
		void RemoveCheck();
		void DestroyEffect();
	}
}
