/*
 * Turns a press and drag into one scroll coordinate through a state machine. Each Update runs the
 * parent update, then Update_Common_Start, which sends any press to ScrollWait and promotes Init
 * states to Loop, then the current Loop handler, then Update_Common_End, which clamps and records
 * the position. A press leads to ScrollWait, a detected slide to Scroll, release to Out with
 * inertia, then Spring blends toward a limit or target over 0.5 seconds by frame delta time and
 * returns to Wait once the blend reaches 1. Endless Spring without a target holds position for
 * that time.
 */
using UnityEngine;
using System;


namespace MELVEFEN.Main.Utility
{
	/// <summary>
	/// scrollviewのベースクラス
	/// ある程度スクロールする処理が含まれている
	/// </summary>
	public class FlScrollBase : FlInputUIBase
	{
		/// <summary>
		/// Vertical reads the y coordinate and Horizontal the x coordinate in the drag and release
		/// calculations; Both is only mapped to a slide type in IsSlide.
		/// </summary>
		public enum ScrollTypes
		{
			Vertical = 0,
			Horizontal,
			Both
		}

		/// <summary>
		/// Normal keeps the position within the limits plus the blank margin and springs back to
		/// them; Endless skips both, so the position can grow without bound and Spring only moves
		/// toward a set target.
		/// </summary>
		public enum ScrollModeTypes
		{
			Normal = 0,
			Endless,
			Clamp = Normal, // the scroll list's name for Normal
		}

		/// <summary>
		/// States come in Init/Loop pairs: Update only dispatches Loop values, and
		/// Update_Common_Start turns any Init value it finds into the matching Loop value before
		/// dispatch.
		/// </summary>
		public enum StateTypes
		{
			Wait_Init = 0,
			Wait_Loop,

			ScrollWait_Init,
			ScrollWait_Loop,

			Scroll_Init,
			Scroll_Loop,

			Out_Init,
			Out_Loop,

			Spring_Init,
			Spring_Loop
		}

		/// <summary>
		/// スクロールを行う方向
		/// </summary>
		protected ScrollTypes _scrollType;

		/// <summary>
		/// スクロールのループモード
		/// </summary>
		protected ScrollModeTypes _scrollModeType;

		/// <summary>
		/// 操作でタップした開始位置
		/// </summary>
		protected float _startTouchPosition;

		/// <summary>
		/// 操作時のスクロール開始位置
		/// </summary>
		protected float _startScrollPosition;

		/// <summary>
		/// 現在のスクロール位置
		/// 初期化時0がデフォルト値
		/// </summary>
		protected float _currentScrollPosition;

		/// <summary>
		/// 現在のスクロール位置の比較用変数
		/// </summary>
		protected float _prevScrollPosition = float.MinValue;

		/// <summary>
		/// スクロールの最大および最小のデリミタ
		/// </summary>
		protected float _scrollRange;

		/// <summary>
		/// スクロールの最小位置
		/// </summary>
		protected float _minScrollPosition;

		/// <summary>
		/// スクロールの最大位置
		/// </summary>
		protected float _maxScrollPosition;

		/// <summary>
		/// 移動先にターゲットを設定されているかどうか
		/// </summary>
		protected bool _useTargetScrollPosition;

		/// <summary>
		/// 移動先のターゲット位置
		/// </summary>
		protected float _targetScrollPosition;

		/// <summary>
		/// スクロールの最小速度
		/// この速度を下回ったらスクロールを止める
		/// </summary>
		protected float _outMinSpeed = 1.0f;

		/// <summary>
		/// スクロールのアウト時の開始スピード
		/// </summary>
		protected float _outStartSpeed;

		/// <summary>
		/// スクロールのアウト時の現在のスピード
		/// </summary>
		protected float _outCurrentSpeed;

		/// <summary>
		/// スクロールアウト時の加速度
		/// </summary>
		protected float _outStartAccel;

		/// <summary>
		/// スクロールのアウト時の現在の加速度
		/// </summary>
		protected float _outCurrentAccel;

		/// <summary>
		/// スクロールで加算できる速度の倍率
		/// </summary>
		protected float _speedMultiplyValue = 5.0f;

