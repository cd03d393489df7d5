// The emote control of an AI with an emote table: a key picks the table's commands for it, and one of them plays with its rate; at most MAX_EMOTES_PER_TURN emotes a turn.
using System.Collections.Generic;
using System.Linq;

namespace Wizard
{
	public class AIEmoteCtrl : IAIEmoteCtrl
	{
		private const int MAX_EMOTES_PER_TURN = 2;

		private List<AIEmoteCmd> cmdList;
		private int emoteCountInTurn;

		public AIEmoteCtrl(AIEmoteSet emoteSet)
		{
			cmdList = emoteSet.EmoteCmds.ToList();
		}

		public void OnTurnStart()
		{
			emoteCountInTurn = 0;
		}

		public AIEmoteCmd OnOpponentEmotion(ClassCharaPrm.EmotionType emotionType)
		{
			return Choose((int)emotionType);
		}

		/// <summary>
		/// Picks one command of the key at random; it plays when a roll of 0-99 is below its rate.
		/// </summary>
		public AIEmoteCmd Choose(int key)
		{
			if (key < 0 || emoteCountInTurn >= MAX_EMOTES_PER_TURN)
			{
				return null;
			}
			List<AIEmoteCmd> candidates = cmdList.FindAll(cmd => cmd.key == key);
			if (candidates.Count <= 0)
			{
				return null;
			}
			AIEmoteCmd chosen = candidates[UnityEngine.Random.Range(0, candidates.Count)];
			if (UnityEngine.Random.Range(0, 100) >= chosen.rate)
			{
				return null;
			}
			emoteCountInTurn++;
			return chosen;
		}
	}
}
