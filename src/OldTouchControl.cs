/*
 * Turns the local player's battle touches into actions through a small state machine that Update
 * drives once per frame. While an ITouchProcessor is registered, Update forwards input to it. When
 * it reports its end, Update runs the before-end callbacks, calls End, and starts whatever
 * processor End hands back. With no processor, WAIT raycasts a new touch and routes it to the
 * deck, detail panel, skill-target selection, evolution, emotes or hand zoom. PRESS then follows a
 * hand-card drag until release plays or cancels the card. Subclasses can gate actions through the
 * IsFeasible hooks and swap processors through the virtual Create factories.
 */
using System.Collections;
using System.Linq;

using Cute;

using UnityEngine;

using Wizard;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.Touch;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

/// <summary>
/// 古いタッチコントロール
/// </summary>
public class OldTouchControl {
    /// <summary>
    /// タッチコントロールの状態
    /// </summary>
    public enum STATE {
        /// <summary>
        /// Update sends WAIT to Wait and PRESS to Press. It sends EXIT to Exit, which clears the
        /// touched card and falls back to WAIT; NONE and MAX have no case there.
        /// </summary>
        WAIT = 0,
        PRESS,
        EXIT,

        NONE,
        MAX
    }
    #region フィールド
    /// <summary>
    /// 内部状態
    /// </summary>
    private STATE m_State;

    /// <summary>
    /// BattlePlayer and BattleEnemy are read through this manager on every access, and its VfxMgr
    /// receives the effects that are not returned to the caller.
    /// </summary>
    private BattleMgrBase _battleMgr;
    /// <summary>
    /// バトルカメラ
    /// </summary>
    private BattleCamera m_BattleCamera;
    /// <summary>
    /// 背景
    /// </summary>
    private BackGroundBase m_BackGround;
    /// <summary>
    /// タッチコントローラー
    /// </summary>
    private ITouchProcessor _touchProcessor;

    /// <summary>
    /// 入力マネージャー
    /// </summary>
    private InputMgr m_InputMgrIns;

    /// <summary>
    /// バトルプレイヤービュー
    /// </summary>
    public BattlePlayerView m_PlayerBtlViewIns;

    /// <summary>
    /// 対戦相手のプレイヤービュー
    /// </summary>
    public BattleEnemyView m_OpponentBattleView;

    /// <summary>
    /// 攻撃対象選択
    /// </summary>
    private AttackSelectControl _AttackSelectControl;

    /// <summary>
    /// プレイヤーの表情管理コンポーネント
    /// </summary>
    public PlayerEmotion m_PlayerEmotion;

    /// <summary>
    /// タッチ位置（ワールド座標）
    /// </summary>
    Vector3 moveWorld;

    /// <summary>
    /// 相手プレイヤーのタッチ位置（ワールド座標）
    /// </summary>
    Vector3 moveArrowWorld;

    /// <summary>
    /// タッチした戦闘オブジェクト
    /// </summary>
    public BattleCardBase _HitCardObj;

    /// <summary>
    /// ドラッグ攻撃時の対象
    /// </summary>
    private BattleCardBase _dragTarget;

    /// <summary>
    /// ドラッグ矢印
    /// </summary>
    private GameObject _arrowObject;

    /// <summary>
    /// タッチされているカード
    /// </summary>
    public BattleCardBase _ownerSelectCard { get; protected set; }
    #endregion
    #region プロパティ
    /// <summary>
    /// プレイヤー
    /// </summary>
    protected BattlePlayer BattlePlayer { get { return _battleMgr.BattlePlayer; } }

