/*
 * Adds pointer input to a menu control on top of FlUIBase: once the motion is located it also
 * looks up a hit-area object and its Collider, and Create registers the camera and the motion root
 * with the input manager. Input detection works in two stages. IsDown (a first press) or IsDownIn
 * (a drag inside the area) queries the FlInputManager singleton and captures the matching FlInput
 * into _input. IsSlide, IsDownLoop, IsLongDownLoop and IsUp then ask that captured input about the
 * same touch. Without a collider, every query passes a null collider and camera.
 */
namespace MELVEFEN.Main.Utility
{
	using UnityEngine;
	using MELVEFEN.Main;
	using MELVEFEN.Main.Device;
	using MELVEFEN.Main.Device.Audio;

	//=========================================================================
	/**
	* Offs用 入力系UI処理クラス
	*/
	//=========================================================================
	public class FlInputUIBase : FlUIBase
	{
		// Property ///////////////////////////////////////////////////////////
		/** 入力 */
		public FlInput Input { get { return _input; } }
		/** 使用カメラ */
		public Camera Camera { get { return _camera; } }
		/** あたり判定オブジェクト */
		public FlObjectBase HitAreaObject { get { return _hitAreaObject; } }
		/** あたり判定 */
		public Collider Collision { get { return _collision; } }

		// Member /////////////////////////////////////////////////////////////
		/** 入力情報 */
		protected FlInput _input;
		/** あたり判定オブジェクトのパス */
		protected string _hitAreaObjectPath;
		/** あたり判定オブジェクトの参照 */
		protected FlObjectBase _hitAreaObject;
		/** あたり判定の参照 */
		protected Collider _collision;
		/** あたり判定有効フラグ */
		protected bool _existCollision;
		/** タッチ終了タイプ */
		protected FlInput.UpTypes _touchUpFlag;
		/** ドラッグゾーン中のみ入力判定を行う */
		protected bool _isDownInSelection;

		// Public Method //////////////////////////////////////////////////////
		/** コンストラクタ */
		public FlInputUIBase(FlRoot root, GameObject rootObject, Camera camera, string motionPath = "MOT_", string hitAreaObjectPath = "OBJ_hit") :
			base(root, rootObject, motionPath)
		{
			// _camera is only stored here; it is registered with the camera manager later, when
			// Create calls SetCamera.
			_camera = camera;
			_hitAreaObjectPath = hitAreaObjectPath;
			_enable = true;
			_input = null;
			_isDownInSelection = false;
			// Input controls default to exclusive actions, unlike the base constructor, which
			// leaves this false; SetExclusiveAction can change it afterwards.
			_exclusiveActionFlag = true;
		}

		//---------------------------------------------------------------------
		/**
		* 生成する
		*/
		protected override void Create()
		{
			// base.Create calls the overridden SetRootMotionPath, so by this point the motion and
			// the hit area have both been looked up and _exist tells whether the motion was found.
			base.Create();
			if (false == _exist) { return; }

			// カメラを登録する
			SetCamera(_camera);

			// 衝突判定にオブジェクトを登録する
			FlMonoSingleton<FlInputManager>.Instance.CollisionManager.AddRoot(_motion.Root);
		}

		//---------------------------------------------------------------------
		/**
		* モーション情報を登録する
		* @param rootObject ルートオブジェクト
		* @param motionPath モーションオブジェクトのパス
		*/
		public override void SetRootMotionPath(GameObject rootObject, string motionPath)
		{
			base.SetRootMotionPath(rootObject, motionPath);

			// Runs after the motion lookup, so the hit area is resolved again whenever the root or
			// motion path changes; it returns early if the motion was not found.
			SetHitAreaObjectPath(_hitAreaObjectPath);
		}

		//---------------------------------------------------------------------
		/**
		* あたり判定オブジェクト情報を登録する
		* @param hitAreaObjectPath あたり判定オブジェクトパス
		*/
		public void SetHitAreaObjectPath(string hitAreaObjectPath = "OBJ_hit")
		{
			_hitAreaObjectPath = hitAreaObjectPath;
			// All hit-area state is cleared first, so a failed lookup leaves the control in the
			// no-collider mode rather than holding a stale collider.
			_hitAreaObject = null;
			_existCollision = false;
			_collision = null;

			if (false == _exist) { return; }

			// ヒットエリアオブジェクトを取得する
			_hitAreaObject = FlUtility.FindUI<FlObjectBase>(_root, _rootObject, _hitAreaObjectPath, false);
			// A missing hit object or collider only logs a warning; the queries below then fall
			// back to the null collider and camera branch.
			if (null == _hitAreaObject)
			{
				FlLog.Log("Cannot find collision", FlLog.ColorTypes.Yellow, _title, _rootObject);
				return;
			}
			if (null == _hitAreaObject.Collider)
			{
				FlLog.Log("Cannot find collision", FlLog.ColorTypes.Yellow, _title, _rootObject);
				return;
			}

			_collision = _hitAreaObject.Collider;
			_existCollision = true;
		}

		//---------------------------------------------------------------------
		/**
		* ドラッグゾーン中のみ入力判定を行うか
		* @param enable 有効フラグ
		*/
		public virtual void SetEnableDownLoopSelection(bool enable)
		{
			_isDownInSelection = enable;
		}

