/*
 * Asks the deck-builder portal for a share code for a deck (class, kind of deck, card ids) and keeps
 * the returned code in Data.GenerateDeckCode.
 */
namespace Wizard
{
	public class GenerateDeckCodeTask : BaseTask
	{
		/// <summary>Kind of deck the code stands for.</summary>
		public enum SubmitDeckType
		{
			NORMAL = 1,
			TWO_PICK = 2,
		}

		public class GenerateDeckCodeTaskParam : BaseParam
		{
			public int clan;
			public int submit_deck_type;
			public int[] cards;
		}

		public GenerateDeckCodeTask()
		{
			type = ApiType.Type.GenerateDeckCode;
		}

		public override string Url
		{
			get { return string.Format("{0}{1}", Cute.CustomPreference.GetDeckBuilderServerURL(), ApiType.ApiList[type]); }
		}

		public void SetParameter(int clan, SubmitDeckType submitDeckType, int[] cards)
		{
			var p = new GenerateDeckCodeTaskParam();
			p.clan = clan;
			p.submit_deck_type = (int)submitDeckType;
			p.cards = cards;
			Params = p;
		}

		protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != ErrorCode.OK)
			{
				return ret;
			}
			Data.GenerateDeckCode = new DeckBuilder.GenerateDeckCode();
			Data.GenerateDeckCode.deck_code = ResponseData[ResponseNode.RESPONSE_DATA_DATA]["deck_code"].ToString();
			return ret;
		}
	}
}
