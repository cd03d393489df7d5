//using Table;
using Cute;
using Wizard.Scripts.Network.Data;

namespace Wizard.RoomMatch
{
    /// <summary>
    /// Roomシーンで使用されるTwoPickカード選択
    /// </summary>
    public class RoomCardSelect : TwoPickCardSelectBase
    {
        /// <summary>
        /// Added to the current deck size for EmitDeckCreateNumber; a deck of 10 card ids reports
        /// 12.
        /// </summary>
        private const int ADD_CARD_NUM = 2;

        /// <summary>
        /// Roomシーン上での2パック専用UI
        /// </summary>
        public RoomTwoPickUI RoomTwoPickUIClass
        { get; set; }

        /// <summary>
        /// The UI's int class id is cast straight to ClanType, so the two numberings must agree.
        /// </summary>
        protected override CardBasePrm.ClanType GetSelectedClassId()
        {
            return (CardBasePrm.ClanType)RoomTwoPickUIClass.SelectClassId;
        }
        protected override int GetSelectedSkinId()
        {
            return RoomTwoPickUIClass.SelectSkinId;
        }
        /// <summary>
        /// Deck and candidate cards come from the shared Data.RoomTwoPickInfo, not from this
        /// object.
        /// </summary>
        protected override Wizard.Scripts.Network.Data.TableData.Arena.TwoPick.Deck GetDeckInfo()
        {
            return Data.RoomTwoPickInfo.deckData;
        }
        protected override Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick.CandidateCardInfo GetCardInfo()
        {
            return Data.RoomTwoPickInfo.candidateCardInfo;
        }
        /// <summary>
        /// Starts a 0.5 second fade to alpha 0, clears the chosen cards with RemoveData, then hands
        /// completion to RoomTwoPickUI.
        /// </summary>
        protected override void CardSelectEndAction()
        {
            // UIを殺す
            TweenAlpha.Begin(this.gameObject, 0.5f, 0.0f);

            // 選択したカードの情報を消す
            RemoveData();

            // ルームシーン側の終了処理を呼ぶ
            RoomTwoPickUIClass.DeckSelectComplete();
        }

        /// <summary>
        /// Reports the deck size before the card is sent. With no room, loading is closed and
        /// neither the count nor the card goes out.
        /// </summary>
        protected override void ConnectTask(int selectedCardId)
        {
            if (RoomUI.Room != null)
            {
                // 作れるデッキの枚数をUIから送るための処理
                RoomTwoPickUIClass.EmitDeckCreateNumber(Data.RoomTwoPickInfo.deckData.cardIds.Length + ADD_CARD_NUM);

                // サーバーへカードを送信
                var player = RoomUI.Room.OwnCtrl;
                player.SetSelectCard(selectedCardId, () =>
                {
                    // sendMessage("returnPost")でGameObjectは自動処理されるので自動削除はせず、今まで通りの処理
                    gameObject.SendMessage("returnPost");
                });
            }
            else
            {
                UIManager.GetInstance().closeInSceneCenterLoading(true);
            }
        }
    }

}
