// One row of a leader's emote master (emote_chara_<skin id>): the emotion (ClassCharaPrm.EmotionType) and its voice cue.
namespace Wizard
{
	public class Emotion
	{
		public int emotion_id;
		public string voice_id;

		private int index;

		public Emotion(string[] columns)
		{
			emotion_id = int.Parse(columns[index++]);
			voice_id = columns[index++];
		}
	}
}
