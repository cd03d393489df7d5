/*
 * Handles dragging the player's own unit, from touch start until it is released onto an enemy
 * class or follower. The constructor takes the enemy class and in-play cards as targets, plus the
 * focus and unfocus effect callbacks. Update draws the drag arrow each frame. The events wired in
 * SetupTouchProcessorEvents lock on, show alerts and queue effects, then finally call
 * DragToAttack, which checks AttackTargetSelectable and HasGuardEnemy before asking OperateMgr for
 * the attack. AttackSelectControl is the shared attack-mode state: it is registered at touch start
 * and cancelled on every path that ends without an attack.
 */
using System;
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Touch
{
    public class AttackTargetSelectTouchProcessor : CardTouchProcessorBase
    {

        /// <summary>
        /// Attack-mode display taken from the player view. Every exit path cancels it so the
        /// initiator and target marks do not stay on screen.
        /// </summary>
        private readonly AttackSelectControl _attackSelectControl;
        private readonly BattlePlayerView _battlePlayerView;
        /// <summary>
        /// Runs when a valid target is focused and receives the attacker and the target. The
        /// unfocus callback runs when focus is lost or an attack starts.
        /// </summary>
        private readonly Func<BattleCardBase, BattleCardBase, VfxBase> _onFocusAttackTarget;
        private readonly Func<VfxBase> _onUnfocusAttackTarget;
        // where the focus effects play (the battle's own manager unless a prediction manager is given)
        private readonly VfxMgr _focusVfxMgr;

        //攻撃出来なかった時に攻撃処理を止める
        public bool stopAttack = false;

        public AttackTargetSelectTouchProcessor(
            BattleMgrBase battleMgr,
            BattleCardBase touchCard,
            InputMgr inputMgr,
            Func<BattleCardBase, BattleCardBase, VfxBase> onFocusAttackTarget,
            Func<VfxBase> onUnfocusAttackTarget
        )
            : base(battleMgr, touchCard, inputMgr)
        {
            // Only the enemy's class and in-play cards can be focused; the player's own cards are
            // not in this list.
            _targetCards = battleMgr.BattleEnemy.ClassAndInPlayCardList;

            _battlePlayerView = _battlePlayer.PlayerBattleView;

            _onFocusAttackTarget = onFocusAttackTarget;
            _onUnfocusAttackTarget = onUnfocusAttackTarget;

            _attackSelectControl = _battlePlayerView.AttackSelectControl;
            _focusVfxMgr = battleMgr.VfxMgr;
        }

        public AttackTargetSelectTouchProcessor(BattleMgrBase battleMgr, BattleCardBase touchCard, InputMgr inputMgr, VfxMgr predictionVfxMgr,
            Func<BattleCardBase, BattleCardBase, VfxBase> onFocusAttackTarget, Func<VfxBase> onUnfocusAttackTarget)
            : this(battleMgr, touchCard, inputMgr, onFocusAttackTarget, onUnfocusAttackTarget)
        {
            _focusVfxMgr = predictionVfxMgr ?? battleMgr.VfxMgr;
        }

        public override VfxBase Update(float dt, Camera camera)
        {
            // 司令官からの攻撃相殺対策
            if (!_battlePlayer.IsSelfTurn)
            {
                // When the turn is not the player's, focus is dropped and stopAttack is set.
                // Nothing in this class sets it back to false, so CheckIsEnd ends this drag and
                // OnSelectTarget does nothing for the rest of it.
                _lastFocusedObject = null;
                stopAttack = true;
                return NullVfx.GetInstance();
            }


            // The attack-mode display is refreshed every frame, before the eligibility check, even
            // when no arrow is drawn.
            _battlePlayer.BattleView.AttackSelectControl.Update();

            // ドラッグで攻撃状態を確認できる用処理追加
            if (_battleMgr.BattlePlayer.IsSelfTurn
                && _firstTouchCard.IsOnField
                && _firstTouchCard.Attackable
                && _firstTouchCard.IsPlayer
                && _firstTouchCard.AreCanAttackConditionsFulfilled)
            {
                // The arrow is drawn only for the player's attack-ready unit on the field. The
                // cursor is unprojected at depth 2: a cursor at screen (400, 300) becomes the
                // world point for (400, 300, 2).
                Vector3 position = Input.mousePosition;
                Vector3 pos = new Vector3(position.x, position.y, 2);
                Vector3 pos_world = camera.ScreenToWorldPoint(pos);
                _battlePlayer.PlayerBattleView.DragArrow(_battleMgr, _battleMgr._attackArrowHead, pos_world);
            }
            return base.Update(dt, camera);
        }

        //! 攻撃対象選択可否チェック
        /*
         * - フィールドにいない -> OK
         * - アンタッチャブル -> NG
         * - 自分がクラスにアタックで、相手がクラスの時
         *    - ガード持ちのでない -> OK
         *    - 疲労持ち/初回ターン不可のクラス -> NG
         *    - 通常のクラス -> OK
         * - クラス以外の時
         *    - ガード持ちでない -> OK
         *    - ガード持ちが相手フィールドに存在する -> NG
         */
        private bool AttackTargetSelectable(BattleCardBase attackCard, BattleCardBase targetCard)
        {
            // Works out a single alert type, and the target is selectable only if it stays None.
            // For example, a non-quick attacker in its first turn aimed at the enemy class with no
            // guard in play gets EvoButDrunk and false. With a guard follower present, the class
            // or any non-guard target gets GuardExisted.
            var selectable = false;
            var isClass = false;
            var alertType = PanelMgr.BattleAlertType.None;

            if (!targetCard.AreCanBeAttackedConditionsFulfilled)
            {
                // A target that fails its own can-be-attacked conditions is rejected at once, with
                // no alert.
                return false;
            }


            if (targetCard.IsOnField)
            {
                // ★staticキャラ（フリーズ）特殊処理
                if (targetCard.IsField || targetCard.CantBeFocusedAttack)
                {
                    // Field cards and cards that cannot be focused are refused before any guard
                    // check, and isClass stays false for their alert.
                    alertType = PanelMgr.BattleAlertType.CannotAttack;
                    isClass = false;
                }
                else
                {
                    isClass = targetCard.IsClass;

                    // ガード時
                    bool hasGuard = HasGuardEnemy(attackCard, _battleMgr.BattleEnemy);
                    if (hasGuard)
                    {
                        // With a guard present only a guard follower passes; the class is refused
                        // even when it has guard.
                        if (isClass || !targetCard.IsGuard)
                        {
                            alertType = PanelMgr.BattleAlertType.GuardExisted;
                        }
                    }
                    else if (isClass)
                    {
                        // Quick is checked first, so a quick attacker may hit the class even in
                        // its first turn or when IsCantAttackClass is set.
                        if (attackCard.IsQuick)
                        {
                            alertType = PanelMgr.BattleAlertType.None;
                        }
                        else if (attackCard.IsFirstTurn)
                        {
                            alertType = PanelMgr.BattleAlertType.EvoButDrunk;
                        }
                        else if (attackCard.IsCantAttackClass)
                        {
                            alertType = PanelMgr.BattleAlertType.CannotAttackClass;
                        }
                    }
                }

                if (alertType == PanelMgr.BattleAlertType.None)
                {
                    selectable = true;
                }
                else
                {
                    selectable = false;
                    // The alert is shown only while the press is still held, so the same check run
                    // on release stays silent.
                    if (_inputMgr.IsPress())
                        _battlePlayerView.ShowAlert(alertType, isClass);
                }
            }
            else
            {
                // A target off the field is rejected with no alert.
                selectable = false;
            }

            return selectable;
        }

        //! ガード有無チェック
        private bool HasGuardEnemy(BattleCardBase attackCard, BattlePlayerBase battleEnemy)
        {
            // ガード無視チェック
            if (attackCard.IsIgnoreGuard)
                return false;

            // Only in-play cards count, not the class, and a guard that cannot be focused does not
            // block attacks. IsIgnoreGuard on the attacker skips the whole check.
            foreach (BattleCardBase card in battleEnemy.InPlayCards)
            {
                if (card.IsGuard && !card.CantBeFocusedAttack)
                    return true;
            }
            return false;
        }

        //! 対象先選択処理
        /*
         * - 選択した対象が選択出来る時はその結果として攻撃のアクション処理を作成して返す
         * - 選択した対象が選択出来ない時は何も行わない
         * - 攻撃対象が null 、または参照できない場合は必ず攻撃選択のキャンセル処理を行う
         */
        private bool DragToAttack(BattleCardBase targetCard)
        {
            // NULLの場合のキャンセル処理
            if (targetCard == null)
            {
                // A null target still cancels attack mode so the arms do not stay on screen.
                _attackSelectControl.CancelAttackSelect(false, _battleMgr.BattleEnemy);
                return false;
            }

            // 移動可能な相手カードかどうか
            bool isMovable = false;

            // 自分のカードは移動できないように
            if (!targetCard.BattleCardView.CardInfo.IsPlayer)
            {
                if (!AttackTargetSelectable(_firstTouchCard, targetCard))
                {
                    isMovable = false;
                }
                else
                {
                    // No attack starts once the battle is in the RESULT state; isMovable stays
                    // false and the mode is cancelled below.
                    if (_battleMgr.GetState() != BattleMgrBase.STATE_TYPE.RESULT)
                    {
                        // エフェクトOFF処理の実行
                        _battleMgr.VfxMgr.RegisterSequentialVfx(
                            VfxResultEventExtension.GetAllFuncVfxResults(_onUnfocusAttackTarget));

                        // 攻撃状態を解除しておく
                        _attackSelectControl.CancelAttackSelect(true, _battleMgr.BattleEnemy);
                        
                        {
                            // The unfocus effects were queued just before this on the same
                            // sequential queue, so they play ahead of the attack effect. Attack
                            // mode is cancelled with true here, but with false on every failing
                            // path.
                            VfxBase attackVfx = _battleMgr.OperateMgr.Attack(_firstTouchCard, targetCard, true);
                            _battleMgr.VfxMgr.RegisterSequentialVfx(attackVfx);
                        }

                        // マウスがあったところに戻りたいかセレクトに戻りたいか要確認
                        // 問題ないのでセレクトに戻そう
                        _battlePlayerView.ReleaseLockOnTarget();

                        isMovable = true;
                    }
                }
            }
            else
            {
                // Dropping onto one of the player's own cards only resets the attacker's rotation,
                // then falls through to the cancel.
                _firstTouchCard.BattleCardView.Transform.localRotation = Quaternion.Euler(0, 0, 0);
            }

            // 移動できないならキャンセルしておく
            if (!isMovable)
            {
                _attackSelectControl.CancelAttackSelect(false, _battleMgr.BattleEnemy);
            }

            return isMovable;
        }


        //書かれている順に実行される
        protected override void SetupTouchProcessorEvents()
        {
            // 前に移動していたのを預かろうかと思ったが、前に移動していたところは毎回初期化されるから
            // わざわざ預からなくてもいい
            OnTouchStart += () =>
            {
                //attackArrow,effectの設定
                _battlePlayerView.DragArrowStart(_battleMgr, _firstTouchCard, _battleMgr._attackArrowHead);

                // 攻撃状態を表すアーム (攻撃側)
                _attackSelectControl.RegisterAttackInitiator(_firstTouchCard, _battleMgr.BattleEnemy);
            };

            // Lock-on is released first so only one target is marked at a time. A valid target
            // gets lock-on, the target arm and immediate focus effects. An invalid one only clears
            // the target arm, since the check has already shown its alert.
            OnFocusTarget += (targetCard) =>
            {
                if (targetCard != null)
                {
                    // 一旦前のを初期化しておく
                    _battlePlayerView.ReleaseLockOnTarget();


                    // 対象先選択中のキャラクターが移動できるか判断
                    if (AttackTargetSelectable(_firstTouchCard, targetCard))
                    {
                        // ターゲットの設定
                        _battlePlayerView.LockOnAttackTarget(_firstTouchCard, targetCard);

                        // 攻撃状態を表すアーム (攻撃対象側)
                        _attackSelectControl.RegisterAttackTarget(targetCard.BattleCardView);

                        // エフェクトON準備処理の実行
                        _focusVfxMgr.RegisterImmediateVfx(
                            VfxResultEventExtension.GetAllFuncVfxResults(_onFocusAttackTarget, _firstTouchCard,
                                targetCard));
                    }

                    // 移動ができないなら攻撃対象化処理は不要
                    else
                    {
                        // 攻撃状態を表すアーム (攻撃対象側) リリース
                        _attackSelectControl.RegisterAttackTarget(null);
                    }
                }
                else
                {
                    // 一旦前のを初期化しておく
                    _battlePlayerView.ReleaseLockOnTarget();

                    // アラート消去
                    _battlePlayerView.HideAlertDialogue();

                    // エフェクトOFF準備処理
                    _focusVfxMgr.RegisterImmediateVfx(
                        VfxResultEventExtension.GetAllFuncVfxResults(_onUnfocusAttackTarget));
                }

                return NullVfx.GetInstance();
            };

            // Unlike the immediate effects in OnFocusTarget, the unfocus effect goes on the
            // sequential queue and waits behind effects already queued.
            OnUnfocusTarget += (targetCard) =>
            {
                // ターゲットの解放
                _battlePlayerView.ReleaseLockOnTarget();

                // アラート消去
                _battlePlayerView.HideAlertDialogue();

                // 攻撃状態を表すアーム (攻撃対象側) リリース
                _attackSelectControl.RegisterAttackTarget(null);

                // エフェクトOFF準備処理
                _battleMgr.VfxMgr.RegisterSequentialVfx(
                    VfxResultEventExtension.GetAllFuncVfxResults(_onUnfocusAttackTarget));


                return NullVfx.GetInstance();
            };

            OnNotSelectTarget += (lastFocusedCard) =>
            {
                // Releasing on the dragged card itself without passing the drag distance counts as
                // a tap and opens its detail panel.
                if (lastFocusedCard == _firstTouchCard)
                {
                    if (!OldTouchControl.IsOverDragDistanceInPlay(_inputMgr))
                    {
                        _battlePlayerView.OpenDetailPanel(_battleMgr, _battleMgr.OperateMgr, lastFocusedCard, true);
                    }
                }

                // The arrow stop and the cancel run on every release with no target, whether or
                // not it was a tap.
                _battlePlayerView.DragArrowStop(_battleMgr);

                // 攻撃対象選択モードの解除処理
                _attackSelectControl.CancelAttackSelect(false, _battleMgr.BattleEnemy);
            };

            OnSelectTarget += (targetCard) =>
            {
                // ガード効果範囲内からカメラ移動した時の対策
                if (stopAttack)
                {
                    return NullVfx.GetInstance();
                }

                bool re = _battleMgr.BattlePlayer.IsSelfTurn;

                // A unit that can no longer be dragged gets no attack: the arrow is stopped and
                // the mode cancelled. Otherwise DragToAttack does its own cancel when the drop
                // fails, and the arrow is stopped after it.
                if (OldTouchControl.CanInPlayCardBeDragged(_firstTouchCard, _battleMgr.BattlePlayer))
                {
                    bool moveReturn = DragToAttack(targetCard);
                    _battlePlayerView.DragArrowStop(_battleMgr);
                }
                else
                {
                    _battlePlayerView.DragArrowStop(_battleMgr);
                    _attackSelectControl.CancelAttackSelect(false, _battleMgr.BattleEnemy);
                }

                return NullVfx.GetInstance();
            };
        }

        //! @override
        public override bool CheckIsEnd()
        {
            // The drag ends on release, or as soon as Update has set stopAttack.
            if (!_inputMgr.IsPress() || stopAttack)
            {
                return true;
            }

            return false;
        }
    }
}
