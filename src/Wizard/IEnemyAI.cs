// The computer opponent a battle manager drives (EnemyAI, EnemyAITutorial): set-up, mulligan, the enemy's turn, skill targets, emotes, and the card evaluations the AI scripts read.
using System.Collections.Generic;

namespace Wizard
{
	public interface IEnemyAI
	{
		bool SetUpBattleState(int classID, AI_LOGIC_LV logicLv, string deckName, string styleName, string emoteName);

		IAIEmoteCtrl EmoteCtrl();

		void InitOnGame(BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer);

		/// <summary>Adds to dstList the hand cards to exchange.</summary>
		void Mulligan(IList<BattleCardBase> dstList, BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer);

		/// <summary>Plays the enemy's turn and ends it.</summary>
		void ExecuteEnemyAI(bool useWait);

		// needed by Wizard/Battle/Tutorial/TutorialBattleMgrBase.cs: no further enemy actions once the battle is over
		void StopEnemyAI();

		void SelectSkillTarget(BattleCardBase actCard, SkillBase skill, IEnumerable<BattleCardBase> selectableCards);

		float CalcFieldAdvantage();

		float Atk_EvaluateBattleCard(BattleCardBase card, bool useStyle);

		float Atk_EvaluateBattleCardOnErase(BattleCardBase card);

		float Atk_EvaluateBattleCardOnReturn(BattleCardBase card, int restPp);
	}
}