		/// <summary>
		/// スクロールの加速度の倍率
		/// </summary>
		protected float _accelMultiplyValue = 0.1f;

		/// <summary>
		/// 猶予の長さ
		/// </summary>
		protected float _blankLength;

		/// <summary>
		/// 猶予の倍率
		/// </summary>
		protected float _blankLengthMultiplyValue = 0.25f;

		/// <summary>
		/// ブレンドバリュー
		/// スクロールの加工調整用
		/// </summary>
		protected FlBlendValue _blendValue;

		/// <summary>
		/// スライドをキャンセルするフレーム
		/// </summary>
		protected int _slideCancelFrame = 30;

		/// <summary>
		/// スライドをキャンセルする現在のフレーム
		/// </summary>
		protected int _currentSlideCancelFrame;

		/// <summary>
		/// ベースの速度の倍率
		/// </summary>
		protected float _baseSpeedMultiplyValue = 3.2f;

		/// <summary>
		/// 現在のステート
		/// </summary>
		protected StateTypes _currentState = StateTypes.Wait_Loop;

		/// <summary>
		/// 現在スクロールの位置を返す
		/// </summary>
		public float CurrentScrollPosition
		{
			get
			{
				return _currentScrollPosition;
			}
		}

		/// <summary>
		/// スクロールしたレンジ
		/// </summary>
		public float ScrollRange
		{
			get
			{
				return _scrollRange;
			}
		}

		/// <summary>
		/// スクロールの最小位置
		/// </summary>
		public float MinScrollPosition
		{
			get
			{
				return _minScrollPosition;
			}
		}

		/// <summary>
		/// スクロールの最大位置
		/// </summary>
		public float MaxScrollPosition
		{
			get
			{
				return _maxScrollPosition;
			}
		}

		/// <summary>
		/// スクロールのタイプ
		/// </summary>
		public ScrollModeTypes ScrollModeType
		{
			get
			{
				return _scrollModeType;
			}
		}

		/// <summary>
		/// 共通処理の開始
		/// 呼び出し位置が入力の処理の後なので、事前の処理を書きたい場合は
		/// Update_Common_Startを書き換えること
		/// </summary>
		public Action ActionCommonStart { get; set; }


		/// <summary>
		/// 共通処理の終了
		/// </summary>
		public Action ActionCommonEnd { get; set; }


		/// <summary>
		/// Waitの開始
		/// </summary>
		public Action ActionWaitInit { get; set; }


		/// <summary>
		/// Waitのループ
		/// </summary>
		public Action ActionWaitLoop { get; set; }


		/// <summary>
		/// スクロール開始
		/// </summary>
		public Action ActionScrollInit { get; set; }


		/// <summary>
		/// スクロール中
		/// </summary>
		public Action ActionScrollLoop { get; set; }


		/// <summary>
		/// 慣性スクロールの開始
		/// </summary>
		public Action ActionOutInit { get; set; }


		/// <summary>
		/// 慣性スクロール中
		/// </summary>
		public Action ActionOutLoop { get; set; }


		/// <summary>
		/// ヒットで元に戻る移行
		/// </summary>
		public Action ActionSpringInit { get; set; }


		/// <summary>
		/// ヒットで元に戻る処理中
		/// </summary>
		public Action ActionSpringLoop { get; set; }

		/// <summary>
		/// 生成
		/// </summary>
		public FlScrollBase(FlRoot root, GameObject rootObject, Camera camera, string motionPath, string hitAreaObjectPath)
			: base(root, rootObject, camera, motionPath, hitAreaObjectPath)
		{
		}


		/// <summary>
		/// 生成
		/// </summary>
		protected override void Create()
		{
			// 親クラスの処理
			base.Create();

			// 存在チェック
			if (_exist != true) return;

			// 変数の初期化
			_currentScrollPosition = 0.0f;

			// ブレンドバリューの作成
			_blendValue = new FlBlendValue
			(
				0.0f,
				0.0f,
				0.0f,
				FlBlendBase.BlendTypes.Down
			);
		}


