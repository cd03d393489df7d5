// What callers read of a battle card's view (implemented by BattleCardView).
using UnityEngine;

namespace Wizard.Battle.View
{
	public interface IBattleCardView
	{
		GameObject GameObject { get; }

		Transform Transform { get; }

		IReadOnlyBattleCardInfo CardInfo { get; }

		CardTemplate CardTemplate { get; }

		GameObject CardWrapObject { get; }

		BattleCamera m_BattleCamera { get; }

		bool InPlayModelActive { get; set; }

		GameObject GetCardMeshGameObject();

		VfxBase LoadResource();

		void SetVoiceFileCueName(string cueName);

		void PlayVoice(string voiceName);

		void StopVoice();
	}
}
