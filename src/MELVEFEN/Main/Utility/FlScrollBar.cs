/*
 * Drives a scroll bar whose thumb position is the paused time of a main motion and whose thumb
 * length is the paused time of a nested move motion, converting between that time and a value in
 * 0.._maxRange. SetRootMotionPath leads through SetOtherPath to CreateScrollBar, which finds both
 * motions, samples the thumb's world start and end points to pick a travel direction, and may wrap
 * a drag button whose callbacks re-pause the main motion from the pointer. Update runs a small
 * press state machine, then re-reads the value from the motion every frame. _isScrolling blocks
 * SetValue while a press or drag is held.
 */
using System;
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
    /// <summary>
    /// スクロールバー
    /// </summary>
    public class FlScrollBar : FlInputUIBase
    {
        /// <summary>
        /// スクロールバーの種類
        /// </summary>
        private enum ScrollBarTypes
        {
            /// <summary>
            /// None means no move motion was found. NormalBar has the move motion but no usable
            /// drag button. TochableBar also has a wired button, and only that type reacts to
            /// presses in Update_Loop_Loop.
            /// </summary>
            None,               //!< なし
            NormalBar,          //!< ノーマルのスクロールバー
            TochableBar,        //!< タッチ可能なスクロールバー
        }

        /// <summary>
        /// 状態
        /// </summary>
        public enum StateTypes
        {
            /// <summary>
            /// Each Init state lasts one Update: Update_Common_Start promotes it to its Loop
            /// counterpart before the state switch runs, so the switch only dispatches on Loop_Loop
            /// or DownLoop_Loop.
            /// </summary>
            Loop_Init,          //!< ループ開始
            Loop_Loop,          //!< ループ中
            DownLoop_Init,      //!< ボタンアクション入力開始
            DownLoop_Loop,      //!< ボタンアクション入力中
        }

        ///////////////
        // フィールド
        ///////////////
        private StateTypes _currentState;                   //!< 状態

        /// <summary>
        /// Chosen by CheckDirection from _startPosition and _endPosition; GetMotionPercent measures
        /// the pointer along the axis it names.
        /// </summary>
        private FlUIDirectionTypes _directionTypes;         //!< 動く向き
        private ScrollBarTypes _scrollBarType;              //!< スクロールバーの種類


        private string _moveMotionPath = string.Empty;      //!< バーが動くモーションのパス
        private string _moveButtonMotionPath = string.Empty;//!< バーを動かすボタンのモーションのパス

        /// <summary>
        /// Its paused time sets the thumb's length, and its parent object's transform is the point
        /// UpdateRangeValue samples as the thumb position.
        /// </summary>
        private FlMotion _moveMotion;                       //!< 動くバーモーション
        /// <summary>
        /// Null until a button motion is found; CreateScrollBar releases and then re-targets an
        /// existing button rather than creating a new one, and only Release nulls it.
        /// </summary>
        private FlButton _moveButton;                       //!< 動かすボタン

        /// <summary>
        /// Zero or less disables snapping; a positive count rounds normalized positions to the
        /// nearest multiple of 1/_stepCount.
        /// </summary>
        private int _stepCount;                             //!< ステップ数

        /// <summary>
        /// World positions of the thumb's parent object with both motions at time 0 and at full
        /// label length, refreshed by UpdateRangeValue.
        /// </summary>
        private Vector3 _startPosition = Vector3.zero;      //!< 始点の位置
        private Vector3 _endPosition = Vector3.zero;        //!< 終点の位置

        /// <summary>
        /// Kept within 0.._maxRange. UpdateValue re-derives it from the main motion time every
        /// frame, so it reflects the motion rather than the exact SetValue argument.
        /// </summary>
        private float _value = 50.0f;                       //!< 値
        /// <summary>
        /// Thumb size in the same units as _value; SetValue pauses the move motion at _range /
        /// _maxRange of its usable length.
        /// </summary>
        private float _range = 10.0f;                       //!< 動く範囲
        private float _maxRange = 100.0f;                   //!< 全体の大きさ

        /// <summary>
        /// Starts at an extreme sentinel so the first UpdateSlideBar call treats the root as moved
        /// and samples the end points.
        /// </summary>
        private Vector3 _prevRootObjectPosition = Vector3.one * float.MinValue; //!< 前回のルートオブジェクトの位置

        /// <summary>
        /// Raised by a press on the bar or by the drag button's loop callback and cleared when
        /// either ends; SetValue drops its call while this is true.
        /// </summary>
        private bool _isScrolling;                          //!< スクロール中

        ///////////////
        // プロパティ
        ///////////////

        /// <summary>
        /// ステップ数
        /// </summary>
        public int StepCount
        {
            get { return _stepCount; }
        }

        /// <summary>
        /// 値
        /// </summary>
        public float Value
        {
            get { return _value; }
        }

        /// <summary>
        /// 正規化値
        /// </summary>
        public float NormalizedValue
        {
            // Divides by the scrollable span _maxRange - _range rather than by _maxRange: with
            // _maxRange 100 and _range 10, a _value of 45 gives 0.5.
            get { return _value / (_maxRange - _range); }
        }

        /// <summary>
        /// 動く範囲
        /// </summary>
        public float Range
        {
            get { return _range; }
        }

        /// <summary>
        /// 最大値
        /// </summary>
        public float MaxRange
        {
            get { return _maxRange; }
        }

        /// <summary>
        /// 動くボタン
        /// </summary>
        public FlButton MoveButton { get { return _moveButton; } }

        ///////////
        // 外部アクセス

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FlScrollBar(FlRoot root, GameObject rootObject, Camera camera, string motionPath = "MOT_", string hitAreaObjectPath = "OBJ_hit", string moveMotionPath = "MOT_frm_scrollMove", string moveButtonMotionPath = "MOT_btn_scrollMove")
            : base(root, rootObject, camera, motionPath, hitAreaObjectPath)
        {
            this._title = "ScrollBar";
            this._logColor = FlLog.ColorTypes.Green;

            // Stored before Create runs; SetRootMotionPath reads these fields when it forwards to
            // SetOtherPath.
            this._moveMotionPath = moveMotionPath;
            this._moveButtonMotionPath = moveButtonMotionPath;

            this.Create();
        }

        /// <summary>
        /// ルートオブジェクトのモーションパスを設定する
        /// </summary>
        /// <param name="rootObject">ゲームオブジェクト</param>
        /// <param name="motionPath">モーションのパス</param>
        public override void SetRootMotionPath(GameObject rootObject, string motionPath)
        {
            // Runs first so that whatever it sets in _exist and _motion is in place for
            // SetOtherPath, which checks the former and searches under the latter.
            base.SetRootMotionPath(rootObject, motionPath);

            // その他のパス情報の設定
            this.SetOtherPath(this._moveMotionPath, this._moveButtonMotionPath);
        }

       

        /// <summary>
        /// 他のパスを設定する
        /// </summary>
        /// <param name="moveMotionPath">動くバーのモーションのパス</param>
        /// <param name="moveButtonPath">動かすボタンのモーションのパス</param>
        public void SetOtherPath(string moveMotionPath, string moveButtonPath)
        {
            // The paths are kept even when the bar does not exist, so a later SetRootMotionPath
            // retries with them.
            this._moveMotionPath = moveMotionPath;
            this._moveButtonMotionPath = moveButtonPath;

            if (this._exist == false)
            {
                // With no root the button is released but the reference is kept, so a later
                // CreateScrollBar re-targets the same object.
                if (this._moveButton != null)
                {
                    this._moveButton.Release();
                }
                return;
            }

            this.CreateScrollBar();
        }

        /// <summary>
        /// スクロールバーを作成する
        /// </summary>
        private void CreateScrollBar()
        {
            if (this._exist == false)
            {
                return;
            }

            // 解放
            if (this._moveButton != null)
            {
                this._moveButton.Release();
            }

            // Reset to None first so each early return below leaves a type matching what was
            // actually found.
            this._scrollBarType = ScrollBarTypes.None;

            // The move motion is searched under the main motion's object; without it the bar is
            // marked as not existing, which turns Update, SetValue and UpdateValue into no-ops.
            this._moveMotion = FlUtility.FindUI<FlMotion>(this._root, this._motion.GameObject, this._moveMotionPath, false);
            if (this._moveMotion == null)
            {
                this._exist = false;
                return;
            }

            this._scrollBarType = ScrollBarTypes.NormalBar;

            // Both motions get reset mode None and are stopped and paused at time 0, so from here
            // their paused time serves as the bar's position and thumb size.
            this._motion.SetResetModeType(FlMotion.ResetModeTypes.None);
            this._motion.SetMotionStop();
            this._motion.SetMotionPause(0);

            this._moveMotion.SetResetModeType(FlMotion.ResetModeTypes.None);
            this._moveMotion.SetMotionStop();
            this._moveMotion.SetMotionPause(0);

            // 動く向きを計算
            this.CheckDirection();
            this.SetLog("Direction is " + this._directionTypes);


            // ボタンがない場合は終了
            FlMotion buttonMotion = FlUtility.FindUI<FlMotion>(this._root, this._motion.GameObject, this._moveButtonMotionPath, false);
            // Without a button motion the bar stays NormalBar: it still shows its value but
            // ignores presses.
            if (buttonMotion == null)
            {
                return;
            }

            // Created only on the first successful pass; later passes re-target it below.
            if (this._moveButton == null)
            {
                this._moveButton = new FlButton(this._root, buttonMotion.GameObject, this._camera, this._moveButtonMotionPath, "OBJ_hit", FlButton.ButtonTypes.OutOn);
            }

            this._moveButton.SetRootMotionPath(buttonMotion.GameObject, this._moveButtonMotionPath);
            this._moveButton.SetHitAreaObjectPath("OBJ_hit");
            // If the button cannot resolve its motion or hit area, the type stays NormalBar and no
            // callbacks are attached.
            if (this._moveButton.Exist == false)
            {
                return;
            }

            // ボタンアクションループ時ループ再生をしない
            this._moveButton.SetEnableLoopMotionInDownLoop(false);

            this._moveButton.SetExclusiveAction(false);

            this._moveButton.SetContinuousInput(true);

            // ボタンアクションのコールバック登録
            this._moveButton.ActionDownInStart -= this.OnDownInMoveButton;
            this._moveButton.ActionDownInLoop -= this.OnDownLoopMoveButton;
            this._moveButton.ActionDownLoop -= this.OnDownLoopMoveButton;
            this._moveButton.ActionDownOutStart -= this.OnDownOutMoveButton;
            // Each handler was removed just above, so re-running CreateScrollBar on the reused
            // button leaves a single subscription per event instead of stacking duplicates.
            // OnDownLoopMoveButton is attached to both the down-in-loop and the down-loop events.
            this._moveButton.ActionDownInStart += this.OnDownInMoveButton;
            this._moveButton.ActionDownInLoop += this.OnDownLoopMoveButton;
            this._moveButton.ActionDownLoop += this.OnDownLoopMoveButton;
            this._moveButton.ActionDownOutStart += this.OnDownOutMoveButton;

            // Reached only when the button exists and is wired, which enables press handling in
            // Update_Loop_Loop.
            this._scrollBarType = ScrollBarTypes.TochableBar;
        }

        /// <summary>
        /// Listener hooks fired through ExecuteAction both by the drag button handlers and by the
        /// bar's own press states, so a drag on the thumb and a tap on the track report through the
        /// same three actions.
        /// </summary>
        public System.Action ActionDownIn { get; set; }
        public System.Action ActionDownLoop { get; set; }
        public System.Action ActionDownOut { get; set; }

        /// <summary>
        /// ボタンアクションのコールバック
        /// </summary>
        private void OnDownInMoveButton()
        {
            // コールバック
            this.ExecuteAction(this.ActionDownIn, true);
            this.SetLog("ActionButtonDownIn");
        }
        private void OnDownLoopMoveButton()
        {
            // Raised before ActionDownLoop fires, so a SetValue call made from that callback is
            // ignored during the drag.
            this._isScrolling = true;

            // コールバック
            this.ExecuteAction(this.ActionDownLoop, false);

            // ボタンの位置から現在の位置割合を取得
            Vector3 worldPosition = this._moveButton.Input.GetWorldPosition(this._camera);
            // The pointer is projected onto the travel axis as a 0..1 fraction, snapped to steps.
            // The usable time then excludes one frame and the move motion's current time,
            // mirroring the cap on motionPercent in SetValue so the thumb's far end stops at the
            // track end.
            float percent = this.GetMotionPercent(worldPosition);

            // 座標から動くバーの場所を決定
            // ボタンは動かなす
            this._motion.SetMotionPause(percent * (this._motion.CurrentLabelTimeLength - this._motion.Root.Parameter.OneFrameTime - this._moveMotion.CurrentLabelTime));
        }
        private void OnDownOutMoveButton()
        {
            // Clearing the flag lets SetValue take effect again once the drag ends.
            this._isScrolling = false;

            // コールバック
            this.ExecuteAction(this.ActionDownOut, true);
            this.SetLog("ActionButtonDownOut");
        }

        /// <summary>
        /// 動く向きを計算する
        /// </summary>
        private void CheckDirection()
        {
            if (this._exist == false)
            {
                return;
            }

            // Samples fresh end points first, since the direction is derived only from them.
            this.UpdateRangeValue();

            Vector3 vec = this._endPosition - this._startPosition;
            // dot is the cosine between the travel vector and world right; strictly between -0.5
            // and 0.5 (more than 60 degrees from horizontal) counts as vertical. Example: travel
            // (0, -3, 0) gives dot 0 and end.y below start.y, so TopToButtom. A zero travel vector
            // normalizes to zero in Unity, gives dot 0 and also lands on TopToButtom.
            float dot = Vector3.Dot(Vector3.right, vec.normalized);
            if (dot < 0.5f && dot > -0.5f)
            {
                if (this._endPosition.y > this._startPosition.y)
                {
                    this._directionTypes = FlUIDirectionTypes.BottomToTop;
                }
                else
                {
                    this._directionTypes = FlUIDirectionTypes.TopToButtom;
                }
            }
            else
            {
                if (this._endPosition.x > this._startPosition.x)
                {
                    this._directionTypes = FlUIDirectionTypes.LeftToRight;
                }
                else
                {
                    this._directionTypes = FlUIDirectionTypes.RightToLeft;
                }
            }
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        override public void Release()
        {
            // A bar that does not exist skips both the base release and the button release.
            if (this._exist == false)
            {
                return;
            }

            base.Release();

            // 解放
            if (this._moveButton != null)
            {
                this._moveButton.Release();
                // Nulled so a later CreateScrollBar builds a fresh button instead of re-targeting
                // the released one.
                this._moveButton = null;
            }

            this._scrollBarType = ScrollBarTypes.None;
        }

        /// <summary>
        /// 座標からバーの場所を返す
        /// </summary>
        /// <param name="worldPosition">ワールド座標</param>
        /// <returns>割合</returns>
        private float GetMotionPercent(Vector3 worldPosition)
        {
            // aa is the pointer's distance from the start point and bb the full track length, both
            // signed to be positive in the direction of travel.
            float aa = 0.0f;
            float bb = 0.0f;

            if (this._directionTypes == FlUIDirectionTypes.TopToButtom)
            {
                bb = this._startPosition.y - this._endPosition.y;
                aa = this._startPosition.y - worldPosition.y;
            }
            else if (this._directionTypes == FlUIDirectionTypes.BottomToTop)
            {
                bb = this._endPosition.y - this._startPosition.y;
                aa = worldPosition.y - this._startPosition.y;
            }
            else if (this._directionTypes == FlUIDirectionTypes.LeftToRight)
            {
                bb = this._endPosition.x - this._startPosition.x;
                aa = worldPosition.x - this._startPosition.x;
            }
            else if (this._directionTypes == FlUIDirectionTypes.RightToLeft)
            {
                bb = this._startPosition.x - this._endPosition.x;
                aa = this._startPosition.x - worldPosition.x;
            }

            // A zero-length track, or a direction that none of the four branches matches, returns
            // 0 instead of dividing by zero.
            if (bb == 0.0f)
            {
                return 0.0f;
            }

            // Positions before the start give 0 and past the end give 1, so the fraction is within
            // 0..1 before snapping.
            if (aa < 0.0f)
            {
                return 0.0f;
            }

            if (aa > bb)
            {
                return 1.0f;
            }

            float percent = aa / bb;

            // ステップを考慮する
            if (this._stepCount > 0)
            {
                // Rounds to the nearest multiple of 1/_stepCount. With _stepCount 4 (rate 0.25):
                // percent 0.4 gives mod 0.15, above 0.125, so it rises to 0.5; percent 0.3 gives
                // mod 0.05, so it falls to 0.25.
                float rate = 1.0f / this._stepCount;
                float mod = percent % rate;
                if (mod > rate * 0.5f)
                {
                    percent += rate - mod;
                }
                else
                {
                    percent -= mod;
                }
            }

            return percent;
        }

        //////////
        // ステップ数を設定する
        public void SetStepCount(int stepCount)
        {
            // Re-applies the current value so it snaps to the new step grid at once, unless a
            // press is in progress.
            this._stepCount = stepCount;
            this.SetValue(this._value);
        }

        /// <summary>
        /// 動く範囲を設定する
        /// </summary>
        /// <param name="range">動く範囲の大きさ</param>
        /// <param name="maxRange">全体の大きさ</param>
        public void SetRange(float range, float maxRange)
        {
            // _maxRange is kept non-negative and _range non-negative and at most maxRange, then
            // the current value is re-applied so both motions reflect the new sizes.
            this._maxRange = FlCommon.LimitValue(maxRange, 0.0f, float.MaxValue);
            this._range = FlCommon.LimitValue(range, 0.0f, maxRange);
            this.SetValue(this._value);
        }

        //////////
        // 値を設定する
        public void SetValue(float value)
        {
            // 動かしている場合は設定できない
            if (this._isScrolling == true)
            {
                // The call is dropped, not deferred; the value passed is lost.
                return;
            }

            // Stored before the existence check, so the value is remembered even when the bar has
            // no motions.
            this._value = FlCommon.LimitValue(value, 0.0f, this._maxRange);

            if (this._exist == false)
            {
                return;
            }

            // 正規化
            float percent = this._value / (this._maxRange - this._range);

            // ステップを考慮する
            if (this._stepCount > 0)
            {
                // Same rounding as GetMotionPercent, in the scrollable span. With _maxRange 100,
                // _range 10, _stepCount 3 and value 40: percent 0.444, rate 0.333, mod 0.111 is
                // not above 0.167, so percent becomes 0.333 and _value 30.
                float rate = 1.0f / this._stepCount;
                float mod = percent % rate;
                if (mod > rate * 0.5f)
                {
                    percent += rate - mod;
                }
                else
                {
                    percent -= mod;
                }

                this._value = percent * (this._maxRange - this._range);
            }

            float motionPercent = 0.0f;
            // Keeps the move motion's full label length only when _range and _maxRange are both
            // zero; otherwise it is replaced by the thumb fraction below.
            float buttonMotionPercent = this._moveMotion.CurrentLabelTimeLength; // 最大値

            // ラベルの時間計算
            if (this._range + this._maxRange > 0.0f)
            {
                // With _maxRange 100, _range 10 and _value 30: motionPercent 0.3 and
                // buttonMotionPercent 0.1, so the main motion pauses at 30% and the move motion at
                // 10% of their usable lengths.
                motionPercent = this._value / this._maxRange;
                buttonMotionPercent = this._range / this._maxRange;
                // Caps the thumb's start at 1 minus the thumb fraction: with _range 10 of 100 and
                // _value 100, motionPercent becomes 0.9.
                motionPercent = Mathf.Min(1.0f - buttonMotionPercent, motionPercent);
                motionPercent = Mathf.Max(0.0f, motionPercent);
            }

            // 値をモーションに反映
            this._motion.SetMotionPause(motionPercent * (this._motion.CurrentLabelTimeLength - this._root.Parameter.OneFrameTime));
            this._moveMotion.SetMotionPause(buttonMotionPercent * (this._moveMotion.CurrentLabelTimeLength - this._root.Parameter.OneFrameTime));

            // 値の更新
            this.UpdateValue();
        }

        /// <summary>
        /// 正規化値を設定する
        /// </summary>
        /// <param name="value"></param>
        public void SetNormalizedValue(float value)
        {
            // Maps 0..1 onto the scrollable span: 0.5 with _maxRange 100 and _range 10 asks
            // SetValue for 45.
            FlCommon.LimitValue(ref value, 0.0f, 1.0f);
            float newValue = value * (this._maxRange - this._range);
            this.SetValue(newValue);
        }

        //////////
        // 有効フラグを設定
        public override void SetEnable(bool enable)
        {
            // The base flag is set even when the bar does not exist; only the forwarding to the
            // button is skipped.
            base.SetEnable(enable);

            if (this._exist == false)
            {
                return;
            }

            if (this._moveButton != null)
            {
                this._moveButton.SetEnable(enable);
            }
        }

        //////////
        // 更新
        public override void Update(bool update = true)
        {
            if (this._exist == false)
            {
                return;
            }

            if (this._enable == false)
            {
                return;
            }

            // 基底クラス
            base.Update(update);


            // マニュアル更新がONの場合はタッチボタンの更新
            if (FlMonoSingleton<FlInputManager>.Instance.EnableUIManualUpdate == true)
            {
                if (this._moveButton != null)
                {
                    this._moveButton.Update(update);
                }
            }

            // Per frame: promote Init states, run the current Loop state, then re-sample and
            // re-read the value in Update_Common_End, so a state entered during this frame does
            // its loop work from the next frame on.
            this.Update_Common_Start();

            switch(this._currentState)
            {
                case StateTypes.Loop_Loop: this.Update_Loop_Loop(); break;
                case StateTypes.DownLoop_Loop: this.Update_DownLoop_Loop(); break;
            }

            this.Update_Common_End();
        }

        /// <summary>
        /// 状態 共通 更新開始
        /// </summary>
        private void Update_Common_Start()
        {
            switch(this._currentState)
            {
                case StateTypes.Loop_Init: this._currentState = StateTypes.Loop_Loop; break;
                case StateTypes.DownLoop_Init: this._currentState = StateTypes.DownLoop_Loop; break;
            }
        }

        /// <summary>
        /// 状態 ループ・ループ開始
        /// </summary>
        private void Update_Loop_Init()
        {
            // Ends a press on the track: turns the button's down-loop selection back off and
            // clears _isScrolling so SetValue works again before ActionDownOut fires.
            this._currentState = StateTypes.Loop_Init;
            this._moveButton.SetEnableDownLoopSelection(false);
            this._isScrolling = false;

            // コールバック
            this.ExecuteAction(this.ActionDownOut, true);
            this.SetLog("ActionDownOut");
        }

        /// <summary>
        /// 状態　ループ・ループ
        /// </summary>
        private void Update_Loop_Loop()
        {
            // A NormalBar only displays its value and never enters the press states.
            if (this._scrollBarType != ScrollBarTypes.TochableBar)
            {
                return;
            }

            if (this.IsDown() == true || this.IsDownIn() == true)
            {
                this.Update_DownLoop_Init();
            }
        }

        /// <summary>
        /// 状態 ボタンアクション入力中・開始
        /// </summary>
        private void Update_DownLoop_Init()
        {
            this._currentState = StateTypes.DownLoop_Init;
            // Down-loop selection on the button is switched on for the length of the press;
            // Update_Loop_Init switches it off.
            this._moveButton.SetEnableDownLoopSelection(true);

            // タップ位置から現在の位置割合を取得
            Vector3 worldPosition = this._input.GetStartWorldPosition(this._camera);
            // Uses the point where the press started, so the thumb jumps to the tapped spot once
            // per press, with the same usable-time reduction as the drag handler.
            float percent = this.GetMotionPercent(worldPosition);

            // 座標から動くバーの場所を決定
            // ボタンは動かなす
            this._motion.SetMotionPause(percent * (this._motion.CurrentLabelTimeLength - this._motion.Root.Parameter.OneFrameTime - this._moveMotion.CurrentLabelTime));

            // 値の更新
            this.UpdateValue();
            // Raised after UpdateValue and before ActionDownIn fires, so listeners read the
            // jumped-to value and any SetValue they make is ignored.
            this._isScrolling = true;

            // コールバック
            this.ExecuteAction(this.ActionDownIn, true);
            this.SetLog("ActionDownIn");
        }

        /// <summary>
        /// 状態 ボタンアクション入力中・ループ
        /// </summary>
        private void Update_DownLoop_Loop()
        {
            // コールバック
            this.ExecuteAction(this.ActionDownLoop, true);
            this.SetLog("ActionDownLoop");

            // ActionDownLoop fires on every frame of the hold, including the last; once the input
            // reports NotDownLoop the bar returns to idle through Update_Loop_Init.
            if (this.IsDownLoop() == FlInput.DownLoopTypes.NotDownLoop)
            {
                this.Update_Loop_Init();
            }
        }

        /// <summary>
        /// 状態 共通 終了
        /// </summary>
        private void Update_Common_End()
        {
            this.UpdateSlideBar();
        }

        /// <summary>
        /// スライドバーの更新
        /// </summary>
        private void UpdateSlideBar()
        {
            // 移動値の取得
            if (this._rootObject.transform.position != this._prevRootObjectPosition)
            {
                // The end points are re-sampled only when the root object moved, since sampling
                // scrubs both motions; the value is re-read every frame.
                this.UpdateRangeValue();
            }

            this.UpdateValue();

            // 情報更新
            this._prevRootObjectPosition = this._rootObject.transform.position;
        }

        /// <summary>
        /// モーションから動く距離を計算する
        /// </summary>
        private void UpdateRangeValue()
        {
            if (this._exist == false)
            {
                return;
            }

            // 現在値の保存
            float nowValue = this._motion.CurrentLabelTime;
            // Both times are saved because the sampling below scrubs both motions to their ends;
            // restoring them leaves the visible bar as it was.
            float nowValue2 = this._moveMotion.CurrentLabelTime;

            // 最小値
            this._motion.SetMotionPause(0);
            this._moveMotion.SetMotionPause(0);
            // Start is sampled with both motions at time 0 and end with both at their full label
            // length, each from the move motion's parent object.
            this._startPosition = this._moveMotion.ParentObject.GameObject.transform.position;

            // 最大値
            this._motion.SetMotionPause(this._motion.CurrentLabelTimeLength);
            this._moveMotion.SetMotionPause(this._moveMotion.CurrentLabelTimeLength);
            this._endPosition = this._moveMotion.ParentObject.GameObject.transform.position;

            // 復元
            this._motion.SetMotionPause(nowValue);
            this._moveMotion.SetMotionPause(nowValue2);
        }

        /// <summary>
        /// 値の更新
        /// </summary>
        private void UpdateValue()
        {
            if (this._exist == false)
            {
                return;
            }

            // メインラベルから値を取得
            this._value = this._motion.CurrentLabelTime / (this._motion.CurrentLabelTimeLength - this._motion.Root.Parameter.OneFrameTime) * this._maxRange;

            // Reverses SetValue's pause: time divided by (label length minus one frame), times
            // _maxRange. A main motion at 30% of that length reads back as 30 with _maxRange 100;
            // the clamp catches times past the reduced length.
            FlCommon.LimitValue(ref this._value, 0.0f, this._maxRange);
        }
    }
}
