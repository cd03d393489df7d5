/*
 * Sends the chosen card set id for the room two-pick draft. On code 1 it replaces the stored deck
 * with one built from deck_info.
 */
using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;
using Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick;

namespace Wizard
{
	public class OpenRoom2PickBattleSelectCardTask : BaseTask
	{
		public OpenRoom2PickBattleSelectCardTask() : base()
		{
			type = ApiType.Type.OpenRoom2PickBattleSelectCard;
		}

		public void SetParameter(int selectedId)
		{
			OpenRoom2PickBattleSelectCardTaskParam param = new OpenRoom2PickBattleSelectCardTaskParam();

			param.card_set_id = selectedId;

			Params = param;
		}

		protected override int Parse()
		{
			int code = base.Parse();
			// Any other code leaves both the deck and the candidates unchanged.
			if (code != 1)
			{
				return code;
			}

			var dataRoot = ResponseData["data"];
			Data.RoomTwoPickInfo.deckData = new Deck(dataRoot["deck_info"]);
			// The candidate cards are replaced only when the response carries candidate_card_list;
			// otherwise the previous candidates stay in place.
			if (dataRoot.Keys.Contains("candidate_card_list"))
			{
				Data.RoomTwoPickInfo.candidateCardInfo = new CandidateCardInfo(dataRoot["candidate_card_list"]);
			}

			return code;
		}

		public class OpenRoom2PickBattleSelectCardTaskParam : BaseParam
		{
			public int card_set_id;
		}
	}
}
