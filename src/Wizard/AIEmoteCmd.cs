// One emote the AI may play: the key that triggers it, the emote and the percent chance of playing it when triggered.
namespace Wizard
{
	public class AIEmoteCmd
	{
		public int id;
		public int key;
		public ClassCharaPrm.EmotionType emoteType;
		public int rate;

		public AIEmoteCmd(AIEmoteDataAsset asset)
		{
			id = asset.ID;
			key = asset.Key;
			emoteType = (ClassCharaPrm.EmotionType)asset.EmoteType;
			rate = asset.Rate;
		}
	}
}
