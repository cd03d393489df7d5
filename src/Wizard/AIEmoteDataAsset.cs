// One row of an AI emote table (ai_emote_<class>.csv): id, key (what triggers it: below 1000 the opponent's emote type it answers, from 1000 a card's emoOn* tag value), emote_type (ClassCharaPrm.EmotionType) and rate (percent chance).
namespace Wizard
{
	public class AIEmoteDataAsset
	{
		public AIEmoteDataAsset(string[] columns)
		{
			int index = 0;
			ID = AIScriptParser.ParseInt(columns[index++]);
			Key = AIScriptParser.ParseInt(columns[index++]);
			EmoteType = AIScriptParser.ParseInt(columns[index++]);
			Rate = AIScriptParser.ParseInt(columns[index++]);
		}

		public int ID { get; private set; }
		public int Key { get; private set; }
		public int EmoteType { get; private set; }
		public int Rate { get; private set; }
	}
}
