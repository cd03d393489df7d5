/*
 * Records one AI play action as a command, the indices of the used and target cards (-1 when a
 * card is null), and whether the target is an ally, false by default. The properties only read
 * these values back.
 */
using System;

namespace Wizard
{
	public class AIPlayOutAction
	{
		private int _useCardIndex;
		private int _targetCardIndex;
		private bool _isTargetAlly;
		PlayOutCommand _command;

		public AIPlayOutAction(PlayOutCommand command, BattleCardBase useCard, BattleCardBase targetCard, bool isTargetAlly = false)
		{
			_command = command;
			_isTargetAlly = isTargetAlly;

			if (useCard != null)
			{
				_useCardIndex = useCard.Index;
			}
			else
			{
				_useCardIndex = -1;
			}

			if (targetCard != null)
			{
				_targetCardIndex = targetCard.Index;
			}
			else
			{
				_targetCardIndex = -1;
			}
		}

		public int UseCardIndex
		{
			get
			{
				return _useCardIndex;
			}
		}

		public int TargetCardIndex
		{
			get
			{
				return _targetCardIndex;
			}
		}

		public bool IsTargetAlly
		{
			get
			{
				return _isTargetAlly;
			}
		}

		public PlayOutCommand Command
		{
			get
			{
				return _command;
			}
		}
	}
}
