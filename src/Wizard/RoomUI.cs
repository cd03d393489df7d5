/*
 * Runs the room-match lobby screen, showing both players' cards (emblem, degree, country, rank,
 * name, state and a preset comment) and turning button presses into calls on the static Room
 * controller. Results come back through Player callbacks that AttachPlayerEvent wires once.
 * onFirstStart wires the buttons and builds the card detail view. onOpen creates the matching and
 * alive-checker objects and starts Setup, which loads resources, then either sets up fresh or
 * reconnects when isAlreadySetup is set. Room, isAlreadySetup and saveOpponentData are static and
 * outlive the screen, so a return from battle resumes the same room until DestroyMyRoomInfo clears
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cute;
using static Wizard.ToolboxGame;
using System;
using UICommon;
using Wizard.UIFriend;

namespace Wizard
{
    namespace RoomMatch
    {
        public class RoomUI : UIBase
        {
            /// <summary>
            /// デッキ未選択の場合、レディ出来ない設定になっているゲームでキャンセル地しても直後にレディ
            /// 出来てしまう為、タイミングをこの時間分ずらす
            /// </summary>
            private const float WAIT_CANCEL_READY_TIME = 1.0f;
            /// <summary>
            /// Size of the preset comment table. Emote ids from either player index COMMENT
            /// directly, so valid ids are 0 to 3.
            /// </summary>
            private const int COMMENT_NUM = 4;

            /// <summary>
            /// Filled once in onFirstStart from four system text keys. OnEmote handlers, Setup and
            /// the comment dialog index it by emote id, and an id outside 0..3 throws
            /// IndexOutOfRangeException.
            /// </summary>
            private string[] COMMENT = new string[COMMENT_NUM];

            /// <summary>
            /// Has the same shape as UIManager.ChangeViewScene, so ExitOrRelease can take that
            /// method group and call it only after the room teardown finishes.
            /// </summary>
            public delegate void ChangeScene(UIManager.ViewScene in_NextScene, UIManager.ChangeViewSceneParam in_Param);
            public delegate void GotoRoomMatch(Action onChange);

            /// <summary>
            /// Set in onFirstStart, so GetInstance returns null until the screen has started once.
            /// </summary>
            private static RoomUI main = null;
            public static RoomUI GetInstance() { return main; }

            /// <summary>
            /// Shared room controller that every button handler and callback goes through. It is
            /// static, so it survives this screen closing; DestroyMyRoomInfo sets it to null. Most
            /// members dereference it without a null check, so it must be set before the screen
            /// opens.
            /// </summary>
            public static RoomConnectController Room;

            [SerializeField] private UILabel m_labelRoomID;
            [SerializeField] private UISprite m_btnReady;
            [SerializeField] private UISprite m_btnCancelReady;
            [SerializeField] private NguiObjs m_btnDeckSelect;
            [SerializeField] private GameObject _DeckViewButton;
            [SerializeField] private GameObject _DeckViewPrefab;
            [SerializeField] private GameObject _CardDetailPrefab;
            [SerializeField] private UISprite m_btnShowComments;
            [SerializeField] private GameObject m_commentDialog;

            /// <summary>
            /// One player's card on the lobby screen. The room keeps two of these, m_playerInfo and
            /// m_enemyInfo, and the card tracks the asset group it loaded so RemoveResource can
            /// release exactly that group.
            /// </summary>
            [Serializable]
            public class PlayerInfo
            {
                [SerializeField] private GameObject m_parent;
                [SerializeField] public UILabel m_TitleLabel;
                [SerializeField] private UITexture m_emblem;
                [SerializeField] private UITexture m_degree;
                [SerializeField] private UITexture m_country;
                [SerializeField] private UILabel m_name;
                [SerializeField] private UITexture m_rank;
                [SerializeField] private UILabel m_win;
                [SerializeField] private UILabel m_ready;
                [SerializeField] private GameObject m_commentbg;
                [SerializeField] private UILabel m_comment;
                [SerializeField] private GameObject _aliveCheckObject;
                [SerializeField] private GameObject m_deckCreateNumber;

                public GameObject Parent
                {
                    get { return m_parent; }
                }
                
                /// <summary>
                /// A comment chosen while no opponent was present. OnEnterRoom sends it once an
                /// opponent arrives. The value -1 means nothing is pending, and ResetComment
                /// restores -1.
                /// </summary>
                public int emoteId { get; set; }
                /// <summary>
                /// Starts with no pending comment (-1), so a new card never resends a comment on an
                /// opponent's entry.
                /// </summary>
                private PlayerInfo()
                {
                    emoteId = -1;
                }

                /// <summary>
                /// サーバーから連動して破棄するリソースリストを持つように
                /// </summary>
                public List<string> CurrentResourcePathList { get; private set; }
                /// <summary>
                /// Builds four asset paths from the player's ids, loads them as one group on
                /// UIManager's coroutine runner, then assigns the textures and name. Ids are
                /// zero-padded before lookup: Emblem 123 becomes "000123", Degree 45 becomes
                /// "0045", Rank 7 becomes "07". The path list is stored in CurrentResourcePathList
                /// before loading, so RemoveResource releases the group this call loaded.
                /// </summary>
                public IEnumerator AttachWithDownload(Player player, bool inIsEnemy)
                {
                    // 必要なリソースは全てロードしておいて、リストを作る
                    string emblemPath = player.Emblem.ToString("000000");
                    string degreePath = player.Degree.ToString("0000");
                    string countryPath = player.Country;
                    string rankPath = player.Rank.ToString("00");
                    // These paths use GetAssetTypePath without the third argument, which is the
                    // form LoadAssetGroupAsync takes. The lookups after loading pass true for the
                    // same id and type.
                    List<string> pathList = new List<string>()
                    {
                        ResourcesManager.GetAssetTypePath(emblemPath, ResourcesManager.AssetLoadPathType.Emblem_256_256),
                        ResourcesManager.GetAssetTypePath(degreePath, ResourcesManager.AssetLoadPathType.Degree_256_64),
                        ResourcesManager.GetAssetTypePath(countryPath, ResourcesManager.AssetLoadPathType.Country_128_64),
                        ResourcesManager.GetAssetTypePath(rankPath, ResourcesManager.AssetLoadPathType.RankIcon_128_128)
                    };

                    //現在ロードしているリソースリスト更新
                    CurrentResourcePathList = pathList;

                    // リソースロード
                    yield return UIManager.GetInstance().StartCoroutine(ResourcesManager.LoadAssetGroupAsync(pathList));
                    // Reads a loaded asset back by id and type. It is used only after the group
                    // load above has finished.
                    System.Func<String, ResourcesManager.AssetLoadPathType, UnityEngine.Object> load = (path, type) => ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(path, type, true));

                    // 表示更新
                    m_emblem.mainTexture = load(emblemPath, ResourcesManager.AssetLoadPathType.Emblem_256_256) as Texture;
                    m_degree.mainTexture = load(degreePath, ResourcesManager.AssetLoadPathType.Degree_256_64) as Texture;
                    m_country.mainTexture = load(countryPath, ResourcesManager.AssetLoadPathType.Country_128_64) as Texture;
                    m_rank.mainTexture = load(rankPath, ResourcesManager.AssetLoadPathType.RankIcon_128_128) as Texture;
                    // Sets the plain name first. For the opponent it is overwritten just below
                    // with the form VideoHostingUtil.GetUserNameHidden returns.
                    m_name.text = player.Name;
                    // The win count is passed in, but UpdateWinNum only hides the label, so each
                    // attach leaves the win label hidden.
                    UpdateWinNum(player.Win);

                    if (inIsEnemy)
                    {
                        m_name.text = VideoHostingUtil.GetUserNameHidden(player.Name);
                    }
                }

                /// <summary>
                /// The argument is not read. Each call just hides the win label.
                /// </summary>
                public void UpdateWinNum(int win)
                {
                    //勝ち数表示削除に伴い一時的に非表示
                    m_win.gameObject.SetActive(false);
                }

                /// <summary>
                /// The state label text comes from system text keys chosen by callers, or from a
                /// drafted card count in UpdateDeckCreateNumber.
                /// </summary>
                public void UpdateState(string state)
                {
                    m_ready.text = state;
                }

                /// <summary>
                /// Shows the comment bubble and its text. The bubble stays visible until
                /// ResetComment hides it.
                /// </summary>
                public void UpdateComment(string comment)
                {
                    m_commentbg.SetActive(true);
                    m_comment.text = comment;
                }

                /// <summary>
                /// Hides the bubble and clears the pending emote, so a later OnEnterRoom has
                /// nothing to send.
                /// </summary>
                public void ResetComment()
                {
                    m_commentbg.SetActive(false);
                    emoteId = -1;
                }

                public void SetAliveCheckDisp(bool disp)
                {
                    _aliveCheckObject.SetActive(disp);
                }

                public void SetDeckCreateNumberDisp(bool disp)
                {
                    m_deckCreateNumber.SetActive(disp);
                }

                /// <summary>
                /// Releases the group from the last AttachWithDownload. The list is not cleared, so
                /// a second call passes the same list again.
                /// </summary>
                public void RemoveResource()
                {
                    // リソースが一つでもあったら削除
                    if (CurrentResourcePathList != null){ ResourcesManager.RemoveAssetGroup(CurrentResourcePathList); }
                }
            }
            /// <summary>
            /// Card for this device's player. Setup and the own-side callbacks update it.
            /// </summary>
            [SerializeField]
            public PlayerInfo m_playerInfo;
            /// <summary>
            /// Card for the other player. The IsExistOppo setter hides or shows its root.
            /// </summary>
            [SerializeField]
            public PlayerInfo m_enemyInfo;
            /// <summary>
            /// Waiting message, shown exactly when the enemy card is hidden (the IsExistOppo setter
            /// sets it to the opposite of the enemy card's visibility).
            /// </summary>
            [SerializeField]
            public NguiObjs m_messageObjs;

            /// <summary>
            /// 背景。現状立ち絵を置いているSpriteRenederが背景の土台
            /// </summary>
            [SerializeField] UnityEngine.SpriteRenderer _BgSprite;

            /// <summary>
            /// 背景のエフェクト部分
            /// </summary>
            [SerializeField] UnityEngine.GameObject _BgEffect;

            /// <summary>
            /// 友達マーク背景
            /// </summary>
            [SerializeField] private GameObject _FriendMark;
            /// <summary>
            /// 申請ボタン
            /// </summary>
            [SerializeField] private UIButton _FrinedAddButton;
            /// <summary>
            /// 申請フロー管理クラス
            /// </summary>
            [UnityEngine.SerializeField]
            private FriendTask FriendTaskClass;
            /// <summary>
            /// Kick button. The IsExistOppo setter shows it only for the room owner, and it is
            /// enabled only while an opponent is present and this player is not ready.
            /// </summary>
            [SerializeField] private UIButton _kickButton;

            /// <summary>
            /// Background effect instance. Setup creates it only while this is null, so later opens
            /// of the same screen object reuse it.
            /// </summary>
            GameObject backEffectObject = null;

            const string _BgImageName = "bg_mausoleum_1_1";
            const string _BgMaterialName = "scn_bg_mausoleum_1";
            /// <summary>
            /// Counted in seconds of RealTime.deltaTime: 60 × 30 = 1800 s is 30 minutes of the
            /// owner staying on this screen.
            /// </summary>
            const float TIMEOUT_TIME = 1800f;               //ルーム待機(ゲストがいない状態で待機)のタイムアウト。 60f*30f

            /// <summary>
            /// Created in onOpen and set to null in onClose. The IsExistOppo setter calls
            /// StartAlive/StopAlive on it, so that setter can only run while the screen is open.
            /// </summary>
            RoomConnectChecker roomConnectChecker = null;

            /// <summary>
            /// When false, Setup does first-time initialisation. When true, Setup takes the
            /// reconnect path. It is set at the end of the first-time branch and by OnAlreadySetup,
            /// and cleared by DestroyMyRoomInfo.
            /// </summary>
            static bool isAlreadySetup = false;
            /// <summary>
            /// Opponent display data saved by SettingOpponentDispData. Setup copies it into the
            /// opponent Player on reconnect, marks the opponent present, then sets this back to
            /// null.
            /// </summary>
            static Player saveOpponentData = null;

            /// <summary>
            /// Last deck chosen through returnDeckSelect. The reconnect path of Setup replays it so
            /// the controller learns the deck again.
            /// </summary>
            private int deckID;
            private bool isDeckDefault;

            private DialogBase _dialogCommon;
            /// <summary>
            /// Static dialog reference. It is only read here, in CloseAllDialog.
            /// </summary>
            public static DialogBase _deckDialog;

            /// <summary>
            /// Card asset paths loaded for the deck view. _OnBtnDeckViewClose releases this group
            /// when the view closes.
            /// </summary>
            private List<string> _loadCardList;
            // デッキ表示
            private UICardList _uiCardList;

            // TopBar上のGameObject群
            private NguiObjs _topBarObject;

            // 画面遷移によるリソース削除を行うためにOpen時にリストに保持する
            [NonSerialized] public List<string> RoomResourcePathList;

            [NonSerialized] public CardDetailUI CardDetail;
            /// <summary>
            /// Layer index looked up by name once for the type. CardDetail gets the index, and the
            /// card list gets the layer name.
            /// </summary>
            static readonly int DetailLayer = LayerMask.NameToLayer("Detail");

            /// <summary>
            /// Guards AttachPlayerEvent so callbacks are assigned once. Setup resets it only on a
            /// fresh start, when isAlreadySetup is false.
            /// </summary>
            private bool _isEventSetting = false;

            private bool m_isExistOppo = false;
            /// <summary>
            /// Setting this re-derives the lobby UI. It shows the enemy card or the waiting
            /// message, starts or stops the alive check, and recomputes the ready and kick buttons.
            /// For example, with value true, a selected deck and not ready, both Ready and Kick
            /// become enabled. With value false, both are disabled.
            /// </summary>
            public bool IsExistOppo
            {
                get { return m_isExistOppo; }
                set
                {
                    m_isExistOppo = value;
                    m_enemyInfo.Parent.SetActive(value);
                    m_messageObjs.gameObject.SetActive(!value);
                    if(value == true)
                    {
                        roomConnectChecker.StartAlive();
                    }
                    else
                    {
                        roomConnectChecker.StopAlive();
                    }

                    //相手がいて、自分のデッキ選択前であるか
                    bool result = !value || !m_isSelectedDeck;
                    SetButtonEnable( m_btnReady.gameObject, !result );

                    //相手がいて、自分のレディ前であるか
                    bool resultKick = !value || IsReady;
                    SetButtonEnable( _kickButton.gameObject, !resultKick );
                    //キックはルームオーナーのみ
                    _kickButton.gameObject.SetActive(Room.IsOwner);

                }
            }
            private bool m_isSelectedDeck = false;
            /// <summary>
            /// Applies the same Ready rule as IsExistOppo from the deck side. Both setters evaluate
            /// it because either flag can be the one that changes last. The deck view button is
            /// greyed until a deck is selected.
            /// </summary>
            private bool IsSelectedDeck
            {
                set
                {
                    m_isSelectedDeck = value;
                    //相手がいて、自分のデッキ選択前であるか
                    bool result = !value || !m_isExistOppo;

                    SetButtonEnable(m_btnReady.gameObject, !result);

                    //デッキビュー
                    //① 自分がデッキ未選択
                    UIManager.SetObjectToGrey(_DeckViewButton.gameObject, !value); //デッキ選択済で通常色にする
                }
                get { return m_isSelectedDeck; }
            }
            private bool m_isReady = false;
            /// <summary>
            /// Swaps the Ready and Cancel buttons, greys deck select, disables Kick and disables
            /// the footer and top-bar back buttons while ready. Becoming ready also greys Cancel
            /// and starts WaitCancelReady, which restores its colour after WAIT_CANCEL_READY_TIME.
            /// </summary>
            private bool IsReady
            {
                get { return m_isReady; }
                set
                {
                    m_isReady = value;
                    m_btnReady.gameObject.SetActive(!m_isReady);
                    m_btnCancelReady.gameObject.SetActive(m_isReady);
                    UIManager.SetObjectToGrey(m_btnDeckSelect.gameObject, value);
                    SetButtonEnable( _kickButton.gameObject, !m_isReady);
                    
                    //レディ押下で戻るボタンはDisable
                    SetFooterBackBtnEnable(!m_isReady);

                    if(true == value)
                    {
                        UIManager.SetObjectToGrey(m_btnCancelReady.gameObject, true);
                        // Runs on UIManager's coroutine runner rather than on this component.
                        UIManager.GetInstance().StartCoroutine(WaitCancelReady());
                    }
                }
            }

            bool m_isCommentMode = false;
            /// <summary>
            /// Only stores the flag. Setup clears it, and the comment dialog sets it when opened.
            /// </summary>
            private bool CommentMode
            {
                get { return m_isCommentMode; }
                set
                {
                    m_isCommentMode = value;
                }
            }

            /// <summary>
            /// Owner's seconds on this screen toward TIMEOUT_TIME. Setup resets it to 0 on every
            /// open.
            /// </summary>
            float _timer = 0; 
            /// <summary>
            /// While true, Update counts toward the timeout. The timeout itself, OnBattleStart and
            /// ExitOrRelease clear it, so the timeout dialog fires at most once per open.
            /// </summary>
            bool _timeoutFlg = true;

            //マッチングクラス
            private Matching_Room m_Matching = null;

            //--------------------------------------------------------
            //・初回起動
            public override void onFirstStart()
            {
                // Published before anything else so GetInstance works for code running during the
                // rest of start-up.
                main = this;

                // フッター SYSコール制御
                IsShowFooterMenu = true;
                base.onFirstStart();

                SystemText systext = Data.SystemText;

                // Top-bar navigation target: MyPage menu index 2, then GoToRoomMatch once the view
                // change finishes.
                var onClick = new UIManager.ChangeViewSceneParam();
                onClick.MyPageMenuIndex = 2; // ルームマッチのメニュー
                onClick.IsCutCardMotion = true;
                onClick.OnFinishChangeView = () =>
                {
                    MyPageUINew myPageUI = MyPageUINew.GetInstance();
                    myPageUI.GoToRoomMatch();
                };
                
                GameObject TopBarInstance = UIManager.GetInstance().creatTopBar(this.gameObject, systext.Get("Battle_0003"), UIManager.ViewScene.MyPage, false, onClick);
                
                _topBarObject = TopBarInstance.GetComponent<NguiObjs>();

                // Handlers are added with +=, once at first start. Reopening the screen does not
                // add them again.
                UIEventListener.Get(m_btnReady.gameObject).onClick += OnBtnReady;
                UIEventListener.Get(m_btnCancelReady.gameObject).onClick += OnBtnCancelReady;
                UIEventListener.Get(m_btnShowComments.gameObject).onClick += OnBtnShowComments;
                UIEventListener.Get(m_btnDeckSelect.gameObject).onClick += OnBtnSelectDeck;
                UIEventListener.Get(_DeckViewButton).onClick += OnBtnViewDeck;

                // A single card detail instance is parented to this screen at local origin and
                // unit scale. The deck view's card lists share it.
                var ob = GameObject.Instantiate(_CardDetailPrefab) as GameObject;
                CardDetail = ob.GetComponent<CardDetailUI>();
                CardDetail.transform.parent = this.transform;
                CardDetail.transform.localPosition = Vector3.zero;
                CardDetail.transform.localScale = Vector3.one;

                CardDetail.Initialize(DetailLayer);

                // ルームのカード詳細はクラフト機能無効
                CardDetail.CraftFeatureEnabled = false;

                // Comment texts are indexed by emote id 0 to 3. The comment dialog's buttons
                // Button0 to Button3 use the same order.
                COMMENT[0] = Data.SystemText.Get("RoomBattle_0027");
                COMMENT[1] = Data.SystemText.Get("RoomBattle_0028");
                COMMENT[2] = Data.SystemText.Get("RoomBattle_0029");
                COMMENT[3] = Data.SystemText.Get("RoomBattle_0030");

                CardDetail.gameObject.SetActive(false);
            }
            /// <summary>
            /// A new Matching_Room and RoomConnectChecker are built on every open, before Setup
            /// runs. Setup's IsExistOppo assignment calls into the checker.
            /// </summary>
            protected override void onOpen()
            {
                m_Matching = new Matching_Room(this);
                roomConnectChecker = new RoomConnectChecker(this, Room, m_Matching);

                base.onOpen();
                StartCoroutine(Setup());
            }

            /// <summary>
            /// Open sequence: load the background, set initial flags, then either run first-time
            /// setup or reconnect. After that it attaches both cards, starts the room connection
            /// reporter and records the matching status. On the reconnect path a failed
            /// ReSetConnectCoroutine ends the coroutine before the cards are attached.
            /// </summary>
            private IEnumerator Setup()
            {
                // 画面リソースロード
                RoomResourcePathList = new List<string>();
                RoomResourcePathList.Add(ResourcesManager.GetAssetTypePath(_BgImageName, ResourcesManager.AssetLoadPathType.StoryBackground));
                RoomResourcePathList.Add(ResourcesManager.GetAssetTypePath(_BgMaterialName, ResourcesManager.AssetLoadPathType.Effect2D));
                // The background sprite and effect are read with LoadObject only after this group
                // load completes.
                yield return StartCoroutine(ResourcesManager.LoadAssetGroupAsync(RoomResourcePathList));

                // 背景画像取得
                _BgSprite.sprite = ResourcesManager.LoadObject<Sprite>(ResourcesManager.GetAssetTypePath(_BgImageName, ResourcesManager.AssetLoadPathType.StoryBackground, true));

                // 背景マテリアルからエフェクトオブジェクト作成
                if (backEffectObject == null)
                {
                    // The effect prefab is instantiated under _BgEffect and scaled by 320 on every
                    // axis.
                    backEffectObject = Instantiate(ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(_BgMaterialName, ResourcesManager.AssetLoadPathType.Effect2D, true)) as GameObject) as GameObject;
                    backEffectObject.transform.SetParent(_BgEffect.transform);
                    backEffectObject.transform.localScale = Vector3.one * 320.0f;

                    //描画順複合シェーダー適用
                    GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(backEffectObject, null, false, false);
                    backEffectObject.SetActive(true);
                }

                // On a fresh start, the event guard is cleared so AttachPlayerEvent assigns the
                // callbacks on the current Room's Player objects.
                if (!isAlreadySetup)
                {
                    _isEventSetting = false;
                }

                // A guest always has the owner as opponent, so it starts with IsExistOppo true. An
                // owner starts alone.
                IsExistOppo = !Room.OwnCtrl.Target.IsOwner;
                // Assigning false still runs the setter, which resets the Ready and Cancel
                // buttons, Kick, and the footer and back buttons.
                IsReady = false;
                CommentMode = false;

                // Gives the controller this screen as its lobby UI.
                Room.LobbyUIClass = this;

                //「起動存在確認」表示
                SetPlayerAliveCheckDisp(false);
                SetOpponentAliveCheckDisp(false);

                _timer = 0;
                _timeoutFlg = true;

                // Title keys swap by role: the owner's own card gets RoomBattle_0031 and the
                // opponent's RoomBattle_0032, and a guest gets the reverse.
                if (Room.IsOwner)
                {
                    m_playerInfo.m_TitleLabel.text = Data.SystemText.Get("RoomBattle_0031");
                    m_enemyInfo.m_TitleLabel.text = Data.SystemText.Get("RoomBattle_0032");
                }
                else
                {
                    m_playerInfo.m_TitleLabel.text = Data.SystemText.Get("RoomBattle_0032");
                    m_enemyInfo.m_TitleLabel.text = Data.SystemText.Get("RoomBattle_0031");
                }

                m_playerInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                // Room id is zero-padded to five digits, so 42 is shown as "00042".
                m_labelRoomID.text = Room.RoomID.ToString("00000");
                // Runs before either branch, so callbacks exist before the reconnect branch can
                // raise them.
                AttachPlayerEvent();

                //“初回起動”起動判定
                if (!isAlreadySetup)
                {
                    IsSelectedDeck = false;
                    IsExistOppo = !Room.OwnCtrl.Target.IsOwner;
                    CommentMode = false;
                    m_playerInfo.ResetComment();
                    m_enemyInfo.ResetComment();
                    isAlreadySetup = true;

                    Room.OwnCtrl.Target.Win = 0;
                    Room.OppoCtrl.Target.Win = 0;

                    // In a 2Pick room the deck button starts the draft (see OnBtnSelectDeck) and
                    // the deck view button is hidden.
                    if (Room.Rule == RoomConnectController.eRule.TwoPick)
                    {
                        SetDeckButton(eButtonMode.TwoPickDeckCreate);
                    }
                }
                else
                {
                    // Reconnect path: the old real-time network is released before
                    // ReSetConnectCoroutine builds a new connection. Setup stops here unless the
                    // result is Success.
                    _ReleaseNetwork();
                    yield return StartCoroutine(Room.ReSetConnectCoroutine());

                    if (Room.Result != RoomState.Success)
                    {
                        yield break;
                    }

                    // Restores the opponent's display fields saved by SettingOpponentDispData,
                    // before any card is drawn from them.
                    if (saveOpponentData != null)
                    {
                        Room.OppoCtrl.Target.Name = saveOpponentData.Name;
                        Room.OppoCtrl.Target.Emblem = saveOpponentData.Emblem;
                        Room.OppoCtrl.Target.Degree = saveOpponentData.Degree;
                        Room.OppoCtrl.Target.Country = saveOpponentData.Country;
                        Room.OppoCtrl.Target.Rank = saveOpponentData.Rank;
                    }

                    // An owner who reconnects already has its guest, so the opponent is marked
                    // present, emits are enabled and the enemy card is redrawn.
                    if (Room.OwnCtrl.Target.IsOwner)
                    {
                        //相手がいる
                        IsExistOppo = true;
                        Room.OwnCtrl.IsEnableEmit = true;
                        m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                        //表示再構成
                        yield return UIManager.GetInstance().StartCoroutine(m_enemyInfo.AttachWithDownload(Room.OppoCtrl.Target,true));
                        UpdateFriendUI();
                    }

                    // Replays the last deck choice from deckID and isDeckDefault, so the
                    // controller is told the deck again after the reconnect.
                    returnDeckSelect(deckID, isDeckDefault ,false);

                    // Clears the opponent's stored last emote on the reconnect path.
                    Room.OppoCtrl.Target.LastEmoteId = -1;
                }

                yield return StartCoroutine(m_playerInfo.AttachWithDownload(Room.OwnCtrl.Target, false));

                // Saved opponent data means an opponent is present. The data is set to null here
                // so it applies once.
                if (saveOpponentData != null)
                {
                    //相手がいる
                    IsExistOppo = true;
                    Room.OwnCtrl.IsEnableEmit = true;
                    m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                    saveOpponentData = null;
                }

                if (IsExistOppo)
                {
                    yield return StartCoroutine(m_enemyInfo.AttachWithDownload(Room.OppoCtrl.Target, true));
                    UpdateFriendUI();
                }
                // Shows the opponent's last emote, if one was stored, as a comment on the enemy
                // card.
                if (Room.OppoCtrl.Target.LastEmoteId != -1)
                {
                    m_enemyInfo.UpdateComment(COMMENT[Room.OppoCtrl.Target.LastEmoteId]);
                    Room.OwnCtrl.Target.LastEmoteId = -1;
                }

                // LoadingView終了
                UIManager.GetInstance().OnReadyViewScene();

                //ルーム用のレポート
                Room.networkAgent.connectionReporter.SetCategory(RealTimeNetworkAgent.EmitCategory.room);
                // Starts connection reporting under the room category. OnBattleStart and
                // DestroyMyRoomInfo stop it.
                Room.networkAgent.connectionReporter.StartReporter();

                //マッチングステータス保存
                Room.networkAgent.SetCurrentMatchingStatus(RealTimeNetworkBattleAgent.MatchingStatus.Room);

                // ルームマッチからバトルプレイが可能なのでここで初期化する必要がる
                ToolboxGame.RealTimeNetworkBattle.returnMatching = m_Matching;

                // HUDScene遷移
                VideoHostingUtil.SetHUDScene(VideoHostingUtil.HUDScene.RoomMatchRobby);
            }

            /// <summary>
            /// Releases background and card assets, restores the footer and back buttons, and
            /// closes the deck view if one exists. It stops the alive check and drops the checker,
            /// so the next onOpen builds a new one.
            /// </summary>
            protected override void onClose()
            {
                // 画面リソース破棄
                ReleaseRoomResources();

                // サブ画面から戻ってきたとき
                SetFooterBackBtnEnable(true);

                if (_uiCardList != null)
                {
                    UnityEngine.Object.Destroy(_uiCardList.gameObject);
                    CardDetail.gameObject.SetActive(false);
                }

                // Stops the alive check before the reference is set to null.
                roomConnectChecker.StopAlive();
                roomConnectChecker = null; //委任元がNULLにしないと場合すでに破壊済みの参照でインスタンスが生きてしまう。

                // HUDScene遷移
                VideoHostingUtil.SetHUDScene(VideoHostingUtil.HUDScene.Home);
            }
            /// <summary>
            /// Owner-only idle timeout. With 1/60 s frames, about 108000 frames bring _timer to
            /// 1800. The room is then closed with no scene change passed in, and the dialog's
            /// OnClose performs the move to MyPage.
            /// </summary>
            protected void Update()
            {
                if (Room != null && Room.IsOwner && _timeoutFlg)
                {
                    // 待合室にとどまるとタイムアウト処理
                    _timer += RealTime.deltaTime;
                    if (_timer >= TIMEOUT_TIME)
                    {
                        _timeoutFlg = false;

                        // A null change delegate means _DestoryMyRoomInfoCoroutine only tears
                        // down. The scene change is left to the dialog.
                        ExitOrRelease(null, UIManager.ViewScene.MyPage, null);
                        CloseAllDialog();
                        _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                        _dialogCommon.SetTitleLabel(Data.SystemText.Get("Common_0021"));
                        _dialogCommon.SetText(Data.SystemText.Get("RoomBattle_0026"));
                        _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

                        _dialogCommon.OnClose = () =>
                        {
                            var onClickParam = new UIManager.ChangeViewSceneParam();
                            onClickParam.MyPageMenuIndex = 2;
                            onClickParam.IsCutCardMotion = true;
                            onClickParam.OnFinishChangeView = () =>
                            {
                                MyPageUINew myPageUI = MyPageUINew.GetInstance();
                                myPageUI.GoToRoomMatch();
                            };
                            UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, onClickParam);
                        };
                    }
                }
            }

            /// <summary>
            /// Assigns every UI callback on both Player objects. The callbacks capture this screen,
            /// and the early return keeps them from being assigned again on reopen.
            /// </summary>
            private void AttachPlayerEvent()
            {
                if (_isEventSetting)
                {
                    return;  //シーンが破棄されてもイベントは持続される
                }

                _isEventSetting = true;

                //自分側
                Player own = Room.OwnCtrl.Target;
                // Own ready confirmed by the controller. It plays the decide sound, sets IsReady,
                // and shows the ready state text on this player's card.
                own.OnReady = () =>
                {
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                    IsReady = true;
                    m_playerInfo.UpdateState(Data.SystemText.Get("RoomBattle_0022"));
                };
                own.OnCancelReady = () =>
                {
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
                    IsReady = false;
                    m_playerInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                };
                // The Ready button can become enabled here, once an opponent is also present.
                own.OnSelectDeck = () =>
                {
                    IsSelectedDeck = true;
                };
                own.OnSelectDeckOpen = () =>
                {
                    m_playerInfo.UpdateState(Data.SystemText.Get("RoomBattle_0039"));
                };
                own.OnSelectDeckClose = () =>
                {
                    m_playerInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                };
                // Own emote echoed back. The comment bubble appears when the controller reports
                // the emote, not when the button is pressed.
                own.OnEmote = (int id) =>
                {
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                    m_playerInfo.UpdateComment(COMMENT[id]);
                };
                // Kick result on this side. It drops the opponent, disables emits, cancels this
                // player's ready state and replaces any open dialog with a notice.
                own.OnKickRoom = () =>
                {
                    IsExistOppo = false;
                    Room.OwnCtrl.IsEnableEmit = false;
                    Room.OwnCtrl.CancelReady();
                    IsExistOppo = false;

                    CloseAllDialog();
                    _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                    _dialogCommon.SetTitleLabel(Data.SystemText.Get("Common_0021"));
                    _dialogCommon.SetText(Data.SystemText.Get("RoomBattle_0045"));
                    _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                };
                own.OnExitRoom = null;//RoomクラスがOwnCtrl.Target.OnKickRoom?.Invokeする。
                own.OnCloseRoom = null;//自分がオーナーの場合には発火しない

                //相手側
                Player oppo = Room.OppoCtrl.Target;
                // Opponent's state changes only update the enemy card's state label.
                oppo.OnReady = () =>
                {
                    m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0022"));
                };
                oppo.OnCancelReady = () =>
                {
                    m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                };
                oppo.OnSelectDeck = () =>
                {
                    //Do Nothing
                };
                oppo.OnSelectDeckOpen = () =>
                {
                    m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0039"));
                };
                oppo.OnSelectDeckClose = () =>
                {
                    m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                };
                // Opponent joined. It enables emits, resets and redownloads the enemy card, sends
                // any comment chosen while alone, and refreshes the friend mark.
                oppo.OnEnterRoom = () =>
                {
                    //相手がいる
                    IsExistOppo = true;
                    Room.OwnCtrl.IsEnableEmit = true;
                    m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0023"));
                    m_enemyInfo.ResetComment();
                    StartCoroutine(m_enemyInfo.AttachWithDownload(oppo,true));

                    if (m_playerInfo.emoteId != -1)
                    {
                        Room.OwnCtrl.Emote(m_playerInfo.emoteId);
                    }

                    UpdateFriendUI();
                };
                // Opponent left. It disables emits, cancels this player's ready state and resets
                // the opponent's win count.
                oppo.OnExitRoom = () =>
                {
                    //相手がいない
                    IsExistOppo = false;
                    Room.OwnCtrl.IsEnableEmit = false;
                    Room.OwnCtrl.CancelReady();
                    Room.OppoCtrl.Target.Win = 0;
                };
                // This player was kicked. The dialog's OnClose destroys the room info and returns
                // to the room-match menu.
                oppo.OnKickRoom = () =>
                {
                    UIManager.GetInstance().closeInSceneCenterLoading(true);
                    CloseAllDialog();

                    _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                    _dialogCommon.SetTitleLabel(Data.SystemText.Get("Common_0021"));
                    _dialogCommon.SetText(Data.SystemText.Get("RoomBattle_0046"));
                    _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                    _dialogCommon.OnClose = () =>
                    {
                        DestroyMyRoomInfo();
                        UIManager.GetInstance().GoToRoomMatch();
                    };
                    
                };
                // Room closed by its owner. After the dialog, this side tears down and returns to
                // the room-match menu.
                oppo.OnCloseRoom = () =>
                {
                    //相手がいない(ルーム全体としては存続するがゲストがいない状態) *相手からのONN/OFFは消さない為
                    IsExistOppo = false;
                    UIManager.GetInstance().closeInSceneCenterLoading(true);
                    CloseAllDialog();

                    _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                    _dialogCommon.SetTitleLabel(Data.SystemText.Get("Common_0021"));
                    _dialogCommon.SetText(Data.SystemText.Get("RoomBattle_0026"));
                    _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                    _dialogCommon.OnClose = () =>
                    {
                        DestroyMyRoomInfo();
                        UIManager.GetInstance().GoToRoomMatch();
                    };
                };
                oppo.OnEmote = (int id) =>
                {
                    m_enemyInfo.UpdateComment(COMMENT[id]);
                };
                // Battle start is only wired on the opponent's Player.
                oppo.OnBattleStart = () =>
                {
                    OnBattleStart();
                };
            }

            /// <summary>
            /// Hand-off to battle. It stops the timeout and both alive checks, prepares the battle,
            /// swaps to the matching loading view and closes dialogs. It then gives m_Matching the
            /// class and deck that returnDeckSelect stored in DataMgr, and switches the network
            /// agent to offline status.
            /// </summary>
            private void OnBattleStart()
            {
                _timeoutFlg = false;

                //アライブチェックストップ
                m_Matching.RoomStopAliveCheck();
                roomConnectChecker.StopAlive();

                //バトルクラスの準備
                Room.OwnCtrl.Target.StartBattle();

                //ローディング処理とルーム破棄
                UIManager.GetInstance().createInSceneLoadingMatching(true, false);
                UIManager.GetInstance().closeInSceneLoading(true);

                int classId = GameMgr.GetIns().GetDataMgrIns().GetClassId();
                int deckId = GameMgr.GetIns().GetDataMgrIns().GetSelectDeckId();
                bool isDefaultDeck = GameMgr.GetIns().GetDataMgrIns().GetSelectDefDeck();

                //ダイアログ広告系全て削除
                CloseAllDialog();

                // classId, deckId and isDefaultDeck come from DataMgr, where returnDeckSelect
                // wrote them.
                m_Matching.FirstSetting(classId, deckId, isDefaultDeck);

                Room.networkAgent.InitStockReceive();
                Room.networkAgent.SetCurrentMatchingStatus(RealTimeNetworkBattleAgent.MatchingStatus.OffLine);
                Room.networkAgent.connectionReporter.StopReporter();

            }

            /// <summary>
            /// Releases the background group and both players' card assets. The background list is
            /// cleared, so a repeated call removes nothing more.
            /// </summary>
            private void ReleaseRoomResources()
            {
                // 画面リソース破棄
                if (RoomResourcePathList != null)
                {
                    ResourcesManager.RemoveAssetGroup(RoomResourcePathList);
                    RoomResourcePathList.Clear();
                }

                m_playerInfo.RemoveResource();
                m_enemyInfo.RemoveResource();
            }

            /// <summary>
            /// Only asks the controller. IsReady changes when own.OnReady fires.
            /// </summary>
            private void OnBtnReady(GameObject g)
            {
                Room.OwnCtrl.Ready();
            }
            
            /// <summary>
            /// Keeps Cancel greyed for at least WAIT_CANCEL_READY_TIME of scaled Time.deltaTime.
            /// The loop runs while timer &lt;= 1.0, so at 60 fps it waits about 61 frames. It does
            /// not block the button's isEnabled, only its colour.
            /// </summary>
            private IEnumerator WaitCancelReady()
            {
                float timer = 0;
                UIManager.SetObjectToGrey(m_btnCancelReady.gameObject, true);
                while(timer <= WAIT_CANCEL_READY_TIME)
                {
                    timer += Time.deltaTime;
                    yield return null;
                }
                UIManager.SetObjectToGrey(m_btnCancelReady.gameObject, false);
            }

            /// <summary>
            /// Only asks the controller. IsReady and the state label change in own.OnCancelReady.
            /// </summary>
            private void OnBtnCancelReady(GameObject g)
            {
                //自分がキャンセルした時点で、既にレディ済みではないため通常色にする
                //周辺を崩したくない為、ここでは色戻さない
                
                Room.OwnCtrl.CancelReady();
            }

            /// <summary>
            /// In a 2Pick room it starts the draft instead of the deck window. Otherwise it opens
            /// the deck window and routes its choice to returnDeckSelect. It reports the window's
            /// open and close to the controller, so the opponent sees the deck-select state.
            /// </summary>
            private void OnBtnSelectDeck(GameObject g)
            {
                if (Room.Rule == RoomConnectController.eRule.TwoPick)
                {
                    _twoPickUI.OnClickTwoPickDeckButton();
                    return;
                }
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

                _dialogCommon = UIManager.GetInstance().creatDeckWindow(this.gameObject, true, 0, false);
                UIManager.GetInstance().OnSelectDeck = returnDeckSelect;
                _dialogCommon.OnClose = ()=>
                {
                    Room.OwnCtrl.SelectDeckClose();
                };
                // Called after OnClose is set, so closing the window always reports
                // SelectDeckClose.
                Room.OwnCtrl.SelectDeckOpen();
            }

            /// <summary>
            /// Applies a chosen deck. It writes the default flag, deck id, class, that class's
            /// skin, card list and sleeve into DataMgr, remembers the choice for reconnects and
            /// informs the controller. If the deck lookup gives null, nothing is stored and the
            /// controller is not told.
            /// </summary>
            private void returnDeckSelect(int in_deckID, bool isDefault, bool isBattleEnd)
            {
                GameMgr.GetIns().GetDataMgrIns().SetSelectDefDeck(isDefault);
                DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();

                DeckData deckData = null;
                if (isDefault)
                {
                    deckData = GameMgr.GetIns().GetDataMgrIns().m_DefaultDeckDataDict[in_deckID];
                }
                else
                {
                    deckData = dataMgr.GetCustomDeck_UsingDeckId(in_deckID);
                }

                if(deckData == null){ return; }

                dataMgr.SetSelectDefDeck(isDefault);
                dataMgr.SetSelectDeckId(in_deckID);
                dataMgr.SetClassId(deckData.GetDeckClassID());
                // Skin id comes from the class character parameters indexed by the deck's class
                // id.
                dataMgr.SetSkinId(dataMgr.GetClassCharaPrm()[deckData.GetDeckClassID()].GetSkinId());
                dataMgr.SetCurrentDeckData(deckData.GetCardIdList());
                dataMgr.SetSleeveId(deckData.GetDeckSleeveID());

                deckID = in_deckID;
                isDeckDefault = isDefault;
                _deckData = deckData;

                // The controller reports back through own.OnSelectDeck, which sets IsSelectedDeck.
                Room.OwnCtrl.SelectDeck(deckData, isDefault);
            }

            /// <summary>
            /// Shows the centre loading view, then builds the deck view in CardLoadCoroutine.
            /// </summary>
            void OnBtnViewDeck(GameObject g)
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

                UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
                StartCoroutine(CardLoadCoroutine());
            }

            /// <summary>
            /// Builds the deck view from the deck stored in DataMgr. The name comes from the
            /// default or custom deck table depending on the stored flag. It creates the list
            /// hidden, loads all card assets as a group, adds cards in deck order, then shows the
            /// list and closes the loading view.
            /// </summary>
            IEnumerator CardLoadCoroutine()
            {
                DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
                IList<int> deckList = dataMgr.GetCurrentDeckData();
                int deckId = dataMgr.GetSelectDeckId();

                string deckName = null;

                if (dataMgr.GetSelectDefDeck())
                {
                    deckName = dataMgr.m_DefaultDeckDataDict[deckId].GetDeckName();
                }
                else
                {
                    deckName = dataMgr.GetCustomDeck_UsingDeckId(deckId).GetDeckName();
                }

                _uiCardList = GameObject.Instantiate(_DeckViewPrefab).GetComponent<UICardList>();

                string class_name = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(dataMgr.GetClassId());

                _uiCardList.Init(this.gameObject, CardDetail, deckName, _OnBtnDeckViewClose, LayerMask.LayerToName(DetailLayer), true, class_name, 40);
                _uiCardList.SetActive(false);
                UIManager.GetInstance().createInSceneCenterLoading(false, false, true);

                // The cast is an "as" conversion, so it yields null when the deck IList is not a
                // List<int>.
                _loadCardList = _uiCardList.GetLoadFileList((object)deckList as List<int>);

                yield return StartCoroutine(ResourcesManager.LoadAssetGroupAsync(_loadCardList));

                foreach (int loop_id in deckList)
                {
                    _uiCardList.addScrollItem(loop_id);
                }
                _uiCardList.SetActive(true);
                UIManager.GetInstance().closeInSceneCenterLoading(true);
            }

            /// <summary>The room's own panel (hidden while the 2Pick draft shows)</summary>
            [SerializeField] public UIPanel RoomBasePanel;

            /// <summary>The 2Pick draft (class choice and card picks), which the deck button starts in a 2Pick room</summary>
            [SerializeField] private RoomTwoPickUI _twoPickUI;

            /// <summary>The deck view's card list (the 2Pick draft fills it)</summary>
            public UICardList UiCardList
            {
                // Created on first access with empty deck and class names, hidden until filled. It
                // shares _uiCardList with the deck view, so closing that view destroys this list
                // too.
                get
                {
                    if (_uiCardList == null)
                    {
                        _uiCardList = GameObject.Instantiate(_DeckViewPrefab).GetComponent<UICardList>();
                        _uiCardList.Init(this.gameObject, CardDetail, string.Empty, _OnBtnDeckViewClose, LayerMask.LayerToName(DetailLayer), true, string.Empty);
                        _uiCardList.SetActive(false);
                    }
                    return _uiCardList;
                }
            }

            /// <summary>Which deck button the room shows: deck select, or (2Pick) create a draft or view it</summary>
            public enum eButtonMode { Normal, TwoPickDeckCreate, TwoPickDeckView }

            /// <summary>
            /// Normal shows both buttons. TwoPickDeckCreate shows only deck select, and
            /// TwoPickDeckView shows only the view button.
            /// </summary>
            public void SetDeckButton(eButtonMode mode)
            {
                m_btnDeckSelect.gameObject.SetActive(mode != eButtonMode.TwoPickDeckView);
                _DeckViewButton.SetActive(mode != eButtonMode.TwoPickDeckCreate);
            }

            /// <summary>
            /// Deck for the room battle, set by returnDeckSelect or SetDeckData.
            /// </summary>
            private DeckData _deckData;

            public DeckData GetDeckData()
            {
                return _deckData;
            }

            /// <summary>The deck this player takes into the room battle (a 2Pick draft has none here: the server holds it)</summary>
            public void SetDeckData(DeckData deck)
            {
                // Setting IsSelectedDeck re-evaluates the Ready button against IsExistOppo.
                _deckData = deck;
                IsSelectedDeck = true;
            }

            /// <summary>
            /// OK-only dialog whose first button runs onOk. The caller owns the returned dialog,
            /// and it is not stored in _dialogCommon.
            /// </summary>
            public DialogBase CreateDialog(string title, string text, Action onOk)
            {
                DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
                dialog.SetTitleLabel(title);
                dialog.SetText(text);
                dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                dialog.onPushButton1 = onOk;
                return dialog;
            }

            /// <summary>2Pick: the opponent's drafted card count, as shown</summary>
            public void UpdateDeckCreateNumber(int number)
            {
                // Stores the number on the opponent Player and shows it as the enemy card's state
                // text, so 12 is shown as "12".
                Room.OppoCtrl.Target.DeckCreateNumber = number;
                m_enemyInfo.UpdateState(number.ToString());
            }

            /// <summary>2Pick: this player's drafted card count, told to the opponent</summary>
            public void EmitDeckCreateNumber(int number)
            {
                // Stores the number on this player, then asks the controller to send it.
                Room.OwnCtrl.Target.DeckCreateNumber = number;
                Room.OwnCtrl.NotifyDeckCreateNumber(null);
            }

            /// <summary>
            /// Closes the deck view only when a list exists.
            /// </summary>
            public void DeckViewClose()
            {
                if (_uiCardList != null)
                {
                    _OnBtnDeckViewClose();
                }
            }

            /// <summary>A deck button shows the deck's class character, loaded first</summary>
            public void SetDeckViewButtonTextureWithLoad(NguiObjs deckView, DeckData deckData)
            {
                // Class id is padded to two digits, for example 3 becomes "03". The texture is set
                // in the load callback, after the asset is available.
                string classId = deckData.GetDeckClassID().ToString("00");
                var paths = new List<string> { ResourcesManager.GetAssetTypePath(classId, ResourcesManager.AssetLoadPathType.ClassCharaBase, false) };
                StartCoroutine(ResourcesManager.LoadAssetGroupAsync(paths, () =>
                {
                    deckView.textures[0].mainTexture = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(classId, ResourcesManager.AssetLoadPathType.ClassCharaBase, true), true, false) as Texture;
                }));
            }

            /// <summary>
            /// Destroys the list object and releases the card asset group that CardLoadCoroutine
            /// loaded.
            /// </summary>
            void _OnBtnDeckViewClose()
            {
                UnityEngine.Object.Destroy(_uiCardList.gameObject);
                ResourcesManager.RemoveAssetGroup(_loadCardList);
            }

            /// <summary>
            /// Opens a dialog with one button per preset comment. Each button emits its comment id
            /// and closes the dialog.
            /// </summary>
            private void OnBtnShowComments(GameObject g)
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

                CommentMode = true;
                _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                _dialogCommon.SetTitleLabel(Data.SystemText.Get("RoomBattle_0016"));
                _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);

                GameObject dialogObj = GameObject.Instantiate(m_commentDialog);
                _dialogCommon.SetObj(dialogObj);

                for (int i = 0; i < COMMENT.Length; i++)
                {
                    // The dialog prefab must have children named Button0 to Button3, each with a
                    // child named Label.
                    UIButton btn = dialogObj.transform.FindChild("Button" + i).GetComponent<UIButton>();
                    UILabel label = btn.transform.FindChild("Label").GetComponent<UILabel>();

                    int emoteId = i; //クロージャーに値渡し
                    UIEventListener.Get(btn.gameObject).onClick += (GameObject obj) =>
                    {
                        OnBtnEmitComment(emoteId);
                        _dialogCommon.Close();
                    };

                    label.text = COMMENT[i];
                }
            }

            /// <summary>
            /// 正常・異常系の送信処理
            /// </summary>
            /// <param name="emoteId"></param>
            private void OnBtnEmitComment(int emoteId)
            {
                // With no opponent, the id is kept on this player's card so OnEnterRoom can send
                // it later. The emote is sent in either case.
                if (!IsExistOppo)
                {
                    m_playerInfo.emoteId = emoteId;
                }
                Room.OwnCtrl.Emote(emoteId);
            }

            /// <summary>
            /// Buttonの操作ON/OFFとLabel色変更
            /// </summary>
            /// <param name="inButtonObject">Buttonとして扱いたいGameObject</param>
            /// <param name="inIsEnable">初期化の状態True=Enable/False=Disable</param>
            private void SetButtonEnable( GameObject inButtonObject, bool inIsEnable )
            {
                // The child label is looked up including inactive objects. The object must have a
                // UIButton, whose isEnabled blocks presses.
                inButtonObject.GetComponentInChildren < UILabel >(true).color = inIsEnable ? LabelDefine.TEXT_COLOR_BUTTON_ENABLE : LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
                inButtonObject.GetComponent < UIButton >().isEnabled = inIsEnable;
            }

            /// <summary>
            /// 相手の状態でマークと申請ボタンの表示を切り替える
            /// </summary>
            public void UpdateFriendUI()
            {
                // Uses the opponent Player's IsFriend flag.
                UpdateFriendUI(Room.OppoCtrl.Target.IsFriend);
            }

            /// <summary>
            /// 友達かどうかでマークと申請ボタンの表示を切り替える
            /// </summary>
            public void UpdateFriendUI(bool isFriend)
            {
                //今対戦している人が友達かどうかで表示を変える
                if (isFriend == true)
                {
                    // A friend shows the mark and hides the request button. Otherwise the request
                    // button is shown and the mark hidden.
                    _FriendMark.SetActive(true);
                    _FrinedAddButton.gameObject.SetActive(false);
                }
                else
                {
                    _FriendMark.SetActive(false);
                    _FrinedAddButton.gameObject.SetActive(true);
                }
            }

            /// <summary>
            /// 友達画面UIボタンからコールされる
            /// </summary>
            public void FriendApplyButtonCallBack()
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

                UIFriend.Friend.PlayerData playerdata;
                playerdata = new UIFriend.Friend.PlayerData();

                playerdata.ViewerId = Room.OppoCtrl.Target.ViewerId;
                playerdata.EmblemId = Room.OppoCtrl.Target.Emblem;
                playerdata.DegreeId = Room.OppoCtrl.Target.Degree;
                playerdata.Country = Room.OppoCtrl.Target.Country;
                playerdata.Name = Room.OppoCtrl.Target.Name;

                // FriendTaskClass receives the room's resource path list along with the player
                // data.
                FriendTaskClass.Init(playerdata, RoomResourcePathList);
            }

            /// <summary>
            /// 対戦者キックボタン
            /// </summary>
            public void KickButtonCallBack()
            {
                // Confirmation dialog whose OK button asks the controller to kick. The UI changes
                // later in own.OnKickRoom.
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

                _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                _dialogCommon.SetTitleLabel(Data.SystemText.Get("RoomBattle_0043"));
                _dialogCommon.SetText(Data.SystemText.Get("RoomBattle_0044"));
                _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

                _dialogCommon.onPushButton1 = () =>
                {
                    // キックアクション呼び出し
                    Room.OwnCtrl.KickRoom();
                };
            }

            /// <summary>
            /// TopBar,Footerバックボタンの有効無効設定
            /// </summary>
            /// <param name="in_Enable"></param>
            private void SetFooterBackBtnEnable(bool in_Enable)
            {
                // Applies the flag to every footer button and to the back button on this screen's
                // top bar.
                Footer footer = UIManager.GetInstance()._Footer;
                for(int LoopCounter = 0 ; LoopCounter < footer._underButtons.Length ; LoopCounter++)
                {
                    footer.SetButtonEnable(LoopCounter ,in_Enable );
                }
                UIManager.GetInstance().SetBackButtonEnable(_topBarObject, in_Enable);
            }


            /// <summary>
            /// 破棄をするかのダイアログを作成
            /// </summary>
            /// <param name="in_NextScene">行く予定のシーン</param>
            /// <param name="in_Param">追加パラメータ</param>
            public void CreateChangeSceneDialog(UIManager.ViewScene in_NextScene, UIManager.ChangeViewSceneParam in_Param = null , Action in_MoveCallBack = null )
            {
                // Asks before leaving. The owner sees the close-room texts and a guest the exit
                // texts. On confirm, ExitOrRelease runs with ChangeViewScene as the deferred move.
                // in_MoveCallBack runs at once, before the scene change, which waits for the
                // controller's task to finish.
                SystemText systext = Data.SystemText;

                //ダイアログ消す
                CloseAllDialog();

                if (Room.IsOwner)
                {
                    _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                    _dialogCommon.SetTitleLabel( systext.Get("RoomBattle_0025"));
                    _dialogCommon.SetText(systext.Get("RoomBattle_0034"));
                    _dialogCommon.SetButtonText(systext.Get("RoomBattle_0038"), null, null);
                    _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
                    _dialogCommon.onPushButton1 = () =>
                    {
                        ExitOrRelease(UIManager.GetInstance().ChangeViewScene, in_NextScene, in_Param);
                        in_MoveCallBack?.Invoke();
                    };

                }
                else
                {
                    _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                    _dialogCommon.SetTitleLabel(systext.Get("RoomBattle_0035"));
                    _dialogCommon.SetText(systext.Get("RoomBattle_0036"));
                    _dialogCommon.SetButtonText(systext.Get("RoomBattle_0037"), null, null);
                    _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
                    _dialogCommon.onPushButton1 = () =>
                    {
                        ExitOrRelease(UIManager.GetInstance().ChangeViewScene, in_NextScene, in_Param);
                        in_MoveCallBack?.Invoke();
                    };
                }
            }

            /// <summary>
            /// 切断されて部屋から出た際のDialogCreate
            /// </summary>
            private void DisconnectExitRoom()
            {
                // Disconnect notice. OK leaves the room and moves to MyPage after teardown.
                SystemText systext = Data.SystemText;
                _dialogCommon = UIManager.GetInstance().CreateDialogClose();
                _dialogCommon.SetTitleLabel(Data.SystemText.Get("Common_0021"));
                _dialogCommon.SetText(systext.Get("RoomBattle_0049"));
                _dialogCommon.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                _dialogCommon.onPushButton1 = () =>
                {
                    ExitOrRelease(UIManager.GetInstance().ChangeViewScene, UIManager.ViewScene.MyPage, null);
                };
            }

            /// <summary>
            /// 部屋から出て/部屋を解散して破棄
            /// </summary>
            /// <param name="in_Change"></param>
            /// <param name="in_NextScene"></param>
            /// <param name="in_Param"></param>
            public void ExitOrRelease(ChangeScene in_Change, UIManager.ViewScene in_NextScene, UIManager.ChangeViewSceneParam in_Param)
            {
                // Stops the timeout, then closes the room if this player owns it, or exits it
                // otherwise. The teardown coroutine waits for that action before destroying the
                // room and changing scene.
                _timeoutFlg = false;
                if (Room.OwnCtrl.Target.IsOwner)
                {
                    // ルームを壊す
                    Room.OwnCtrl.CloseRoom();

                }
                else
                {
                    // 部屋から出る
                    Room.OwnCtrl.ExitRoom(Room.RoomID);
                }
                StartCoroutine(_DestoryMyRoomInfoCoroutine(in_Change,in_NextScene,in_Param));
            }

            /// <summary>
            /// アクションが終わってから破棄
            /// </summary>
            /// <param name="in_Next"></param>
            /// <param name="in_Param"></param>
            private IEnumerator _DestoryMyRoomInfoCoroutine(ChangeScene in_Change , UIManager.ViewScene in_NextScene, UIManager.ChangeViewSceneParam in_Param)
            {
                // Polls each frame until the controller has no task running, so teardown never
                // cuts off the close or exit request.
                while(true)
                {
                    if (Room.OwnCtrl.IsTaskExe == false)
                    {
                        break;
                    }
                    yield return null;
                }

                // Teardown comes before the scene change, so the next screen starts with Room set
                // to null.
                DestroyMyRoomInfo();
                if (in_Change != null)
                {
                    in_Change(in_NextScene, in_Param);
                }
            }

            /// <summary>
            /// ネットワークだけ消す
            /// </summary>
            protected void _ReleaseNetwork()
            {
                // Drops only the real-time network and keeps Room, so Setup's reconnect can
                // rebuild the connection.
                if (Room != null)
                {
                    Room.DestroyRealTimeNetwork();
                }
            }

            /// <summary>
            /// ネットワークと部屋情報を破棄
            /// </summary>
            public static void DestroyMyRoomInfo()
            {
                // Clears the first-time flag, stops reporting when an agent exists, destroys the
                // network and sets Room to null. It is static, so dialog callbacks can call it
                // after the screen is gone.
                isAlreadySetup = false;
                if (Room != null)
                {
                    if(Room.networkAgent != null)
                        Room.networkAgent.connectionReporter.StopReporter();
                    Room.DestroyRealTimeNetwork();
                    Room = null;
                }
            }

            /// <summary>
            /// Makes the next Setup take the reconnect path.
            /// </summary>
            public static void OnAlreadySetup()
            {
                isAlreadySetup = true;
            }

            /// <summary>
            /// Saves opponent display data for the next Setup. isOwner picks the Player subtype,
            /// RoomOwner or RoomVisitor, and the five display fields are copied in.
            /// </summary>
            public static void SettingOpponentDispData(bool isOwner, string name, int Emblem, int degree, string contry, int rank)
            {
                if (isOwner)
                {
                    saveOpponentData = new RoomOwner();
                }
                else
                {
                    saveOpponentData = new RoomVisitor();
                }

                saveOpponentData.Name = name;
                saveOpponentData.Emblem = Emblem;
                saveOpponentData.Degree = degree;
                saveOpponentData.Country = contry;
                saveOpponentData.Rank = rank;
            }

            /// <summary>
            /// Closes the friend dialog, the static deck dialog and the common dialog. The
            /// references are kept, so a later call closes the same dialogs again.
            /// </summary>
            public void CloseAllDialog()
            {
                //ダイアログも全て破棄
                FriendTaskClass.DialogDestroy();

                if(_deckDialog != null)
                {
                    _deckDialog.Close();
                }

                if (_dialogCommon != null)
                {
                    _dialogCommon.Close();
                }
            }

            /// <summary>
            /// オリジナルのマッチングに渡さない為、勝者の勝ち数増減はここで管理
            /// </summary>
            /// <param name="inMyWin"></param>
            public void SetWin(bool inMyWin)
            {
                // Adds one win to this player when inMyWin is true, otherwise to the opponent.
                // Setup resets both to 0 on a fresh start, and OnExitRoom resets the opponent's
                // count.
                if (inMyWin)
                {
                    Room.OwnCtrl.Target.Win++;
                }
                else
                {
                    Room.OppoCtrl.Target.Win++;
                }
            }

            /// <summary>
            /// 自分側の起動存在確認
            /// </summary>
            /// <param name="disp"></param>
            public void SetPlayerAliveCheckDisp(bool disp)
            {
                // The player and opponent versions each forward to their own card's alive-check
                // marker. Setup hides both markers on every open.
                m_playerInfo.SetAliveCheckDisp(disp);
            }

            /// <summary>
            /// 相手側の起動存在確認
            /// </summary>
            /// <param name="disp"></param>
            public void SetOpponentAliveCheckDisp(bool disp)
            {
                m_enemyInfo.SetAliveCheckDisp(disp);
            }
        }
    }
}