		/// <summary>
		/// リセット
		/// </summary>
		public override void Reset()
		{
			// 親クラスの処理
			base.Reset();

			// 存在チェック
			if (_exist != true) return;

			// Returning to idle leaves _currentScrollPosition untouched, so the list keeps where
			// it was scrolled.
			_currentState = StateTypes.Wait_Loop;
			// A sentinel far from any real position; Update_Common_End replaces it with the actual
			// position on the next update.
			_prevScrollPosition = float.MaxValue;
		}


		/// <summary>
		/// 解放
		/// </summary>
		public override void Release()
		{
			// 存在チェック
			if (_exist != true) return;

			// 親クラスの処理
			base.Release();

			// クリア
			_blendValue = null;
		}


		/// <summary>
		/// スクロール速度値の変更
		/// </summary>
		public void SetScrollSpeed(float speedMultiplyValue = 5.0f, float accelMultiplyValue = 0.1f)
		{
			// The speed value scales the averaged release speed in Update_Out_Init, and the accel
			// value is subtracted from that speed every frame, so a release speed of 10 with accel
			// 0.1 falls below the default _outMinSpeed of 1 after about 90 frames.
			_speedMultiplyValue = speedMultiplyValue;
			_accelMultiplyValue = accelMultiplyValue;
		}


		/// <summary>
		/// スクロール位置横幅値の変更
		/// </summary>
		public void SetBlankLength(float blankMultiplyValue = 0.25f)
		{
			// Fraction of _scrollRange allowed as overshoot; Update_Common_Start recomputes
			// _blankLength from it every frame, so a range of 1000 with 0.25 lets Normal mode go
			// 250 past either limit.
			_blankLengthMultiplyValue = blankMultiplyValue;
		}


		/// <summary>
		/// スクロール中かどうか
		/// </summary>
		protected bool IsSlide()
		{
			// Picks the input slide type matching the scroll direction; anything other than
			// Horizontal or Vertical checks both directions.
			if (_scrollType == ScrollTypes.Horizontal)
			{
				return IsSlide(FlInput.SlideTypes.Horizontal);
			}
			else if (_scrollType == ScrollTypes.Vertical)
			{
				return IsSlide(FlInput.SlideTypes.Vertical);
			}

			return IsSlide(FlInput.SlideTypes.Both);
		}


		/// <summary>
		/// 更新
		/// </summary>
		public override void Update(
			bool update = true
		)
		{
			// 親クラスのステートの更新
			base.Update(update);

			// 存在チェック
			if (_exist != true) return;

			// 使えない状態なら抜ける
			if (_enable != true) return;

			// 共通処理の開始
			Update_Common_Start();

			// ステートによって更新する
			switch (_currentState)
			{
				// 待ち状態
				case StateTypes.Wait_Loop:
					// Only Loop states are dispatched; Init values have already been turned into
					// Loop values by Update_Common_Start earlier in this frame.
					Update_Wait_Loop();
					break;
				// スクロール待ち
				case StateTypes.ScrollWait_Loop:
					Update_ScrollWait_Loop();
					break;
				// スクロール中
				case StateTypes.Scroll_Loop:
					Update_Scroll_Loop();
					break;
				// 慣性スクロール中
				case StateTypes.Out_Loop:
					Update_Out_Loop();
					break;
				// ヒットで元に戻る処理中
				case StateTypes.Spring_Loop:
					Update_Spring_Loop();
					break;
			}

			// 共通処理の終了
			Update_Common_End();
		}


		/// <summary>
		/// 共通処理の始め
		/// </summary>
		protected virtual void Update_Common_Start()
		{
			// アクションを実行
			ExecuteAction(ActionCommonStart);

			// 猶予の長さの再計算
			_blankLength = _scrollRange * _blankLengthMultiplyValue;

			// 使えない状態なら抜ける
			if (_enable != true) return;

			// ダウン状態
			if (IsDown() || IsDownIn())
			{
				// Any press restarts the cycle, interrupting inertia or spring, and because this
				// runs before the dispatch the same frame already executes Update_ScrollWait_Loop
				// with a zeroed cancel counter.
				Update_ScrollWait_Init();
			}

			// 初期化ステートを走らせたステートの解除
			switch (_currentState)
			{
				// 待ち状態
				case StateTypes.Wait_Init:
					// The Init methods in this class set Loop states themselves, so these
					// promotions only act when an Init value is assigned directly.
					_currentState = StateTypes.Wait_Loop;
					break;
				// スクロール待ち
				case StateTypes.ScrollWait_Init:
					_currentState = StateTypes.ScrollWait_Loop;
					break;
				// スクロール中
				case StateTypes.Scroll_Init:
					_currentState = StateTypes.Scroll_Loop;
					break;
				// 慣性スクロール中
				case StateTypes.Out_Init:
					_currentState = StateTypes.Out_Loop;
					break;
				// ヒットで元に戻る処理中
				case StateTypes.Spring_Init:
					_currentState = StateTypes.Spring_Loop;
					break;
			}
		}


