/*
 * Drives a slide bar whose knob position is the paused time of the main motion, mapped linearly
 * onto _minValue.._maxValue. SetRootMotionPath forwards to SetOtherPath and CreateSlideBar, which
 * wraps the knob motion in an FlButton, marks the bar as existing only when that button is usable,
 * and samples the knob's world start and end points to pick a travel direction. Update runs a
 * press state machine in which a press jumps the knob to where it started, while the button's
 * down-loop callback follows the pointer; every frame ends by re-reading the value from the
 * motion.
 */
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
    /// <summary>
    /// スライドバー用クラス
    /// </summary>
    public class FlSlideBar : FlInputUIBase
    {
        /// <summary>
        /// 状態
        /// </summary>
        public enum StateTypes
        {
            /// <summary>
            /// Update_Common_Start promotes each Init state to its Loop counterpart at the start of
            /// the following Update, so an Init state lasts one frame.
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
        /// Set by CheckDirection; GetMotionPercent measures the pointer along the axis it names.
        /// </summary>
        private FlUIDirectionTypes _directionTypes;         //!< 動く向き

        private string _moveButtonMotionPath = string.Empty;//!< バーを動かすボタンのモーションのパス
        /// <summary>
        /// Null until CreateSlideBar finds the knob motion; without a usable button the bar is
        /// marked as not existing.
        /// </summary>
        private FlButton _moveButton;                       //!< 動かすボタン

        /// <summary>
        /// Lower bound of the value range; SetRange keeps it at or below _maxValue.
        /// </summary>
        private float _minValue;                            //!< 最小値

        /// <summary>
        /// Positive counts round the normalized knob position to the nearest multiple of
        /// 1/_stepCount; zero or less disables snapping.
        /// </summary>
        private int _stepCount;                             //!< ステップ数

        /// <summary>
        /// World positions of the knob's motion object with the main motion at time 0 and at full
        /// label length, set by UpdateRangeValue.
        /// </summary>
        private Vector3 _startPosition = Vector3.zero;      //!< 始点の位置
        private Vector3 _endPosition = Vector3.zero;        //!< 終点の位置

        /// <summary>
        /// UpdateValue re-derives this from the main motion time every frame, so between SetValue
        /// calls it follows the motion.
        /// </summary>
        private float _currentValue = 5.0f;                 //!< 値
        private float _maxValue = 10.0f;                    //!< 最大値

        /// <summary>
        /// Extreme sentinel so the first UpdateSlideBar treats the root as moved; Reset swaps in
        /// the opposite extreme for the same purpose.
        /// </summary>
        private Vector3 _prevRootObjectPosition = Vector3.one * float.MinValue; //!< 前回のルートオブジェクトの位置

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
        /// 現在値
        /// </summary>
        public float CurrentValue
        {
            get { return _currentValue; }
        }

        /// <summary>
        /// 最小値
        /// </summary>
        public float MinValue
        {
            get { return _minValue; }
        }

        /// <summary>
        /// 最大値
        /// </summary>
        public float MaxValue
        {
            get { return _maxValue; }
        }

        /// <summary>
        /// 動くボタン
        /// </summary>
        public FlButton MoveButton { get { return this._moveButton; } }

        ///////////
        // 外部アクセス

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="root">ルート</param>
        /// <param name="rootObject">ゲームオブジェクト</param>
        /// <param name="motionPath">このインスタンスが制御するモーションのパス</param>
        public FlSlideBar(FlRoot root, GameObject rootObject, Camera camera, string motionPath = "MOT_", string hitAreaObjectPath = "OBJ_hit", string moveButtonMotionPath = "MOT_btn_slideMove")
            : base(root, rootObject, camera, motionPath, hitAreaObjectPath)
        {
            this._title = "SlideBar";
            this._logColor = FlLog.ColorTypes.Cyan;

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
            base.SetRootMotionPath(rootObject, motionPath);

            // その他のパス情報の設定
            this.SetOtherPath(this._moveButtonMotionPath);
        }

        /// <summary>
        /// 他のパスを設定する
        /// </summary>
        /// <param name="barButtonMotionPath">モーションのパス</param>
        public void SetOtherPath(string barButtonMotionPath)
        {
            this._moveButtonMotionPath = barButtonMotionPath;

            // Existence here depends on the button: CreateSlideBar clears _exist and sets it again
            // only after the button is wired.
            if (this._exist == false)
            {
                if (this._moveButton != null)
                {
                    this._moveButton.Release();
                }
                return;
            }

            this.CreateSlideBar();
        }

        /// <summary>
        /// スライドバーを作成する
        /// </summary>
        private void CreateSlideBar()
        {
            if (this._exist == false)
            {
                return;
            }

            // Cleared first so any early return below leaves the bar not existing, which makes
            // Update and SetValue no-ops and makes SetEnable skip the button until a later call
            // succeeds.
            this._exist = false;

            // 解放
            if (this._moveButton != null)
            {
                this._moveButton.Release();
            }

            // ボタンがない場合は終了
            FlMotion buttonMotion = FlUtility.FindUI<FlMotion>(this._root, this._rootObject, this._moveButtonMotionPath, false);
            // The knob motion is searched directly under the root object.
            if (buttonMotion == null)
            {
                return;
            }

            // Created on the first successful pass and re-targeted on later ones.
            if (this._moveButton == null)
            {
                this._moveButton = new FlButton(this._root, buttonMotion.GameObject, this._camera, this._moveButtonMotionPath, "OBJ_hit", FlButton.ButtonTypes.OutOn);
            }

            this._moveButton.SetRootMotionPath(buttonMotion.GameObject, this._moveButtonMotionPath);
            this._moveButton.SetHitAreaObjectPath("OBJ_hit");
            if (this._moveButton.Exist == false)
            {
                return;
            }

            // ボタンアクションループ時ループ再生をしない
            this._moveButton.SetEnableLoopMotionInDownLoop(false);

            // ボタンアクションのコールバック登録
            this._moveButton.ActionDownLoop -= this.OnDownLoopSliderButton;
            // Removing first keeps a single subscription when CreateSlideBar runs again on the
            // same button. Only the down-loop event is handled here; press start and release go
            // through the state machine in Update.
            this._moveButton.ActionDownLoop += this.OnDownLoopSliderButton;

            // Set back before CheckDirection, which samples positions only when _exist is true and
            // reads _moveButton.Motion.
            this._exist = true;

            // 動く向きを計算
            this.CheckDirection();
            this.SetLog("Direction is " + this._directionTypes);
        }

        /// <summary>
        /// ボタンアクションのコールバック
        /// </summary>
        private void OnDownLoopSliderButton()
        {
            // ボタンの位置から現在の位置割合を取得
            Vector3 worldPosition = this._moveButton.Input.GetWorldPosition(this._camera);
            // Pauses the main motion at percent times (1 minus one frame time); UpdateValue
            // divides by the same factor, so percent 0.5 reads back as the midpoint of
            // _minValue.._maxValue.
            float percent = this.GetMotionPercent(worldPosition);

            // 座標から動くバーの場所を決定
            // ボタンは動かなす
            this._motion.SetMotionPause(percent * (1.0f - this._motion.Root.Parameter.OneFrameTime));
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

            this.UpdateRangeValue();

            Vector3 vec = this._endPosition - this._startPosition;
            // Cosine with world right; values strictly between -0.5 and 0.5 count as vertical.
            // Example: travel (4, 1, 0) normalizes to a dot of about 0.97, so it is horizontal,
            // and end.x above start.x gives LeftToRight.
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
        /// スライドバーの更新
        /// </summary>
        private void UpdateSlideBar()
        {
            // 移動値の取得
            if (this._rootObject.transform.position != this._prevRootObjectPosition)
            {
                // The end points are re-sampled only after the root object moved, since sampling
                // scrubs the main motion; the value is re-read every frame.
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

            // 最小値
            this._motion.SetMotionPause(0);
            // The knob's object is read with the main motion at 0 and then at full label length;
            // the saved time is restored afterwards so the visible knob does not move.
            this._startPosition = this._moveButton.Motion.GameObject.transform.position;

            // 最大値
            this._motion.SetMotionPause(this._motion.CurrentLabelTimeLength);
            this._endPosition = this._moveButton.Motion.GameObject.transform.position;

            // 復元
            this._motion.SetMotionPause(nowValue);
        }

        /// <summary>
        /// 値の更新
        /// </summary>
        private void UpdateValue()
        {
            // The value is main-motion time over (1 minus one frame time), scaled onto the range:
            // with min 0, max 10 and the time at 30% of that span, the value is 3.
            if (this._exist == false)
            {
                return;
            }

            // メインラベルから値を取得
            this._currentValue = (this._motion.CurrentLabelTime / (1.0f - this._motion.Root.Parameter.OneFrameTime)) * (this._maxValue - this._minValue) + this._minValue;
        }

        /// <summary>
        /// ステップ数を設定する
        /// </summary>
        /// <param name="stepCount">ステップ数</param>
        public void SetStepCount(int stepCount)
        {
            // Re-applies the current value so it snaps to the new grid; nothing is re-applied
            // while the bar does not exist.
            this._stepCount = stepCount;
            this.SetValue(this._currentValue);
        }

        /// <summary>
        /// 最大値を設定する
        /// </summary>
        /// <param name="minValue">最小値</param>
        /// <param name="maxValue">最大値</param>
        public void SetRange(float minValue, float maxValue)
        {
            this._maxValue = maxValue;
            // A minimum above the maximum is lowered to equal it, an empty range that SetValue
            // handles by pausing the knob at 0.
            this._minValue = FlCommon.LimitValue(minValue, float.MinValue, this._maxValue);
            this.SetValue(this._currentValue);
        }

        /// <summary>
        /// 値を設定する
        /// </summary>
        /// <param name="value"></param>
        public void SetValue(float value)
        {
            // Unlike the scroll bar, nothing is stored when the bar does not exist.
            if (this._exist == false)
            {
                return;
            }

            this._currentValue = FlCommon.LimitValue(value, this._minValue, this._maxValue);

            // An empty range pins the knob at the start and avoids dividing by zero below;
            // _currentValue keeps the clamped value without an UpdateValue call.
            if(this._maxValue <= this._minValue)
            {
                this._motion.SetMotionPause(0);
                return;
            }

            // 正規化
            float percent = (this._currentValue - this._minValue) / (this._maxValue - this._minValue);

            // ステップを考慮する
            if (this._stepCount > 0)
            {
                // Example with min 0, max 10, _stepCount 5 and value 7.5: percent 0.75, rate 0.2,
                // mod 0.15 is above 0.1, so percent rises to 0.8.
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

            // The clamp above keeps percent within 0..1, so only rounding can leave it outside;
            // these branches pause at the nearest end and skip UpdateValue, leaving _currentValue
            // at the clamped input until the next frame's UpdateValue.
            if (percent < 0.0f)
            {
                this._motion.SetMotionPause(0.0f);
                return;
            }

            if (percent > 1.0f)
            {
                this._motion.SetMotionPause(1.0f - this._motion.Root.Parameter.OneFrameTime);
                return;
            }

            // 値をモーションに反映
            this._motion.SetMotionPause(percent * (1.0f - this._motion.Root.Parameter.OneFrameTime));

            // 値の更新
            this.UpdateValue();
        }

        /// <summary>
        /// 有効フラグを設定
        /// </summary>
        /// <param name="enable">有効フラグ</param>
        public override void SetEnable(bool enable)
        {
            base.SetEnable(enable);

            if (this._exist == false)
            {
                return;
            }

            // No null check; CreateSlideBar sets _exist only after the button has been created and
            // wired.
            this._moveButton.SetEnable(enable);
        }

        /// <summary>
        /// リセット
        /// </summary>
        override public void Reset()
        {
            base.Reset();

            if (this._exist == false)
            {
                return;
            }

            // 0 is clamped into _minValue.._maxValue, so the knob lands on the nearest bound when
            // 0 is outside the range; the sentinel then makes the next UpdateSlideBar re-sample
            // the end points.
            this.SetValue(0.0f);

            this._prevRootObjectPosition = Vector3.one * float.MaxValue;
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        override public void Release()
        {
            // The base release runs before the existence check; the button and _exist are cleared
            // only when the bar existed.
            base.Release();

            if (this._exist == false)
            {
                return;
            }

            // 解放
            if (this._moveButton != null)
            {
                this._moveButton.Release();
                this._moveButton = null;
            }

            this._exist = false;
        }

        /// <summary>
        /// 座標からスライド場所を返す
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

            // A zero-length track, or a direction none of the branches matches, gives 0 instead of
            // dividing by zero.
            if (bb == 0.0f)
            {
                return 0.0f;
            }

            // Before the start gives 0 and past the end gives 1, so the fraction stays within 0..1
            // before snapping.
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
                // Nearest-step rounding: with _stepCount 4, percent 0.4 has mod 0.15, above 0.125,
                // so it becomes 0.5.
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

        /// <summary>
        /// 更新
        /// </summary>
        override public void Update(bool update = true)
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
                // In manual UI update mode the knob button is ticked from here, ahead of this
                // bar's state machine.
                if (this._moveButton != null)
                {
                    this._moveButton.Update(update);
                }
            }

            // Per frame: promote Init states, run the current Loop state, then re-sample and
            // re-read the value in Update_Common_End.
            this.Update_Common_Start();

            switch (this._currentState)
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
            switch (this._currentState)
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
            this._currentState = StateTypes.Loop_Init;
            // Ends the press by switching the button's down-loop selection off; no callbacks fire
            // on this bar.
            this._moveButton.SetEnableDownLoopSelection(false);
        }

        /// <summary>
        /// 状態　ループ・ループ
        /// </summary>
        private void Update_Loop_Loop()
        {
            // No bar-type check is needed here, because Update has already returned when _exist is
            // false.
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
            // Down-loop selection on the button stays on for the length of the press and is
            // switched off in Update_Loop_Init.
            this._moveButton.SetEnableDownLoopSelection(true);

            // タップ位置から現在の位置割合を取得
            Vector3 worldPosition = this._input.GetStartWorldPosition(this._camera);
            // Uses where the press started, so the knob jumps once per press; _currentValue
            // catches up in Update_Common_End during the same Update.
            float percent = this.GetMotionPercent(worldPosition);

            // 座標から動くバーの場所を決定
            // ボタンは動かなす
            this._motion.SetMotionPause(percent * (1.0f - this._motion.Root.Parameter.OneFrameTime));
        }

        /// <summary>
        /// 状態 ボタンアクション入力中・ループ
        /// </summary>
        private void Update_DownLoop_Loop()
        {
            // The down state holds until the input reports NotDownLoop, then the bar returns to
            // idle.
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
    }
}