    /// <summary>
    /// エネミー
    /// </summary>
    protected BattleEnemy BattleEnemy { get { return _battleMgr.BattleEnemy; } }
    #endregion
    /// <summary>
    /// Kept after registration so Update can stop this processor's attack arrow whenever
    /// IsFeasibleAttack turns false; it is replaced on each new field-card touch.
    /// </summary>
    private DetailPanelTouchProcessor detailPanelTouchProcessor;
    /// <summary>
    /// Kept so Update can call SetStopSelectFlag whenever IsFeasibleEvol turns false; it is
    /// replaced each time RegisterEvolutionTouchProcessor runs.
    /// </summary>
    private EvolutionTouchProcessor evolutionTouchProcessor;
    #region コンストラクタ
    /// <summary>
    /// The player's and enemy's views must already exist on battleMgr, because they are read here
    /// and used unchecked by most methods afterwards.
    /// </summary>
    public OldTouchControl(BattleMgrBase battleMgr, BattleCamera battleCamera, BackGroundBase backGround) {
        _battleMgr = battleMgr;
        this.m_BattleCamera = battleCamera;
        this.m_BackGround = backGround;

        // 入力マネージャー
        this.m_InputMgrIns = GameMgr.InputMgrIns();

        // 状態をWAITに
        this.SetState(STATE.WAIT);

        // プレイヤーのビュー
        this.m_PlayerBtlViewIns = battleMgr.BattlePlayer.PlayerBattleView;
        // Records the card reported by the player view's OnSelect;
        // RegisterSkillSelectTouchProcessor later passes it as the acting card of skill-target
        // selection.
        this.m_PlayerBtlViewIns.OnSelect += (ownerCard) => {
            this._ownerSelectCard = ownerCard;
        };
        this.m_OpponentBattleView = battleMgr.BattleEnemy.BattleEnemyView;

        // 攻撃対象選択
        this._AttackSelectControl = this.m_PlayerBtlViewIns.AttackSelectControl;
    }
    #endregion
    #region イベント
    /// <summary>
    /// OnEvolveDragStart fires when an evolution processor is registered, and OnEvolveDragCancel
    /// when that processor reports no target. OnEvolveDragSelect is forwarded to the processor's
    /// OnAfterSelectTarget.
    /// </summary>
    public event System.Action OnEvolveDragStart;
    public event System.Action OnEvolveDragCancel;
    public event System.Func<VfxBase> OnEvolveDragSelect;
    /// <summary>
    /// カード操作が無効になっていないにかかわらずカードをタッチした際に発生するイベント。
    /// </summary>
    public event System.Action<BattleCardBase> OnTouchCard;
    /// <summary>
    /// Both are handed to every new DetailPanelTouchProcessor, so subscribers see focus changes on
    /// attack targets chosen from a field card.
    /// </summary>
    public event System.Func<BattleCardBase, BattleCardBase, VfxBase> OnFocusAttackTarget;
    public event System.Func<VfxBase> OnUnfocusAttackTarget;
    // コーディネーターイベント
    public event System.Func<BattleCardBase, VfxBase> OnSelectPlayTargetCard;
    /// <summary>
    /// Raised in Press when a lifted hand card is dragged back below the 40-unit threshold; its
    /// effects are registered as immediate.
    /// </summary>
    public event System.Func<VfxBase> OnCancelPlayTargetCard;
    /// <summary>
    /// Raised on release past the threshold; its effects are queued sequentially before the effect
    /// returned by OperateMgr.SetCard.
    /// </summary>
    public event System.Func<VfxBase> OnPlayCard;
    /// <summary>
    /// RegisterSkillSelectTouchProcessor wires either this pair or the evolution pair below, chosen
    /// by the view's _isEvolutionSkillSelect flag.
    /// </summary>
    public event System.Func<BattleCardBase, BattleCardBase, VfxBase> OnFocusSkillTargetSelect;
    /// <summary>
    /// Also raised by the evolution processor's unfocus handler, not only during skill-target
    /// selection.
    /// </summary>
    public event System.Func<VfxBase> OnUnfocusSkillTargetSelect;
    public event System.Func<BattleCardBase, BattleCardBase, VfxBase> OnFocusEvolutionSkillTargetSelect;
    public event System.Func<VfxBase> OnUnfocusEvolutionSkillTargetSelect;
    /// <summary>
    /// Raised just before a processor's End in Update, and just before a dragged hand card is
    /// played in Press.
    /// </summary>
    public event System.Func<VfxBase> OnTouchProcesserBeforeEnd;
    #endregion
    #region タッチ＆ドラッグ
    /// <summary>
    /// タッチ＆ドラッグ処理
    /// </summary>
    public VfxBase Update(float dt) {
        // Checked every frame rather than only on a new touch, so an attack arrow already drawn is
        // removed as soon as the hook returns false.
        if (!IsFeasibleAttack()) {
            // ドラッグアロー削除
            if (this.detailPanelTouchProcessor != null) {
                this.detailPanelTouchProcessor.StopAttackTarget();
            }
            if (this.m_PlayerBtlViewIns != null) {
                this.m_PlayerBtlViewIns.DragArrowStop(this._battleMgr);      // ArrowTarget,ArrowObject を更新
            }
        }
        if (!IsFeasibleEvol() && this.evolutionTouchProcessor != null) {
            this.evolutionTouchProcessor.SetStopSelectFlag();
        }
        // While a processor is active, the WAIT/PRESS machine is not run at all. End returns the
        // next processor (or null) plus an effect, and a non-null successor is started in this
        // same frame. Its start effect joins the same parallel player after the before-end and End
        // effects.
        if (this._touchProcessor != null) {
            var result = ParallelVfxPlayer.Create();
            result.Register(this._touchProcessor.Update(dt, this.m_BattleCamera.m_Camera));
            // touchProcessorが終了したら、Endしてやらねばならん
            if (this._touchProcessor.CheckIsEnd()) {
                result.Register(this.OnTouchProcesserBeforeEnd.GetAllFuncVfxResults());
                var endValues = this._touchProcessor.End();
                this._touchProcessor = endValues.Value;
                result.Register(endValues.Vfx);
                if (this._touchProcessor != null) {
                    var startVfx = this._touchProcessor.Start();
                    result.Register(startVfx);
                }
            }
            return result;
        } else {
            // Only Wait yields an effect here; Press and Exit change state or push effects
            // straight into VfxMgr.
            VfxBase result = NullVfx.GetInstance();
            switch (this.GetState()) {
            case STATE.WAIT:
                result = Wait();
                break;
            case STATE.PRESS:
                Press();
                break;
            case STATE.EXIT:
                Exit();
                break;
            }
            return result;
        }
    }