		/// <summary>
		/// 共通処理の終了
		/// </summary>
		protected virtual void Update_Common_End()
		{
			// アクションを実行
			ExecuteAction(ActionCommonEnd);

			// Normal mode clamps after the state handler ran, to the limits widened by
			// _blankLength; with min 0, max 500 and blank 100 any position is held in -100 to 600,
			// so a drag stops at the margin.
			if (_scrollModeType != ScrollModeTypes.Endless)
			{
				// 範囲を加算を加味した上で制限
				_currentScrollPosition = Mathf.Max(-_blankLength + _minScrollPosition, _currentScrollPosition);
				_currentScrollPosition = Mathf.Min(_blankLength + _maxScrollPosition, _currentScrollPosition);
			}

			// 前の位置の更新
			_prevScrollPosition = _currentScrollPosition;
		}

		/// <summary>
		/// 待ち状態の始め
		/// </summary>
		protected virtual void Update_Wait_Init()
		{
			// ステートの更新
			_currentState = StateTypes.Wait_Loop;

			// アクションを実行
			ExecuteAction(ActionWaitInit);

			// ログの保存
			SetLog("ActionWaitInit");
		}

		/// <summary>
		/// 待ち状態
		/// </summary>
		protected virtual void Update_Wait_Loop()
		{
			// アクションを実行
			ExecuteAction(ActionWaitLoop);
		}


		/// <summary>
		/// スクロール待ち状態の始め
		/// </summary>
		protected virtual void Update_ScrollWait_Init()
		{
			// ステートの更新
			_currentState = StateTypes.ScrollWait_Loop;

			// スクロールをキャンセルするフレーム
			_currentSlideCancelFrame = 0;
		}


		/// <summary>
		/// スクロール待ち状態
		/// </summary>
		protected virtual void Update_ScrollWait_Loop()
		{
			// スクロール中なら
			if (IsSlide() == true)
			{
				// Once a slide is detected the drag begins and later frames run
				// Update_Scroll_Loop.
				Update_Scroll_Init();
			}
			else
			{
				// スクロールをキャンセルするフレーム
				if (_currentSlideCancelFrame > _slideCancelFrame)
				{
					// The counter is checked before it is incremented, so with the default 30 the
					// press must last 32 loop frames without a slide; Spring_Init then goes
					// straight to Wait if the position is inside the limits.
					Update_Spring_Init();
				}
				_currentSlideCancelFrame++;
			}
		}


		/// <summary>
		/// スクロールの始め
		/// </summary>
		protected virtual void Update_Scroll_Init()
		{
			// ステートの更新
			_currentState = StateTypes.Scroll_Loop;

			// 別途ログの記録
			SetSeparateLog();

			// アクションを実行
			ExecuteAction(ActionScrollInit);

			// ログの保存
			SetLog("ActionScrollInit");

			// 初期位置の算出
			if (_scrollType == ScrollTypes.Vertical)
			{
				// Only the scrolled axis is stored; Update_Scroll_Loop measures the drag as the
				// distance from this point and adds it to _startScrollPosition.
				_startTouchPosition = _input.GetWorldPosition(_camera).y;
			}
			else if (_scrollType == ScrollTypes.Horizontal)
			{
				_startTouchPosition = _input.GetWorldPosition(_camera).x;
			}

			// ターゲットフラグをオフ
			_useTargetScrollPosition = false;

			// ステートを切り替えた時の動かしたスタート位置の計算
			_startScrollPosition = _currentScrollPosition;
		}


