// The enemy AI's emote choice: the emote it answers the opponent's emote with, or null for none.
namespace Wizard
{
	public interface IAIEmoteCtrl
	{
		AIEmoteCmd OnOpponentEmotion(ClassCharaPrm.EmotionType emotionType);
	}
}
