/*
 * Hands out one tutorial turn's queued actions in order, returning null once the queue is empty.
 */
using System.Collections.Generic;

public class TutorialSingleTurnActions {
	Queue<TutorialAction> turnActions;
	public TutorialSingleTurnActions(Queue<TutorialAction> turnActions)
	{
		this.turnActions = turnActions;
	}
	public TutorialAction GetNextAction()
	{
		if(turnActions.Count > 0){
			return turnActions.Dequeue();
		}else{
			return null;
		}
	}
}