		/// <summary>
		/// スクロールのループ
		/// </summary>
		protected virtual void Update_Scroll_Loop()
		{
			// 入力がなかったら終了
			if (_input == null)
			{
				// With no input the drag ends at once and control passes to inertia.
				Update_Out_Init();
				return;
			}

			// アクションを実行
			ExecuteAction(ActionScrollLoop);

			// カレント位置の指定
			if (_scrollType == ScrollTypes.Vertical)
			{
				// 現在位置の算出
				// 開始位置から現在の位置を引くことによって座標がマイナスになること防ぎ
				// _startScrollPositionを足して開始位置からの加算値になるようにする
				// 初期値は0なのでそのまま加算する動きになる
				_currentScrollPosition = _input.GetWorldPosition(_camera).y - _startTouchPosition + _startScrollPosition;
			}
			else if (_scrollType == ScrollTypes.Horizontal)
			{
				// 現在位置の算出
				// 開始位置から現在の位置を引くことによって座標がマイナスになること防ぎ
				// _startScrollPositionを足して開始位置からの加算値になるようにする
				// 初期値は0なのでそのまま加算する動きになる
				_currentScrollPosition = _input.GetWorldPosition(_camera).x - _startTouchPosition + _startScrollPosition;
			}

			// アップ状態
			if (IsUp() != FlInput.UpTypes.NotUp)
			{
				// On release the position computed from the last touch point this frame is kept,
				// and inertia begins from the input's averaged speed and direction.
				Update_Out_Init();
				return;
			}
		}


		/// <summary>
		/// 慣性スクロール状態の始め
		/// </summary>
		protected virtual void Update_Out_Init()
		{
			// ステートの更新
			_currentState = StateTypes.Out_Loop;

			// 入力がなかったら終了
			if (_input == null) return;

			// アクションを実行
			ExecuteAction(ActionOutInit);

			// ログの保存
			SetLog("ActionOutInit");

			// スタートスピードの算出
			if (_scrollType == ScrollTypes.Vertical)
			{
				// 方向、速さを返しているので、そのまま渡して計算する
				_outStartSpeed = _input.AvarageSpeed * _input.AvarageDirection.y * _speedMultiplyValue;
			}
			else if (_scrollType == ScrollTypes.Horizontal)
			{
				// 方向、速さを返しているので、そのまま渡して計算する
				_outStartSpeed = _input.AvarageSpeed * _input.AvarageDirection.x * _speedMultiplyValue;
			}

			// スタートアクセルの調整
			_outStartAccel = Mathf.Sign(_outStartSpeed) * _accelMultiplyValue;

			// 速さが最小の速さより小さければ止める
			if (Mathf.Abs(_outStartSpeed) < _outMinSpeed)
			{
				// The accel above carries the speed's sign, so subtracting it each frame slows
				// motion in either direction; a flick slower than _outMinSpeed gets zero speed, so
				// the next Update_Out_Loop moves nothing and hands straight to Spring.
				_outStartAccel		= 0;
				_outStartSpeed		= 0;
			}

			// カレントスピードの現在の値を設定する
			_outCurrentSpeed		= _outStartSpeed;

			// カレントアクセルの現在の値を設定する
			_outCurrentAccel		= _outStartAccel;
		}


