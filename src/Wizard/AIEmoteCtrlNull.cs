// The emote control of an AI that does not emote (tutorials, or no emote table): it never answers.
namespace Wizard
{
	public class AIEmoteCtrlNull : IAIEmoteCtrl
	{
		public AIEmoteCmd OnOpponentEmotion(ClassCharaPrm.EmotionType emotionType)
		{
			return null; // no emotes by design
		}
	}
}
