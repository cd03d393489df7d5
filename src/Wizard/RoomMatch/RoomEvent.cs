/*
 * Shows the two decks a player brings to a room match, marks which one is selected, and greys out
 * decks whose flag is set. Setup builds both panels through SetupDeckPanel. It then picks the
 * initial selection from the two flags, disables the flagged decks, and shows the winner label
 * once both flags are set. A click on a deck frame calls UpdateSelectFrame, which records
 * DeckSelectIndex (0, 1, or -1 for none) and toggles each panel's selection frame. Clicks are
 * ignored on the opponent's view or while CanSelectDeck is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wizard.RoomMatch
{
    public class RoomEvent : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// クラス名ラベルの横幅上限
        /// </summary>
        private const int CLASS_NAME_WIDTH_LIMIT = 100;

        // デッキ1.
        [UnityEngine.SerializeField]
        private UILabel _deck1ClassNameLabel;
        // デッキ2.
        [UnityEngine.SerializeField]
        private UILabel _deck2ClassNameLabel;
        // デッキ1のクラスアイコン.
        [UnityEngine.SerializeField]
        private UISprite _deck1ClassIconSprite;
        // デッキ2のクラスアイコン.
        [UnityEngine.SerializeField]
        private UISprite _deck2ClassIconSprite;
        // 勝者.
        [UnityEngine.SerializeField]
        private UILabel _winner;
        // 1デッキ目が勝利したか.
        [UnityEngine.SerializeField]
        private UILabel _deck1Win;
        // 2デッキ目が勝利したか.
        [UnityEngine.SerializeField]
        private UILabel _deck2Win;
        // デッキ1のビュー.
        [UnityEngine.SerializeField]
        private NguiObjs _deck1View;
        // デッキ2のビュー.
        [UnityEngine.SerializeField]
        private NguiObjs _deck2View;

        /// <summary>
        /// 使用するデッキの選択番号を取得する. 0 or 1で、 -1は未選択.
        /// </summary>
        public int DeckSelectIndex { get; private set; }

        /// <summary>
        /// 使用するデッキが選択できるかどうかを取得する.
        /// </summary>
        public bool CanSelectDeck { get; set; }

        /// <summary>
        /// セットアップする.
        /// </summary>
        public void Setup(RoomUI room, IList<DeckData> deckList, bool isEnemy, bool isDeck1Win, bool isDeck2Win)
        {
            // デッキ情報を設定する.
            this.SetupDeckPanel(room, 0, deckList[0], this._deck1View, this._deck1ClassNameLabel, this._deck1ClassIconSprite, isEnemy);
            // Both panels read deckList[0] and deckList[1], so the list needs at least two
            // entries.
            this.SetupDeckPanel(room, 1, deckList[1], this._deck2View, this._deck2ClassNameLabel, this._deck2ClassIconSprite, isEnemy);

            // フレームの表示状態を設定する.
            if (isEnemy)
            {
                // 相手は未選択.
                this.UpdateSelectFrame(-1);
            }
            else if (isDeck1Win && isDeck2Win)
            {
                // 未選択.
                this.UpdateSelectFrame(-1);
            }
            else if (isDeck1Win)
            {
                // デッキ2が選択中.
                this.UpdateSelectFrame(1);
            }
            else
            {
                // デッキ1が選択中.
                this.UpdateSelectFrame(0);
            }

            // 敗北済みのデッキのボタンを無効にする.
            this.SetDeckEnable(this._deck1View, this._deck1Win, !isDeck1Win, isEnemy);
            // The flags are passed inverted, so a set flag disables that deck. For example,
            // isDeck1Win true with isDeck2Win false disables deck 1 and leaves deck 2 selected.
            this.SetDeckEnable(this._deck2View, this._deck2Win, !isDeck2Win, isEnemy);

            // 残存デッキがなくなったら決着.
            this._winner.gameObject.SetActive(isDeck1Win && isDeck2Win);

            // 選択できるのは本人のみで、残存デッキが1つ以上あれば選択できる.
            this.CanSelectDeck = isDeck1Win && isDeck2Win ? false : true;
        }

        /// <summary>
        /// デッキ情報を設定する.
        /// </summary>
        private void SetupDeckPanel(RoomUI room, int deckOffset, DeckData deckData, NguiObjs deckView, UILabel nameLabel, UISprite iconSprite, bool isEnemy)
        {
            // デッキのクラスIDを取得.
            var classId = deckData.GetDeckClassID();

            // 外観を設定する
            room.SetDeckViewButtonTextureWithLoad(deckView, deckData);

            // ラベルアイコンの設定.
            nameLabel.text = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(classId);
            // The same class ID drives the name text, the label style and the icon sprite, after
            // being cast to ClanType.
            Wizard.ClassCharaPrm.SetClassLabelSetting(nameLabel, (CardBasePrm.ClanType)classId);
            iconSprite.spriteName = Wizard.ClassCharaPrm.GetIconSpriteName((CardBasePrm.ClanType)classId);

            // Example: a name measuring 140 wide is capped to 100 and switched to shrink mode, so
            // the text scales down instead of spilling over. Names of 100 or less are left
            // unchanged.
            if (nameLabel.width > CLASS_NAME_WIDTH_LIMIT)
            {
                nameLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                nameLabel.width = CLASS_NAME_WIDTH_LIMIT;
            }

            // 外観を押下した時の処理を設定する.
            var uiButton = deckView.objs[1].GetComponent<UIButton>();
            // The handler captures deckOffset and isEnemy but reads CanSelectDeck when the click
            // happens, so later changes to CanSelectDeck take effect without re-registering.
            uiButton.onClick.Add(new EventDelegate(() =>
            {
                if (!isEnemy && this.CanSelectDeck)
                {
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

                    this.UpdateSelectFrame(deckOffset);
                }
            }));
        }

        /// <summary>
        /// 選択フレームの表示状態を更新する.
        /// </summary>
        private void UpdateSelectFrame(int deckOffset)
        {
            // 選択したデッキのオフセットを記録.
            this.DeckSelectIndex = deckOffset;

            // 選択フレームの表示状態を設定.
            this._deck1View.sprites[0].gameObject.SetActive(this.DeckSelectIndex == 0);
            // Both frames are set on every call, so an index of -1 hides both.
            this._deck2View.sprites[0].gameObject.SetActive(this.DeckSelectIndex == 1);
        }

        /// <summary>
        /// デッキを選択可能かどうかを設定する.
        /// </summary>
        private void SetDeckEnable(NguiObjs deckView, UILabel winLabel, bool isEnable, bool isEnemy)
        {
            // 有効なら白色、無効なら灰色.
            var color = isEnable ? new Color(1.0f, 1.0f, 1.0f) : new Color(0.25f, 0.25f, 0.25f);
            // デッキ枠.
            var deckFrame = deckView.objs[1];
            // 戦績背景.
            var recordBG = deckView.objs[2];
            // 戦績ラベル.
            var record = deckView.labels[0];

            // 各要素に対して色を設定する.
            recordBG.GetComponent<UITexture>().color = color;
            // The record background and the record label share the same white or dark grey, so a
            // disabled deck dims as a whole.
            record.GetComponent<UILabel>().color = color;
            // The record label is hidden on the opponent's decks, whatever their state.
            record.gameObject.SetActive(!isEnemy);

            // 玉砕済みのデッキはフレームに触れなくし、デッキの上に「○」を表示.
            deckFrame.GetComponent<UIButton>().isEnabled = isEnable;
            // A disabled deck loses button input and shows its win label; an enabled deck hides
            // that label.
            winLabel.gameObject.SetActive(!isEnable);
        }
    }
}