		/// <summary>
		/// 慣性スクロール状態のループ
		/// </summary>
		protected virtual void Update_Out_Loop()
		{
			// アクションを実行
			ExecuteAction(ActionOutLoop);

			// 現在値への減速させる加速度を加算
			_outCurrentSpeed = _outCurrentSpeed - _outCurrentAccel;

			// 現在の位置へ減速させる値を加算
			_currentScrollPosition += _outCurrentSpeed * _root.CurrentScreenScale * _baseSpeedMultiplyValue;

			// NormalかEndlessか
			if (_scrollModeType == ScrollModeTypes.Normal)
			{
				// 指定位置に制限する
				if
				(
					_currentScrollPosition < -_blankLength + _minScrollPosition ||
					_currentScrollPosition > _maxScrollPosition + _blankLength
				)
				{
					// Each frame moves by speed times screen scale times _baseSpeedMultiplyValue
					// (3.2 by default); speed 4, accel 0.1 and scale 1 give a first step of 3.9 ×
					// 3.2 = 12.48. Leaving the margin ends inertia and springs back to the nearest
					// limit.
					Update_Spring_Init();
				}
				// 減速の速さが最小の速さより以下なら止める
				else if (Mathf.Abs(_outCurrentSpeed) < _outMinSpeed)
				{
					// Slowing below _outMinSpeed inside the margin also ends inertia; Spring_Init
					// returns to Wait if the position is already within the limits.
					Update_Spring_Init();
				}
			}
			// Endless
			else if (_scrollModeType == ScrollModeTypes.Endless)
			{
				// 減速の速さが最小の速さより以下なら止める
				if (Mathf.Abs(_outCurrentSpeed) < _outMinSpeed)
				{
					// Endless has no limits, so inertia only ends when the speed falls below
					// _outMinSpeed.
					Update_Spring_Init();
				}
			}
		}


		/// <summary>
		/// ヒットで元に戻る処理始め
		/// </summary>
		protected virtual void Update_Spring_Init()
		{
			// 開始位置の設定
			_blendValue.SetStartValue(_currentScrollPosition);

			// ブレンド時間を作成
			_blendValue.SetBlendTime(0.5f);

			// ブレンド方法を固定する
			_blendValue.SetBlendType(FlBlendBase.BlendTypes.Down);


			// エンド位置の処理

			// 同じ位置に処理
			_blendValue.SetEndValue(_currentScrollPosition);


			// NormalかEndlessか
			if (_scrollModeType == ScrollModeTypes.Normal)
			{
				// ターゲットのスクロールポジションを使用する
				if (_useTargetScrollPosition == true)
				{
					// 現在のスクロールターゲット位置と違かったらジャンプする
					if (_currentScrollPosition != _targetScrollPosition)
					{
						// A target replaces the end value, but the limit checks below still win
						// when the current position lies outside the limits.
						_blendValue.SetEndValue(_targetScrollPosition);
					}
				}
				else
				{
					// 最小位置と最大位置の間なら戻る処理を行わない
					if
					(
						_currentScrollPosition >= _minScrollPosition &&
						_currentScrollPosition <= _maxScrollPosition
					)
					{
						// Inside the limits with no target nothing blends: the state goes directly
						// to Wait and ActionSpringInit is not called.
						Update_Wait_Init();
						return;
					}
				}

				// 現在の位置で上下の管轄を超えていた場合、位置を収める

				// 下の閾値
				if (_currentScrollPosition < _minScrollPosition)
				{
					// For min 0 and current -80 the blend runs from -80 to 0 over 0.5 seconds.
					_blendValue.SetEndValue(_minScrollPosition);
				}
				// 上の閾値
				else if (_currentScrollPosition > _maxScrollPosition)
				{
					// Above the top limit the end is the maximum, so current 560 with max 500
					// blends back to 500.
					_blendValue.SetEndValue(_maxScrollPosition);
				}
			}
			// Endless
			else if (_scrollModeType == ScrollModeTypes.Endless)
			{
				// ターゲットのスクロールポジションを使用する
				if (_useTargetScrollPosition == true)
				{
					// 位置を固定する
					_blendValue.SetEndValue(_targetScrollPosition);
				}
			}


			// 準備
			_blendValue.Reset();

			// ステートの更新
			_currentState = StateTypes.Spring_Loop;

			// アクションを実行
			ExecuteAction(ActionSpringInit);

			// ログの保存
			SetLog("ActionSpringInit");
		}


		/// <summary>
		/// ヒットで元に戻る処理
		/// </summary>
		protected virtual void Update_Spring_Loop()
		{
			// アクションを実行
			ExecuteAction(ActionSpringLoop);

			// ブレンドバリューの更新
			_blendValue.Update(FlMonoSingleton<FlRootManager>.Instance._currentDeltaTime);
			// 現在値の取得
			_currentScrollPosition = _blendValue.CurrentValue;

			// 動きの調整が終了したら終了する
			if (_blendValue.CurrentBlendValue >= 1.0f)
			{
				// 待ち状態の始め
				Update_Wait_Init();
			}
		}
	}
}
