/*
 * Lets an AI-controlled enemy answer the opponent's emotes by asking its controller for a reply
 * and playing it.
 */
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Player.Emotion
{
	public class EnemyAIEmotion : EnemyEmotionBase
	{
		private IAIEmoteCtrl _aiEmoteCtrl;

		public EnemyAIEmotion(int skinId, IClassCharacter classCharacter, IAIEmoteCtrl aiEmoteCtrl) : base(skinId, classCharacter)
		{
			_aiEmoteCtrl = aiEmoteCtrl;
		}

		public override VfxBase ReceiveOpponentEmotion(ClassCharaPrm.EmotionType emotionType)
		{
			// A null command means the AI chose not to reply, so only the NullVfx is returned.
			AIEmoteCmd aiEmoteCmd = _aiEmoteCtrl.OnOpponentEmotion(emotionType);
			if (aiEmoteCmd != null)
			{
				return PlayEmotion(aiEmoteCmd.emoteType, DEFAULT_HIDE_TEXT_TIME);
			}
			return NullVfx.GetInstance();
		}
	}
}
