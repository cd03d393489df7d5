/*
 * Orders hand-card indices for the enemy AI: higher EvaluateHandPriority under the given play
 * pattern comes first, and on a tie the cheaper card comes first.
 */
using System.Collections;
using System.Collections.Generic;
namespace Wizard {
	//考え中の手札の優先度のComparer
	public class PriorityComparer : IComparer<int> {
		EnemyAI m_ai;
		IList<int> m_PlayPtn;
		//評価する思考パターン,コスト比較を行うEnemyAIをいれてもらう
		public PriorityComparer(EnemyAI ai,IList<int> playPtn) {
			m_ai = ai;
			m_PlayPtn = playPtn;
		}
		public int Compare(int leftIndex, int rightIndex) {
			//指定された思考パターンで評価する
			float leftPriority = m_ai.EvaluateHandPriority(leftIndex,m_PlayPtn);
			float rightPriority = m_ai.EvaluateHandPriority(rightIndex,m_PlayPtn);
			//高い方を前に
			if(leftPriority > rightPriority){ return -1; }
			if(leftPriority < rightPriority){ return 1; }
			//同じならコストで比べる
			var ally = m_ai.ALLY;
			// Both indices must be valid positions in the ally's HandCardList.
			var leftCost = ally.HandCardList[leftIndex].Cost;
			var rightCost = ally.HandCardList[rightIndex].Cost;
			//小さい方を前に
			if(leftCost < rightCost){ return -1; }
			if(leftCost > rightCost){ return 1; }
			return 0;
		}
	}
}