    /// <summary>
    /// WAIT中のタッチ処理。
    /// </summary>
    /// <returns>occured events</returns>
    private VfxBase Wait() {
        if (this.m_PlayerBtlViewIns == null ||
                this.m_PlayerBtlViewIns.HandView == null ||
                this.m_PlayerBtlViewIns.HandControl == null) {
            return NullVfx.GetInstance();
        }
        // Read before the input check so the hand-zoom loop below can flip it for the later hide
        // and EP-panel checks.
        var isZoomedHand = this.m_PlayerBtlViewIns.HandControl.GetHandState() == HandControl.HandState.ZOOM;
        // Acts only on the frame the touch goes down; holding is handled by Press.
        if (!this.m_InputMgrIns.IsDown() || !this.m_PlayerBtlViewIns.IsTouchable() || this.m_BattleCamera.m_Camera == null) {
            return NullVfx.GetInstance();
        }
        var ray = this.m_BattleCamera.m_Camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // RaycastAll returns every hit along the ray, so TouchCard is used to pick the nearest
        // card among them.
        var raycastHits = Physics.RaycastAll(ray.origin, ray.direction, float.PositiveInfinity);
        this.m_PlayerBtlViewIns.LockOnEffectOff();

        var result = ParallelVfxPlayer.Create();
        // 手札touch処理
        for (int i = 0; i < raycastHits.Length; i++) {
            // The zoom happens only when the HandDeck hit coincides with some card under the
            // touch, and only when the hand is non-empty. The loop stops at the first HandDeck hit
            // either way. Because a card was found, the empty-touch hide branch below cannot undo
            // this zoom in the same frame.
            if (raycastHits[i].collider.CompareTag("HandDeck") && !isZoomedHand && TouchCard(raycastHits) != null) {
                if (this.BattlePlayer.HandCardList.Count > 0) {
                    this._battleMgr.VfxMgr.RegisterImmediateVfx(this.m_PlayerBtlViewIns.ZoomHandDeck());
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_HAND_MOVE_CENTER);
                    isZoomedHand = true;
                }
                break;
            }
        }
        // 裏面touch処理
        if (Physics.Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity)) {
            #region フィールドの演出を起動する処理
            // Runs before any routing, so a field gimmick plays even when the touch then goes to a
            // deck or a processor.
            CheckFieldGimic(hit.collider); //Field演出用にタッチした情報を送る
            #endregion
            // Deck touches hand control to a DeckTouchProcessor at once; the state stays WAIT, and
            // Update feeds the processor from the next frame.
            if (hit.collider.CompareTag("CardHolder")) //デッキをタッチしたか
            {
                return this.RegisterDeckTouchProcessor(this.m_PlayerBtlViewIns);
            } else if (hit.collider.CompareTag("ECardHolder")) //相手デッキをタッチしたか
              {
                return this.RegisterDeckTouchProcessor(this.m_OpponentBattleView);
            }

            var touchBattlecard = TouchCard(raycastHits);
            // Fires even when the card is null and before the detail and spell-select checks, so
            // listeners also see touches that are swallowed below.
            if (this.OnTouchCard != null) {
                this.OnTouchCard(touchBattlecard);
            }
            #region カードの詳細をみている場合やプレイヤー選択時は抜ける
            // With a detail panel open, a touch on the panel itself is swallowed. A touch on empty
            // space closes the detail and resets to WAIT. A touch on another card falls through to
            // normal card handling.
            if (m_PlayerBtlViewIns.isDetailOn()) {
                if (!hit.collider.CompareTag("DetailPanel")) {
                    if (touchBattlecard == null) {
                        this.ResetDetail();
                        return result;
                    }
                } else {
                    return result;
                }
            }
            // Spell target selection takes priority over every card-specific touch below.
            if (this.m_PlayerBtlViewIns.isSpellSelect()) {
                return this.RegisterSkillSelectTouchProcessor();
            }
            #endregion
            // An empty touch never enters PRESS. It hides a zoomed hand unless the BattleUI tag
            // was hit, and may start evolution from the EP panel when every listed condition
            // holds.
            if (touchBattlecard == null) {
                if (!m_PlayerBtlViewIns.isDetailOn() && isZoomedHand && !hit.collider.CompareTag("BattleUI")) {
                    this._battleMgr.VfxMgr.RegisterImmediateVfx(this.m_PlayerBtlViewIns.HideHandDeck());
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_HAND_MOVE_RIGHT);
                }

                if (CheckEpPanel(hit.collider) && !isZoomedHand && !this.m_PlayerBtlViewIns.isSpellSelect() && this.BattlePlayer.BattleView.IsTouchable() && this.IsFeasibleEvol() && this.BattlePlayer.IsEvolve && this.BattlePlayer.IsSelfTurn) {
                    this._battleMgr.VfxMgr.RegisterImmediateVfx(RegisterEvolutionTouchProcessor());
                }
                return result;
            } else {
                #region 各カードタッチ処理
                if (!touchBattlecard.IsOnDraw) {
                    this._HitCardObj = touchBattlecard;

                    if (touchBattlecard.IsPlayer && this._HitCardObj.IsInHand && !this.m_PlayerBtlViewIns.isSpellSelect()) {
                        // The hand detail opens only when the card view's local scale x is at
                        // least 1; a card drawn at 0.9 gets no detail, though it still reaches
                        // PRESS.
                        if (touchBattlecard.BattleCardView.Transform.localScale.x >= 1f) {
                            this.StartOpenHandDetail(this._HitCardObj);
                        }
                    }

                    // Non-class field cards go to a DetailPanelTouchProcessor that carries the
                    // attack-focus callbacks, and the field reference lets Update stop its arrow
                    // later.
                    if (this._HitCardObj.IsOnField && !this._HitCardObj.IsClass && !this.m_PlayerBtlViewIns.isSpellSelect()) {
                        this.detailPanelTouchProcessor = new DetailPanelTouchProcessor(this._battleMgr, touchBattlecard, this.m_InputMgrIns, this.OnFocusAttackTarget, this.OnUnfocusAttackTarget);
                        return this.RegisterTouchProcessor(this.detailPanelTouchProcessor);
                    }
                }
                // Touching the player's own class card opens the emote processor instead of
                // entering PRESS.
                if (touchBattlecard.IsPlayer && touchBattlecard.IsClass && this.IsFeasibleEmote()) {
                    if (!this.m_PlayerBtlViewIns.isSpellSelect()) {
                        var touchProcessor = this.CreateEmotionTouchProcessor(this._battleMgr, this.m_InputMgrIns);
                        return this.RegisterTouchProcessor(touchProcessor);
                    }
                }
                #endregion
            }
        }
        // Remaining card touches, such as hand cards, enemy cards or cards being drawn, switch to
        // PRESS so later frames track the hold and release.
        this.SetState(STATE.PRESS);
        return result;
    }

    /// <summary>
    /// PRESS中のタッチ処理。
    /// </summary>
    private void Press() {
        // Losing touchability mid-press tears down the drag arrow, attack selection, lock-on and
        // alert. The state stays PRESS, so this repeats each frame until the view is touchable
        // again or input ends.
        if (!this.m_PlayerBtlViewIns.IsTouchable()) {
            this._dragTarget = null;
            this._HitCardObj = null;
            this.m_PlayerBtlViewIns.DragArrowStop(this._battleMgr);
            this._AttackSelectControl.CancelAttackSelect(false, this.BattleEnemy);
            this.m_PlayerBtlViewIns.ReleaseLockOnTarget();
            this.m_PlayerBtlViewIns.HideAlertDialogue();
            return;
        }
        var pos = Input.mousePosition;
        // ScreenToWorldPoint reads z as distance from the camera, so pos1 keeps a dragged card 1.5
        // units in front of it.
        var pos1 = new Vector3(pos.x, pos.y, 1.5f);
        var pos2 = new Vector3(pos.x, pos.y, 2f);
        var ray = this.m_BattleCamera.m_Camera.GetComponent<Camera>().ScreenPointToRay(pos);
        // Passed by value to ShiftHandCardDetail, so the hit found there does not come back to
        // this method.
        RaycastHit hit = new RaycastHit();
        var raycastHits = Physics.RaycastAll(ray.origin, ray.direction, float.PositiveInfinity);
        if (this.m_InputMgrIns.IsPress()) {
            if (this._HitCardObj != null) {
                #region 詳細
                // Each early return below leaves the state at PRESS, so the same checks run again
                // next frame while the touch is held.
                if (this.m_PlayerBtlViewIns.isFieldDetailOn()) {
                    return;
                }
                if (this.m_PlayerBtlViewIns.isSpellSelect()) {
                    return;
                }
                if (!ShiftHandCardDetail(ray, hit)) {
                    return;
                }
                #endregion
                // During the enemy's turn a held card can still change the detail shown above, but
                // it cannot be dragged.
                if (this.BattleEnemy.IsSelfTurn) {
                    return;
                }
                if (this._HitCardObj.IsOnDraw) {
                    return;
                }
                if (this._HitCardObj.IsPlayer && this._HitCardObj.IsInHand) {
                    // A lifted card follows the pointer. Sliding back under the threshold, for
                    // example from a first y of 100 to a current y of 130 (30 < 40), returns it to
                    // its slot. The slot's position and rotation come from the card's index in
                    // HandCardList.
                    if (this._HitCardObj.IsOnMove) {
                        this.moveWorld = this.m_BattleCamera.m_Camera.GetComponent<Camera>().ScreenToWorldPoint(pos1);
                        this.m_PlayerBtlViewIns.MoveCard(this._HitCardObj, this.moveWorld);
                        if (!this.OverDragDistance()) {
                            int idx = this.BattlePlayer.HandCardList.IndexOf(this._HitCardObj);
                            Vector3 pos4 = this.BattlePlayer.HandControl.GetHandCardPos(idx);
                            Quaternion rot = Quaternion.Euler(this.BattlePlayer.HandControl.GetHandCardRot(idx));
                            this.m_PlayerBtlViewIns.MoveCardCancel(this._HitCardObj, pos4, rot, true);
                            var vfx = ParallelVfxPlayer.Create(this.OnCancelPlayTargetCard.GetAllFuncCallResults());
                            this._battleMgr.VfxMgr.RegisterImmediateVfx(vfx);
                        }
                    } else {
                        // A card not yet lifted is picked up once the threshold is crossed, but
                        // only if it is movable, meets its play conditions and play is feasible;
                        // otherwise an alert is shown.
                        if (this.OverDragDistance()) {
                            this.m_PlayerBtlViewIns.HideDetailPanel();
                            if (this._HitCardObj.Movable(false) && this._HitCardObj.AreCanPlayConditionsFulfilled && this.IsFeasiblePlayCard()) {
                                this.m_PlayerBtlViewIns.MoveCardStart(this._HitCardObj, true);
                                var vfx = ParallelVfxPlayer.Create(this.OnSelectPlayTargetCard.GetAllFuncCallResults(this._HitCardObj));
                                this._battleMgr.VfxMgr.RegisterImmediateVfx(vfx);
                            } else {
                                this.ShowAlertMessage(this._HitCardObj);
                                return;
                            }
                        }
                    }
                }
            } else {
                if (this._dragTarget == null) {
                    return;
                }
            }
        } else if (this.m_InputMgrIns.IsUp()) {
            if (!this.m_PlayerBtlViewIns.IsTouchable()) {
                return;
            }
            this.m_PlayerBtlViewIns.HideAlertDialogue();
            this.m_PlayerBtlViewIns.HideDetailPanel();
            this.m_PlayerBtlViewIns.DragArrowStop(this._battleMgr);
            if (this._HitCardObj != null) {
                if (this._HitCardObj.IsOnMove) {
                    // Freezes the card at its current transform before playing. Effects follow a
                    // fixed order: before-end effects run immediately, then OnPlayCard effects and
                    // the SetCard effect are queued sequentially.
                    this.m_PlayerBtlViewIns.MoveCardCancel(this._HitCardObj, this._HitCardObj.transform.localPosition, this._HitCardObj.transform.localRotation);
                    if (this.OverDragDistance()) {
                        var vfx1 = this.OnTouchProcesserBeforeEnd.GetAllFuncVfxResults();
                        this._battleMgr.VfxMgr.RegisterImmediateVfx(vfx1);
                        var vfx = this._battleMgr.OperateMgr.SetCard(this._HitCardObj, true);
                        this._battleMgr.VfxMgr.RegisterSequentialVfx(this.OnPlayCard.GetAllFuncVfxResults());
                        this._battleMgr.VfxMgr.RegisterSequentialVfx(vfx);
                    } else if (this._HitCardObj.IsPlayer && this._HitCardObj.IsInHand) {
                        this.m_PlayerBtlViewIns.CancelCardDrag();
                    }
                }
            }
            this.Exit();
        } else if (this.m_InputMgrIns.IsNone()) {
            this.Exit();
        }
    }
    #endregion
    #region タッチしたCardオブジェクトを取得
    /// <summary>
    /// タッチした戦闘オブジェクトを取得
    /// </summary>
    /// <param name="hits">コライダーの情報</param>
    public BattleCardBase TouchCard(RaycastHit[] hits) {
        // Picks the nearest hit that maps to a card and returns null when none does. With hits at
        // 3.0 (no card), 5.0 (card A) and 4.0 (card B), B is returned; the strict < keeps the
        // earlier one on equal distances.
        BattleCardBase closestTouch = null;
        var minDistance = float.PositiveInfinity;
        for (var i = 0; i < hits.Length; ++i) {
            var hit = hits[i];
            var card = this.GetHitCardFromRayCastHit(hit);
            if (card != null && hit.distance < minDistance) {
                closestTouch = card;
                minDistance = hit.distance;
            }
        }
        return closestTouch;
    }
    private BattleCardBase GetHitCardFromRayCastHit(RaycastHit hit) {
        // The card is looked up by the collider's parent object, and the player's cards are
        // searched before the enemy's.
        var obj = hit.collider.gameObject.transform.parent.gameObject;
        var player = this.BattlePlayer.FindCardFromGameObject(obj);
        if (player != null) {
            return player;
        }
        var enemy = this.BattleEnemy.FindCardFromGameObject(obj);
        if (enemy != null) {
            return enemy;
        }
        return null;
    }
    #endregion
    #region タッチ判定・演出制御
    public void CheckFieldGimic(Collider touch) {
        // Any of the three gimmick tags forwards the touched object to the background; other
        // colliders are ignored.
        if (touch.CompareTag("FieldGimic1") || touch.CompareTag("FieldGimic2") || touch.CompareTag("FieldGimic3")) {
            this.m_BackGround.StartFieldGimic(touch.gameObject);
        }
    }

    public bool CheckEpPanel(Collider touch) {
        if (touch.CompareTag("EpPanel")) {
            return true;
        } else {
            return false;
        }
    }
    #endregion

    /// <summary>
    /// Returning false makes Press stop for this frame. With a detail open, it uses a raycast
    /// limited to 10 units. Holding over the Detail collider of another Player or PlayerToken card
    /// reopens the detail for that card. A hand card also becomes the new hit card, while a field
    /// card is only shown.
    /// </summary>
    private bool ShiftHandCardDetail(Ray ray, RaycastHit hit) {
        if (!this.m_PlayerBtlViewIns.isDetailOn()) {
            return true;
        }
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 10f)) {
            if (!m_PlayerBtlViewIns.isSpellSelect() && hit.collider.CompareTag("Detail") && !this._HitCardObj.IsOnMove) {
                if (this._HitCardObj == null || !this._HitCardObj.IsInHand) {
                    return false;
                }
                this._battleMgr.m_PanelMgr.AlertActionFalse();
                // The object three parents above the Detail collider is compared with the card's
                // own view object.
                GameObject obj = hit.collider.transform.parent.parent.parent.gameObject;
                if (obj != this._HitCardObj.BattleCardView.GameObject) {
                    if (obj.CompareTag("Player") || obj.CompareTag("PlayerToken")) {
                        BattleCardBase hitCard = obj.GetBattleCard();
                        if (!hitCard.IsOnField) {
                            this._HitCardObj = hitCard;
                            PressSlidePlayerOperation(hitCard);
                        } else {
                            PressSlidePlayerOperation(hitCard);
                        }
                        return false;
                    }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Counts only upward movement, with the 40-unit boundary itself counting as over. From a first
    /// y of 200 to a current y of 240 gives true, while any downward move gives false;
    /// IsOverDragDistanceInHand needs more than 40.
    /// </summary>
    private bool OverDragDistance() {
        if (this.m_InputMgrIns.GetPos().y - this.m_InputMgrIns.GetFirstPos().y < 40f) {
            return false;
        } else {
            return true;
        }
    }

    public void StartOpenHandDetail(BattleCardBase card) {
        // Runs on the BattleCoroutine instance, so the delayed open below does not depend on this
        // object's lifetime.
        BattleCoroutine.GetInstance().StartCoroutine(HandCardDetail(card));
    }
    private IEnumerator HandCardDetail(BattleCardBase card) {
        // Snapshots the card's zone before the 0.1-second wait, so a card played onto the field
        // meanwhile, or one being dragged, gets no detail panel.
        var wasCardInHandBeforeDetailOpen = !card.IsOnField;
        if (this.m_PlayerBtlViewIns.isDetailOn()) {
            this.m_PlayerBtlViewIns.HideDetailPanel();
        }
        Cute.Toolbox.DebugManager.Log("wait for hand detail");
        yield return new WaitForSeconds(0.1f);
        if (wasCardInHandBeforeDetailOpen && card.IsOnField) {
            yield break;
        }
        Cute.Toolbox.DebugManager.Log("Open hand detail");
        if (!card.IsOnMove) {
            this.m_PlayerBtlViewIns.OpenDetailPanel(_battleMgr, this._battleMgr.OperateMgr, card, true);
        }
    }

    #region 状態を管理する
    /// <summary>
    /// Always returns to WAIT, but clears the hit card only when a detail card is actually shown.
    /// </summary>
    public virtual void ResetDetail() {
        var detailCard = m_PlayerBtlViewIns.GetDetailCard();
        if (detailCard != null) {
            this.m_PlayerBtlViewIns.HideDetailPanel();
            this._HitCardObj = null;
        }
        this.SetState(STATE.WAIT);
    }

    /// <summary>
    /// For a card not on the field, the detail variant matching its kind (spell, field or normal)
    /// is deactivated before the panel reopens for it. The result is always true.
    /// </summary>
    public bool PressSlidePlayerOperation(BattleCardBase hitCard) {
        if (!hitCard.IsOnField) {
            if (hitCard.IsSpell) {
                this._battleMgr.m_DetailMgr.m_DetailSkill.SetActive(false);
            } else if (hitCard.IsField) {
                this._battleMgr.m_DetailMgr.m_DetailField.SetActive(false);
            } else {
                this._battleMgr.m_DetailMgr.m_DetailNormal.SetActive(false);
            }
        }
        this.m_PlayerBtlViewIns.OpenDetailPanel(_battleMgr, this._battleMgr.OperateMgr, hitCard, true);
        return true;
    }


    public VfxBase RegisterSkillSelectTouchProcessor() {
        // Only candidates whose selectable conditions hold are offered. Both arms of the
        // conditional build the same processor, so only the focus and unfocus subscriptions depend
        // on the flag.
        var cardList = this.m_PlayerBtlViewIns.GetSelectCardList().Where(c => c.AreCanBeSelectedConditionsFulfilled);
        var touchProcessor = this.m_PlayerBtlViewIns._isEvolutionSkillSelect
                                ? this.CreateSkillTargetSelectTouchProcessor(this._battleMgr.OperateMgr, this._ownerSelectCard, cardList, this.m_InputMgrIns)
                                : this.CreateSkillTargetSelectTouchProcessor(this._battleMgr.OperateMgr, this._ownerSelectCard, cardList, this.m_InputMgrIns);
        if (this.m_PlayerBtlViewIns._isEvolutionSkillSelect) {
            touchProcessor.OnFocusTarget += this.OnFocusEvolutionSkillTargetSelect;
            touchProcessor.OnUnfocusTarget += this.OnUnfocusEvolutionSkillTargetSelect;
        } else {
            touchProcessor.OnFocusTarget += this.OnFocusSkillTargetSelect;
            touchProcessor.OnUnfocusTarget += this.OnUnfocusSkillTargetSelect;
        }
        // The evolution-selection flag is cleared when the processor ends, so the next selection
        // uses the plain skill events unless evolution sets it again.
        touchProcessor.OnEnd += () => {
            this.m_PlayerBtlViewIns._isEvolutionSkillSelect = false;
        };
        // Exit runs first so the state machine is idle in WAIT when the processor later finishes
        // and Update resumes it.
        this.Exit();
        return this.RegisterTouchProcessor(touchProcessor);
    }

    public VfxBase RegisterEvolutionTouchProcessor(bool isDetailPanelEvolution = false) {
        if (this.OnEvolveDragStart != null) { this.OnEvolveDragStart(); }
        // Setting this flag makes the selection follow the evolution path;
        // RegisterSkillSelectTouchProcessor's OnEnd handler clears it again.
        this.m_PlayerBtlViewIns._isEvolutionSkillSelect = true;
        this.evolutionTouchProcessor = this.CreateEvolutionTouchProcessor(this.m_InputMgrIns, isDetailPanelEvolution);
        // Focusing a target shows its detail panel at the origin, starts the focus effect and
        // hides the evolution message, all in one parallel immediate effect.
        this.evolutionTouchProcessor.OnFocusTarget += (targetCard) => {
            if (targetCard != null) {
                this._battleMgr.VfxMgr.RegisterImmediateVfx(ParallelVfxPlayer.Create(
                    InstantVfx.Create(() => this.m_PlayerBtlViewIns.ShowDetailPanel(this._battleMgr, this._battleMgr.OperateMgr, targetCard, new Vector3(0f, 0f, 0f))),
                        new StartEvolutionTargetFocasVfx(targetCard.BattleCardView.GameObject),
                        new EvolutionHideMessageVfx(this._battleMgr.BattleResourceMgr)
                        ));
            }
            return NullVfx.GetInstance();
        };
        this.evolutionTouchProcessor.OnUnfocusTarget += (targetCard) => {
            var colorFadeVfx = ParallelVfxPlayer.Create();
            if (targetCard != null) {
                colorFadeVfx.Register(new StopEvolutionTargetFocasVfx(targetCard.BattleCardView.GameObject));
                colorFadeVfx.Register(InstantVfx.Create(() => this.m_PlayerBtlViewIns.HideDetailPanel()));
            }
            this._battleMgr.VfxMgr.RegisterImmediateVfx(ParallelVfxPlayer.Create(
                    this.OnUnfocusSkillTargetSelect.GetAllFuncVfxResults(),
                    colorFadeVfx,
                    new EvolutionShowMessageVfx()
                    ));
            return NullVfx.GetInstance();
        };
        // CONFIRM_EVOLVE is read twice: once when this handler builds its effects, to add the
        // evolve button, and again when the instant step runs, to fade in the background colour.
        // Feasibility is checked again at that moment.
        this.evolutionTouchProcessor.OnSelectTarget += (targetCard) => {
            this._battleMgr.VfxMgr.RegisterImmediateVfx(ParallelVfxPlayer.Create(
                InstantVfx.Create(() => {
                    if (this.IsFeasibleEvol()) {
                        this.m_PlayerBtlViewIns.DragArrowStop(this._battleMgr);
                        if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.CONFIRM_EVOLVE)) {
                            this.m_BackGround.SetShaderGlobalColorBG.ChangeGlobalShaderColorFadeIn();
                        }
                    }
                }),
                new StopEvolutionChoiceEffectVfx(),
                PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.CONFIRM_EVOLVE) ? this._battleMgr.m_DetailMgr.m_DetailPanelControl.ShowEvolutionButton(targetCard) : NullVfx.GetInstance()
                ));
            return NullVfx.GetInstance();
        };
        this.evolutionTouchProcessor.OnAfterSelectTarget += this.OnEvolveDragSelect;
        // No target chosen: the arrow and choice effect stop, and OnEvolveDragCancel fires only if
        // someone subscribed.
        this.evolutionTouchProcessor.OnNotSelectTarget += () => {
            this.m_PlayerBtlViewIns.DragArrowStop(this._battleMgr);
            this._battleMgr.VfxMgr.RegisterImmediateVfx(new StopEvolutionChoiceEffectVfx());
            if (this.OnEvolveDragCancel != null) { this.OnEvolveDragCancel(); }
        };
        this.Exit();
        return this.RegisterTouchProcessor(this.evolutionTouchProcessor);
    }

    /// <summary>
    /// The same processor type serves both decks; only the view passed in decides which side is
    /// inspected.
    /// </summary>
    private VfxBase RegisterDeckTouchProcessor(BattlePlayerViewBase battlePlayerView) {
        var touchProcessor = new DeckTouchProcessor(battlePlayerView, this.m_InputMgrIns);
        return this.RegisterTouchProcessor(touchProcessor);
    }

    /// <summary>
    /// アラートメッセージ表示
    /// </summary>
    public bool ShowAlertMessage(BattleCardBase hitCard) {
        var alertType = PanelMgr.BattleAlertType.None;
        var isPlaySpecificAlertMessage = true;
        // Checks run in a fixed priority. Spells are checked for PP and then for a valid target.
        // Other cards are checked for a full play area, then PP, then the cannot-play flag. PP is
        // always compared with the local player's, whichever side hitCard is on.
        var battlePlayerInfoPair = this._battleMgr.GetBattlePlayerInfoPair(hitCard.IsPlayer);

        if (hitCard.IsSpell) {
            if (this._battleMgr.BattlePlayer.Pp < hitCard.Cost) {
                alertType = PanelMgr.BattleAlertType.NotEnoughPp;
                isPlaySpecificAlertMessage = false;
            } else if (!hitCard.Skills.CheckConditionAny(battlePlayerInfoPair, true)) {
                alertType = PanelMgr.BattleAlertType.NoInPlayTarget;
                isPlaySpecificAlertMessage = false;
            }
        } else if (this._battleMgr.BattlePlayer.ClassAndInPlayCardList.Count > 5) {
            alertType = PanelMgr.BattleAlertType.InPlayIsFull;
        } else if (this._battleMgr.BattlePlayer.Pp < hitCard.Cost) {
            alertType = PanelMgr.BattleAlertType.NotEnoughPp;
            isPlaySpecificAlertMessage = false;
        } else if (this._battleMgr.isPCannotPlayUnit >= BattleMgrBase.PLAYER_CANNOTPLAYUNIT.ALL) {
            alertType = PanelMgr.BattleAlertType.CannotPlay;
            isPlaySpecificAlertMessage = false;
        }

        if (alertType != PanelMgr.BattleAlertType.None) {
            this.m_PlayerBtlViewIns.ShowAlert(alertType, isPlaySpecificAlertMessage);
            return true;
        }
        return false;
    }
    #endregion
    #region 状態管理
    /// <summary>
    /// 状態遷移
    /// </summary>
    public void Exit() {
        // Only the hit card and state are reset; any registered processor and the drag target are
        // left as they are.
        this._HitCardObj = null;
        this.SetState(STATE.WAIT);
    }

    /// <summary>
    /// 状態をセットする
    /// </summary>
    /// <param name="state">状態</param>
    private void SetState(STATE state) {
        this.m_State = state;
    }

    /// <summary>
    /// 状態を取得する
    /// </summary>
    /// <returns>状態</returns>
    public STATE GetState() {
        return this.m_State;
    }
    #endregion

    /// <summary>
    /// A processor already held is replaced without End being called. Wait, the shown caller, runs
    /// only while none is registered. The Start effect goes back to the caller, and Update drives
    /// the processor from the next frame.
    /// </summary>
    private VfxBase RegisterTouchProcessor(ITouchProcessor touchProcessor) {
        this._touchProcessor = touchProcessor;
        var vfx = touchProcessor.Start();
        return vfx;
    }

    /// <summary>
    /// Default hooks allow everything; subclasses can turn off attack arrows, hand play, emotes or
    /// evolution independently.
    /// </summary>
    protected virtual bool IsFeasibleAttack() {
        return true;
    }

    protected virtual bool IsFeasiblePlayCard() {
        return true;
    }

    protected virtual bool IsFeasibleEmote() {
        return true;
    }

    protected virtual bool IsFeasibleEvol() {
        return true;
    }

    /// <summary>
    /// Virtual factories let subclasses supply their own processors, while the event wiring done
    /// here stays the same.
    /// </summary>
    protected virtual SkillTargetSelectTouchProcessor CreateSkillTargetSelectTouchProcessor(OperateMgr operateMgr, BattleCardBase actingCard, System.Collections.Generic.IEnumerable<BattleCardBase> targetCards, InputMgr inputMgr) {
        return new SkillTargetSelectTouchProcessor(this._battleMgr, operateMgr, actingCard, targetCards, inputMgr);
    }

    protected virtual EvolutionTouchProcessor CreateEvolutionTouchProcessor(InputMgr inputMgr, bool isDetailEvolution = false) {
        return new EvolutionTouchProcessor(this._battleMgr, inputMgr, this._battleMgr.BattleResourceMgr, isDetailEvolution);
    }

    protected virtual EmotionTouchProcessor CreateEmotionTouchProcessor(BattleMgrBase battleMgr, InputMgr inputMgr) {
        return new EmotionTouchProcessor(this.BattlePlayer.PlayerEmotion, battleMgr.BattleResourceMgr, inputMgr);
    }

    #region static method
    /// <summary>
    /// Returns the first object in the given order whose collider lies under the touch, not the
    /// nearest one. Null is returned when the list is null or nothing matches.
    /// </summary>
    public static GameObject FindTouchPositionObject(System.Collections.Generic.IEnumerable<GameObject> gameObjects, Camera camera) {
        if (gameObjects == null)
            return null;
        // 触れた位置にオブジェクトがないか調べる
        var ray = camera.ScreenPointToRay(Input.mousePosition);
        var raycastHits = Physics.RaycastAll(ray.origin, ray.direction, float.PositiveInfinity);
        foreach (var gameObject in gameObjects) {
            for (int i = 0; i < raycastHits.Length; i++) {
                if (raycastHits[i].collider.gameObject == gameObject) {
                    return gameObject;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// ドラッグ攻撃ができるか。
    /// </summary>
    /// <param name="attackCard">攻撃オブジェクト</param>
    /// <param name="battlePlayer">プレイヤー</param>
    public static bool CanInPlayCardBeDragged(BattleCardBase attackCard, BattlePlayerBase battlePlayer) {
        // All five checks must hold: the owner's turn, a player card, not a spell, Attackable, and
        // its attack conditions met.
        return battlePlayer.IsSelfTurn && attackCard.IsPlayer && !attackCard.IsSpell && attackCard.Attackable && attackCard.AreCanAttackConditionsFulfilled;
    }

    /// <summary>
    /// Upward movement only, strictly more than 40: a rise of exactly 40 is false here, while the
    /// instance OverDragDistance counts it as over.
    /// </summary>
    public static bool IsOverDragDistanceInHand(InputMgr inputMgr) {
        return (inputMgr.GetPos().y - inputMgr.GetFirstPos().y > 40f);
    }

    public static bool IsOverDragDistanceInPlay(InputMgr inputMgr) {
        // Movement on either axis and in either direction counts; a horizontal move of -50 is
        // enough even with no vertical movement.
        return Mathf.Abs(inputMgr.GetPos().y - inputMgr.GetFirstPos().y) > 40f || Mathf.Abs(inputMgr.GetPos().x - inputMgr.GetFirstPos().x) > 40f;
    }
    #endregion
}
