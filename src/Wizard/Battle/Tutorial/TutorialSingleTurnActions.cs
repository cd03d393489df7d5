/*
 * Dequeues one tutorial turn's actions in order and returns null once the queue is empty; the
 * caller's queue is held by reference, so it is drained too.
 */
using System.Collections.Generic;

namespace Wizard.Battle.Tutorial
{
	public class TutorialSingleTurnActions
	{
		private Queue<TutorialAction> turnActions;

		public TutorialSingleTurnActions(Queue<TutorialAction> turnActions)
		{
			this.turnActions = turnActions;
		}
		public TutorialAction GetNextAction()
		{
			if (turnActions.Count > 0)
			{
				return turnActions.Dequeue();
			}

			return null;
		}
	}
}