		// Protected Method ///////////////////////////////////////////////////
		//---------------------------------------------------------------------
		/**
		* 下を押したか判定する
		*/
		protected bool IsDown()
		{
			// 有効かチェック
			if (false == _exist) { return false; }
			if (false == _enable) { return false; }

			// ボタン下を押したか（あたり判定付）
			if (_existCollision)
			{
				// This manager-level check only says that some touch went down for this collider
				// and camera; the loop below finds which input it was.
				if (false == FlMonoSingleton<FlInputManager>.Instance.GetDown(_collision, _camera)) { return false; }
			}
			// ボタン下を押したか（あたり判定無し、優先度カメラ無視）
			else
			{
				if (false == FlMonoSingleton<FlInputManager>.Instance.GetDown(null, null)) { return false; }
			}

			// 押したタイプが下か（最初に押したか）
			bool flag = false;
			// DownTypeList and InputList are read as parallel lists, where entry i of one
			// describes entry i of the other. The first entry marked DownInRange wins, so with types
			// [held, DownFirst] the second input is captured.
			for (int i = 0; i < FlMonoSingleton<FlInputManager>.Instance.DownTypeList.Count; i++)
			{
				// 最初に押したか
				if ((int)FlInput.DownTypes.DownInRange == FlMonoSingleton<FlInputManager>.Instance.DownTypeList[i])
				{
					flag = true;
					// 入力情報を取得
					_input = FlMonoSingleton<FlInputManager>.Instance.InputList[i];
					break;
				}
			}
			if (false == flag) { return false; }

			return true;
		}

		//---------------------------------------------------------------------
		/**
		* ドラッグ中か判定する
		*/
		protected bool IsDownIn()
		{
			// ドラッグゾーン中のみ入力判定を行うフラグが無効の場合は除外
			if (false == _isDownInSelection) { return false; }

			// 有効かチェック
			if (false == _exist) { return false; }
			if (false == _enable) { return false; }

			// ドラッグ中（あたり判定付）
			if (_existCollision)
			{
				if (false == FlMonoSingleton<FlInputManager>.Instance.GetDownLoop(_collision, _camera)) { return false; }
			}
			// ドラッグ中（あたり判定無し、優先度カメラ無視）
			else
			{
				if (false == FlMonoSingleton<FlInputManager>.Instance.GetDownLoop(null, null)) { return false; }
			}

			// 押したタイプがドラッグか
			bool flag = false;
			// Same parallel-list scan as IsDown, but it captures the first input whose drag is in
			// range, so a touch that began elsewhere can take over this control once
			// SetEnableDownLoopSelection(true) was called.
			for (int i = 0; i < FlMonoSingleton<FlInputManager>.Instance.DownLoopTypeList.Count; i++)
			{
				// 範囲内でドラッグ中か
				if ((int)FlInput.DownLoopTypes.DownLoopInRange == FlMonoSingleton<FlInputManager>.Instance.DownLoopTypeList[i])
				{
					flag = true;
					// 入力情報を取得
					_input = FlMonoSingleton<FlInputManager>.Instance.InputList[i];
					break;
				}
			}
			if (false == flag) { return false; }

			return true;
		}

		//---------------------------------------------------------------------
		/**
		* スライドが動いたか判定する
		* @param slideType スライドタイプ
		*/
		protected bool IsSlide(FlInput.SlideTypes slideType)
		{
			// 有効かチェック
			if (false == _exist) { return false; }
			// Slide, drag, long-press and release queries all need an input captured earlier by
			// IsDown or IsDownIn; until then they report nothing.
			if (null == _input) { return false; }
			if (false == _enable) { return false; }

			// あたり判定付
			if (_existCollision)
			{
				return _input.GetSlideStart(_collision, _camera, slideType);
			}

			// あたり判定無し、優先度カメラ無視
			return _input.GetSlideStart(null, null, slideType);
		}

		//---------------------------------------------------------------------
		/**
		* ドラッグ中か判定する
		*/
		protected FlInput.DownLoopTypes IsDownLoop()
		{
			// 有効かチェック
			if (false == _exist) { return FlInput.DownLoopTypes.NotDownLoop; }
			if (null == _input) { return FlInput.DownLoopTypes.NotDownLoop; }
			// A disabled control reports the drag as out of range rather than absent, so a caller
			// tracking a held touch sees it leave instead of vanish.
			if (false == _enable) { return FlInput.DownLoopTypes.DownLoopOutRange; }

			// ドラッグ中（あたり判定付）
			if (_existCollision)
			{
				return _input.GetDownLoop(_collision, _camera);
			}
			// ドラッグ中（あたり判定無し、優先度カメラ無視）
			else
			{
				return _input.GetDownLoop(null, null);
			}
		}

		//---------------------------------------------------------------------
		/**
		* 長押し中か判定する
		*/
		protected bool IsLongDownLoop()
		{
			// 有効かチェック
			if (false == _exist) { return false; }
			if (null == _input) { return false; }
			if (false == _enable) { return false; }

			// 長押しか（あたり判定付）
			if (_existCollision)
			{
				return _input.GetLongDownLoop(_collision, _camera);
			}

			// 長押しか（あたり判定無し、優先度カメラ無視）
			return _input.GetLongDownLoop(null, null);
		}

		//---------------------------------------------------------------------
		/**
		* 上が押されたか判定する
		*/
		protected FlInput.UpTypes IsUp()
		{
			if (false == _exist) { return FlInput.UpTypes.NotUp; }
			if (null == _input) { return FlInput.UpTypes.NotUp; }
			// A disabled control likewise turns the release into UpOutRange, so a press in
			// progress ends without counting as a release on the control.
			if (false == _enable) { return FlInput.UpTypes.UpOutRange; }

			// ボタン上を離したか（あたり判定付）
			if (_existCollision)
			{
				return _input.GetUp(_collision, _camera);
			}

			return _input.GetUp(null, null);
		}
	}
}
