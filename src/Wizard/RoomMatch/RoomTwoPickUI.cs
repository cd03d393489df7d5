/*
 * Runs the draft deck-building flow inside a room. The draft button starts InitCoroutine, which
 * waits for a deck reset and then a deck-create start to be acknowledged. It then builds a
 * class-select view and a hidden card-select view from prefabs and fades the draft root in.
 * Choosing a class switches to card selection, and DeckSelectComplete hands the finished deck to
 * the room UI. DeckCreateFlag and _initCoroutine mark a draft in progress, so an exit by either
 * player can stop the coroutine and Destroy can tear both views down and restore the room panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Wizard;

namespace Wizard.RoomMatch
{
	/// <summary>
	/// クラス選択、カードの選択
	/// </summary>
    public class RoomTwoPickUI : MonoBehaviour
    {
        /// <summary>
        /// 自分の生存チェック表示をデフォルトの位置にする
        /// </summary>
        private const float ALIVE_CHECK_OBJECT_DEFAULT_Y = -280.0f;
        /// <summary>
        /// 自分の生存チェック表示を上にする
        /// </summary>
        private const float ALIVE_CHECK_OBJECT_UP_Y = -213.0f;

		/// <summary>
		/// フェード時間
		/// </summary>
		private const float IN_FADE_TIME = 0.5f;

        /// <summary>
        /// デッキ生成フラグ（以下に抱えるそれぞれの初期化がcloseコールでも呼ばれるため、
        /// 開始とフェードインが完了しない状態でcloseが呼ばれると初期化が完了しない問題へのフラグ）
        /// </summary>
        [HideInInspector]
        public bool DeckCreateFlag = false;

        /// <summary>
        /// Selects which of the two alive-check markers SetAliveCheck changes.
        /// </summary>
        public enum ePlayer
        {
            Mine,
            Enemy
        }

        /// <summary>
        /// Roomシーン
        /// </summary>
        [SerializeField]
        protected RoomUI _roomUIClass;

        /// <summary>
        /// クラス選択用
        /// </summary>
        [SerializeField]
        protected GameObject _classSelectPrefab;
        /// <summary>
        /// カード選択用
        /// </summary>
        [SerializeField]
        protected GameObject _cardSelectPrefab;

        /// <summary>
        /// 2Pick用のオブジェクト
        /// </summary>
        [SerializeField]
        protected GameObject _RootObject;

        /// <summary>
        /// 自分の生存チェック表示
        /// </summary>
        [SerializeField]
        protected GameObject _mineAliveCheck;
        /// <summary>
        /// 相手の生存チェック表示
        /// </summary>
        [SerializeField]
        protected GameObject _enemyAliveCheck;

        /// <summary>
        /// クラスの表示
        /// </summary>
        protected RoomClassSelect _classSelectClass;
        /// <summary>
        /// カードの表示
        /// </summary>
        protected RoomCardSelect _cardSelectClass;
                

        /// <summary>
        /// 2Pickの初期化処理.
        /// </summary>
        private System.Collections.IEnumerator InitCoroutine()
        {
            // Shows the loading overlay and hides the footer before the network waits, so the
            // player cannot leave mid-setup through the footer.
            UIManager.GetInstance().createInSceneCenterLoading(false, false, true);

            UIManager.GetInstance().ShowFooterMenu(false, this.gameObject);

            bool taskSuccesFlag = false;
            // RoomUI.Room.OwnCtrl must be a PlayerControllerForOwn here, because the result of the
            // cast is used directly.
            var PlayerOwn = RoomUI.Room.OwnCtrl;

            // 両者DECKREQを送るまで終了しない
            PlayerOwn.DeckReset(() =>
            {
                taskSuccesFlag = true;
            });
            
            // A fresh RoomTwoPickInfo replaces any earlier one while the reset is pending; its
            // candidateClassIds later feed the class view.
            Data.RoomTwoPickInfo = new RoomTwoPickInfo();

            // Polls once per frame until the DeckReset callback sets the flag. If the callback
            // never fires, the coroutine waits until it is stopped.
            while (taskSuccesFlag == false)
            {
                yield return null;
            }

            // The same flag is reused for the second wait, so it must be cleared before
            // BeginDeckCreate can set it.
            taskSuccesFlag = false;

            // BattleType=TwoPickの場合にDECKPICKを送信する
            PlayerOwn.BeginDeckCreate(() =>
            {
                taskSuccesFlag = true;
            });

            while (taskSuccesFlag == false)
            {
                yield return null;
            }

            //初期化開始・フェードインが一瞬で終わる場合があるため、
            //事前にロード表示を行い、何時でもロードを閉じれるようにする
            UIManager.GetInstance().createInSceneCenterLoading(false, false, true);

            // クラス選択が決定したインデックス
            SelectClassId = 0;
            // Resets the previous choice, so each draft starts with class and skin 0 until
            // ClassDecide runs.
            SelectSkinId = 0;

            if (RoomUI.Room != null)
            {
                //2ピック選択中ON
                RoomUI.Room.OwnCtrl.SelectDeckOpen();

                RoomUI.Room.OwnCtrl.NotifyDeckCreateNumber(null);
            }

            // クラス選択
            /////////////////////////
            var instanceClassObject = GameObject.Instantiate(_classSelectPrefab) as GameObject;

            // The component is added at runtime, not taken from the prefab. Parent, position and
            // scale are reset so the view sits at this object's origin at normal size.
            _classSelectClass = instanceClassObject.AddComponent<RoomClassSelect>();
            _classSelectClass.transform.parent = this.transform;
            _classSelectClass.transform.localPosition = Vector3.zero;
            _classSelectClass.transform.localScale = Vector3.one;
            _classSelectClass.ParentObject = _roomUIClass.gameObject;
            _classSelectClass.LoadAssetList = _roomUIClass.RoomResourcePathList;
            // ClassDecide becomes the callback that moves the flow on to card selection.
            _classSelectClass.DecideAction = ClassDecide;
            _classSelectClass.Init();

            // Clears the shared room card list before it is handed to the card view.
            _roomUIClass.UiCardList.RemoveData();


            // カード選択
            /////////////////////////
            var instanceCardObject = GameObject.Instantiate(_cardSelectPrefab) as GameObject;

            _cardSelectClass = instanceCardObject.AddComponent<RoomCardSelect>();
            _cardSelectClass.transform.parent = this.transform;
            _cardSelectClass.transform.localPosition = Vector3.zero;
            _cardSelectClass.transform.localScale = Vector3.one;
            _cardSelectClass.UiCardList = _roomUIClass.UiCardList;
            _cardSelectClass.UiCardDetail = _roomUIClass.CardDetail;
            // The card view starts inactive; CardSelectInit activates it once a class is chosen.
            _cardSelectClass.gameObject.SetActive(false);
            // Gives the card view a reference back to this object.
            _cardSelectClass.RoomTwoPickUIClass = this;

            // Caps the shared card list at 30 cards for the draft deck.
            _roomUIClass.UiCardList.SetMaxCardNum(30);

            // Class candidates come from the RoomTwoPickInfo created earlier in this coroutine.
            _classSelectClass.setClass(Data.RoomTwoPickInfo.candidateClassIds);

            TweenAlpha.Begin(this._RootObject, IN_FADE_TIME, 1f);

            // Waiting out the fade means the room base panel is hidden only after the draft root
            // is fully visible.
            yield return new WaitForSeconds(IN_FADE_TIME);

            this._roomUIClass.RoomBasePanel.gameObject.SetActive(false);

            //（表示が一瞬で終わったときも一旦ロードを非表示にするため）引数「isInstantLoadClose」1 に設定.
            UIManager.GetInstance().closeInSceneCenterLoading(true);
        }

        /// <summary>
        /// 2Pickでデッキを作成するボタンに設定.
        /// </summary>
        public void OnClickTwoPickDeckButton()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // Fades the room panel out while InitCoroutine runs; Destroy fades it back in.
            TweenAlpha.Begin(this._roomUIClass.RoomBasePanel.gameObject, IN_FADE_TIME, 0f);

            // Set before the coroutine starts, so an exit during initialization sees a draft in
            // progress and can stop it.
            DeckCreateFlag = true;
            this._initCoroutine = base.StartCoroutine(this.InitCoroutine());
        }

        private Coroutine _initCoroutine;

        /// <summary>
        /// クラス選択が決定したクラスID
        /// </summary>
        [HideInInspector]
        public int SelectClassId { get; set; }
        /// <summary>
        /// クラス選択が決定した皮ID
        /// </summary>
        [HideInInspector]
        public int SelectSkinId { get; set; }

        /// <summary>
        /// カード選択の終了通知.
        /// </summary>
        public void DeckSelectComplete()
        {
            // the drafted class and cards are the deck this player takes into the room battle
            DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
            dataMgr.SetSelectDefDeck(false);
            dataMgr.SetClassId(SelectClassId);
            dataMgr.SetSkinId(SelectSkinId);
            dataMgr.SetCurrentDeckData(Data.RoomTwoPickInfo.deckData.cardIds);
            // Re-applies the room UI's own deck data, then switches the deck button to view mode
            // before the draft views are torn down.
            _roomUIClass.SetDeckData(_roomUIClass.GetDeckData());
            _roomUIClass.SetDeckButton(RoomUI.eButtonMode.TwoPickDeckView);
            this.Destroy();
        }

        /// <summary>
        /// 相手がルームから抜けたら初期化
        /// </summary>
        public void OnEnemyExitRoom()
        {
            // Only the draft rule resets anything here; under other rules the opponent's exit is
            // ignored.
            if (RoomUI.Room.Rule == RoomConnectController.eRule.TwoPick)
            {
                // 初期化中の場合.
                if (DeckCreateFlag == true)
                {
                    // コルーチン止める.
                    this.StopCoroutine(this._initCoroutine);
                    // Closes any open dialogs before showing a new one built from two system
                    // texts.
                    _roomUIClass.CloseAllDialog();
                    // ダイアログ表示.
                    DialogBase dialog = _roomUIClass.CreateDialog(Data.SystemText.Get("Common_0021"), Data.SystemText.Get("RoomBattle_0048"), null);
                    
                    this.Destroy();
                }

                // The shown count and the opponent controller's DeckCreateNumber both return to 0,
                // and the deck button goes back to create mode. This runs even when no draft was
                // in progress.
                _roomUIClass.UpdateDeckCreateNumber(0);
                RoomUI.Room.OwnCtrl.Target.DeckCreateNumber = 0;
                _roomUIClass.SetDeckButton(RoomUI.eButtonMode.TwoPickDeckCreate);
                _roomUIClass.DeckViewClose();
                this._roomUIClass.CardDetail.gameObject.SetActive(false);

                _roomUIClass.DeckViewClose();
            }
        }

        /// <summary>
        /// 自分がルームから抜けたら初期化
        /// </summary>
        public void OnMyExitRoom()
        {
            if (DeckCreateFlag == true)
            {
                this.StopCoroutine(this._initCoroutine);
                // The card view exists only once InitCoroutine has got past its network waits;
                // before that, this check skips the card list cleanup.
                if(_cardSelectClass != null)
                {
                    //カードリスト初期化
                    _cardSelectClass.UiCardList.SetActive(false);
                    _cardSelectClass.UiCardDetail.gameObject.SetActive(false);
                }
                this.Destroy();
            }
        }

        /// <summary>
        /// クラス選択・カード選択を破棄して元の表示に戻す
        /// </summary>
        protected void Destroy()
        {
            if (_classSelectClass != null)
            {
                // Passing a GameObject resolves to Unity's Object.Destroy, not to this
                // parameterless method.
                Destroy(_classSelectClass.gameObject);
            }
            if (_cardSelectClass != null)
            {
                Destroy(_cardSelectClass.gameObject);
            }

            this._roomUIClass.RoomBasePanel.gameObject.SetActive(true);

            TweenAlpha.Begin(this._roomUIClass.RoomBasePanel.gameObject, IN_FADE_TIME, 1f);
            // Reverses InitCoroutine's fades: the room panel comes back in and the draft root goes
            // out.
            TweenAlpha.Begin(this._RootObject, IN_FADE_TIME, 0);

            UIManager.GetInstance().ShowFooterMenu(true, this.gameObject);


            // Clearing the flag and the coroutine reference makes a later exit call skip the
            // teardown.
            DeckCreateFlag = false;
            _initCoroutine = null;

            if (RoomUI.Room != null)
            {
                RoomUI.Room.OwnCtrl.SelectDeckClose();
            }
        }

        /// <summary>
        /// クラス選択の決定通知.
        /// </summary>
        /// <param name="inSelectedId"></param>
        protected void ClassDecide(int inSelectedId)
        {
            // The skin is read from the class's default character data, so the player never picks
            // a skin in this flow.
            this.SelectClassId = inSelectedId;

            // 皮はデフォルトにする
            this.SelectSkinId = GameMgr.GetIns().GetDataMgrIns().GetCharaPrmByClassId(this.SelectClassId, true).skin_id;

            this.CardSelectInit();
        }

        //カードの初期化
        public void CardSelectInit()
        {
            // Hides the class view and shows the card view. Both must already have been created by
            // InitCoroutine.
            this._classSelectClass.gameObject.SetActive(false);
            this._cardSelectClass.gameObject.SetActive(true);
            this._cardSelectClass.Init();
        }

        /// <summary>
        /// 生存チェック表示のOn,Off
        /// </summary>
        /// <param name="inPlayer">1Pなら自分、2Pなら相手側</param>
        /// <param name="inDisp">On/Off</param>
        public void SetAliveCheck(ePlayer inPlayer, bool inDisp)
        {
            // When the other marker is hidden, this one goes to the default Y (-280). When the
            // other is visible, this one moves up to -213, and if this one is being hidden, the
            // other drops back to -280. Example: the enemy marker is shown first at -280; showing
            // Mine then puts it at -213 above it.
            if(inPlayer == ePlayer.Mine)
            {
                this._mineAliveCheck.SetActive(inDisp);
                if (this._enemyAliveCheck.activeSelf == false)
                {
                    this._mineAliveCheck.transform.localPosition = new Vector3(0f, ALIVE_CHECK_OBJECT_DEFAULT_Y, 0f);
                }
                else
                {
                    if (inDisp == false)
                    {
                        this._enemyAliveCheck.transform.localPosition = new Vector3(0f, ALIVE_CHECK_OBJECT_DEFAULT_Y, 0f);
                    }
                    this._mineAliveCheck.transform.localPosition = new Vector3(0f, ALIVE_CHECK_OBJECT_UP_Y, 0f);
                }
            }
            else
            {
                this._enemyAliveCheck.SetActive(inDisp);
                if (this._mineAliveCheck.activeSelf == false)
                {
                    this._enemyAliveCheck.transform.localPosition = new Vector3(0f, ALIVE_CHECK_OBJECT_DEFAULT_Y, 0f);
                }
                else
                {
                    if (inDisp == false)
                    {
                        this._mineAliveCheck.transform.localPosition = new Vector3(0f, ALIVE_CHECK_OBJECT_DEFAULT_Y, 0f);
                    }
                    this._enemyAliveCheck.transform.localPosition = new Vector3(0f, ALIVE_CHECK_OBJECT_UP_Y, 0f);
                }
            }
        }
        
        //デッキ生成枚数変更通知
        public void EmitDeckCreateNumber(int inNumber)
        {
            // Forwards the number to the room UI unchanged.
            this._roomUIClass.EmitDeckCreateNumber(inNumber);
        }
    }
}
