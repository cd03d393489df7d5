/*
 * Holds the common state and lifecycle for a menu control bound to an FlMotion found under a root
 * object. SetRootMotionPath locates the motion, turns off its reset mode and registers the control
 * with the input manager's UIBaseManager. _exist becomes true only when that succeeds, and almost
 * every other method does nothing until then. ForceUpdateStart compares the hidden state against
 * the flag that ForceUpdateEnd saved, and ForceUpdateEnd also ages the exclusive-action lock.
 * ExecuteAction runs callbacks and refuses them while another registered control holds the lock.
 */
namespace MELVEFEN.Main.Utility
{
	using UnityEngine;
	using MELVEFEN.Main;
	using MELVEFEN.Main.Device;
	using MELVEFEN.Main.Device.Audio;

	//=========================================================================
	/**
	* Offs用 UI処理クラス
	*/
	//=========================================================================
	public class FlUIBase
	{
		// Member /////////////////////////////////////////////////////////////
		/** ログカラー */
		protected FlLog.ColorTypes _logColor;

		// Property ///////////////////////////////////////////////////////////
		/** モーションが生成されているか */
		public bool Exist { get { return _exist; } }
		/** 有効か */
		public bool Enable { get { return _enable; } }
		/** ルート */
		public FlRoot Root { get { return _root; } }
		/** ルートオブジェクト */
		public GameObject RootObject { get { return _rootObject; } }
		/** モーション */
		public FlMotion Motion { get { return _motion; } }
		/** 排他アクション実行中か */
		public bool ExecuteActionFlag { get { return _executingActionFlag; } }

		// Member /////////////////////////////////////////////////////////////
		/** タイトル */
		protected string _title = string.Empty;
		/** 生成済か */
		protected bool _exist;
		/** 有効フラグ */
		protected bool _enable;
		/** ルート */
		protected FlRoot _root;
		/** ルートオブジェクト */
		protected GameObject _rootObject;
		/** モーションオブジェクトのパス */
		protected string _motionPath;
		/** モーションオブジェクト */
		protected GameObject _motionObject;
		/** モーション参照 */
		protected FlMotion _motion;
		/** 排他アクション実行中フラグ */
		protected bool _executingActionFlag;
		/** リセット回数 */
		protected int _currentActionResetCount = 0;
		/** リセット回数最大値 */
		protected int _actionResetCount = 4;
		/** 排他アクション */
		protected bool _exclusiveActionFlag;
		/** リセットフラグ */
		protected bool _resetFlag;
		/** 前回のリセットフラグ */
		protected bool _prevResetFlag;
		/** カメラ参照 */
		protected Camera _camera;

		// Public Method //////////////////////////////////////////////////////
		//---------------------------------------------------------------------
		/**
		* コンストラクタ
		* @param root ルート
		* @param rootObject ルートオブジェクト
		* @param motionPath モーションオブジェクトのパス
		*/
		public FlUIBase(FlRoot root, GameObject rootObject, string motionPath = "MOT_")
		{
			_root = root;
			_rootObject = rootObject;
			_motionPath = motionPath;
			_exist = false;
			_enable = true;
			_executingActionFlag = false;
			// Plain controls stay out of exclusive actions until SetExclusiveAction enables them;
			// nothing is looked up here, so _exist stays false until Create or SetRootMotionPath
			// runs.
			_exclusiveActionFlag = false;
		}

		//---------------------------------------------------------------------
		/**
		* 生成する
		*/
		protected virtual void Create()
		{
			// ルートとモーションオブジェクトのパスを保存する
			SetRootMotionPath(_rootObject, _motionPath);
		}

		//---------------------------------------------------------------------
		/**
		* ルートとモーションオブジェクトのパスを保存する
		* @param rootObject ルートオブジェクト
		* @param motionPath モーションオブジェクトのパス
		*/
		public virtual void SetRootMotionPath(GameObject rootObject, string motionPath)
		{
			// _exist and the motion references are cleared before validation, so any early return
			// below leaves the control inert.
			_exist = false;

			// ルートオブジェクトを保存
			_rootObject = rootObject;
			// モーションオブジェクトのパスを保存
			_motionPath = motionPath;
			_motionObject = null;
			_motion = null;

			// 保存したものをチェック
			if (null == _root) { return; }
			if (null == _rootObject) { return; }
			if (null == _motionPath) { return; }

			// モーション情報を登録する
			_motion = FlUtility.FindUI<FlMotion>(_root, rootObject, motionPath, false);
			if (null == _motion)
			{
				FlLog.Log("Cannot find motion", FlLog.ColorTypes.Red, _title, _rootObject);
				return;
			}
			_motionObject = _motion.GameObject;
			// リセットをキャンセルする
			_motion.SetResetModeType(FlMotion.ResetModeTypes.None);

			// 処理クラスを登録する
			FlMonoSingleton<FlInputManager>.Instance.UIBaseManager.AddObject(this);

			// Set last, so the control counts as created only after the motion was found and the
			// control was registered.
			_exist = true;
		}

		//---------------------------------------------------------------------
		/**
		* 使用カメラを登録する
		* @param camera カメラ
		*/
		public virtual void SetCamera(Camera camera)
		{
			if (false == _exist) { return; }

			// The old camera is dropped first, so passing null leaves the control with no camera
			// rather than the previous one.
			_camera = null;

			// 引数のカメラをチェック
			if (null == camera)
			{
				FlLog.Log("Cannot find camera", FlLog.ColorTypes.Yellow, _title, _rootObject);
				return;
			}

			// カメラを保存
			_camera = camera;

			// カメラを登録する
			FlMonoSingleton<FlInputManager>.Instance.CameraManager.AddObject(_camera);
		}

		//---------------------------------------------------------------------
		/**
		* リセットする
		*/
		public virtual void Reset()
		{
			if (false == _exist) { return; }

			// At this level a reset only releases the exclusive-action lock.
			_executingActionFlag = false;
		}

		//---------------------------------------------------------------------
		/**
		* 解放する
		*/
		public virtual void Release()
		{
			// 生成済みかチェック
			if (false == _exist) { return; }

			// 処理クラスの登録を解除する
			if (null != FlMonoSingleton<FlInputManager>.Instance)
			{
				// Unregistering is skipped when no manager instance is available.
				FlMonoSingleton<FlInputManager>.Instance.UIBaseManager.RemoveObject(this);
			}

			// 解放済みとする
			_exist = false;
		}

		//---------------------------------------------------------------------
		/**
		* 先行更新処理（開始）
		*/
		public virtual void ForceUpdateStart()
		{
			// 未生成の場合は除外
			if (false == _exist) { return; }

			// 親オブジェクトが非表示、または自身のオブジェクトが無効であるならリセットフラグを有効にする
			_resetFlag = false;
			// _motion is non-null here because _exist is only set after the motion was found.
			if (false == _motion.VisibleInHierarchy)
			{
				_resetFlag = true;
			}
			// A motion that is visible but whose GameObject is inactive in the hierarchy also
			// counts as hidden.
			if ((false == _resetFlag) &&
				(null != _motion.GameObject) && (false == _motion.GameObject.activeInHierarchy))
			{
				_resetFlag = true;
			}
			// リセットするか
			if ((true == _resetFlag) && (_resetFlag != _prevResetFlag))
			{
				// Reset fires only when the control goes from shown to hidden, judged against the
				// flag ForceUpdateEnd saved last time; staying hidden does not reset it again.
				Reset();
			}
		}

		//---------------------------------------------------------------------
		/**
		* 更新処理
		* @param update true = 毎フレームの処理機能を動かす / false = 特別な操作を行わないと更新しない
		*/
		public virtual void Update(bool update = true)
		{
		}

		//---------------------------------------------------------------------
		/**
		* 先行更新処理（終了）
		*/
		public virtual void ForceUpdateEnd()
		{
			// 未生成の場合は除外
			if (false == _exist) { return; }

			// 今回のリセットフラグを保存する
			_prevResetFlag = _resetFlag;

			// リセット回数を超えていたらアクション実行フラグを解除する
			if (_currentActionResetCount > _actionResetCount)
			{
				// This ages the exclusive lock. With the default limit of 4, ExecuteAction sets
				// the count to 0, and the next five calls here raise it to 5 without clearing. The
				// sixth call sees 5 > 4 and releases the lock.
				_executingActionFlag = false;
			}

			// アクションのリセット回数をカウント
			_currentActionResetCount++;
		}

		//---------------------------------------------------------------------
		/**
		* 有効フラグを登録する
		* @param enable true = 有効 / false = 無効
		*/
		public virtual void SetEnable(bool enable)
		{
			// 有効フラグを保存
			_enable = enable;
		}

		//---------------------------------------------------------------------
		/**
		* アクションの排他対象を登録する
		* @param enable true = 排他する / false = 排他しない
		*/
		public virtual void SetExclusiveAction(bool enable, int resetCount = 4)
		{
			// resetCount sets how many ForceUpdateEnd calls the lock survives; the comparison
			// reads it on every call, so it also applies to an action already running.
			_actionResetCount = resetCount;
			_exclusiveActionFlag = enable;
		}

		//---------------------------------------------------------------------
		/**
		* 選択コールバックを実行する
		* @param notExclusive 排他を行わない
		*/
		protected virtual void ExecuteAction(System.Action action, bool notExclusive = false)
		{
			// 生成されているか
			if (false == _exist) { return; }

			// コールバック有無をチェック
			if (null == action) { return; }
			// A disabled control drops the action silently, without a reset.
			if (false == _enable) { return; }

			// 排他を行うか
			if (_exclusiveActionFlag)
			{
				// With notExclusive, the callback runs without checking or taking the lock.
				if (false == notExclusive)
				{
					// アクションを排他的に行う
					if (FlMonoSingleton<FlInputManager>.Instance.UIBaseManager.IsExecutingAction(this))
					{
						// 他のUIが動作中だったら処理をキャンセルしてリセットする
						Reset();
						return;
					}

					// 処理開始
					_executingActionFlag = true;
					// Restarting the count gives the lock its full lifetime, measured from this
					// action.
					_currentActionResetCount = 0;
				}
			}
			else
			{
				// A non-exclusive control never reports an action in progress, so it cannot block
				// others through this flag.
				_executingActionFlag = false;
			}

			// In the exclusive path the lock is taken before the callback runs, so code inside the
			// callback already sees ExecuteActionFlag as true.
			action.Invoke();
		}

		//---------------------------------------------------------------------
		/**
		* 一般ログ表示
		* @param content コンテート
		*/
		protected void SetLog(string content = "")
		{
			// The log context is _motionObject, which stays null until a motion was found.
			FlLog.Log(content, _logColor, _title, _motionObject);
		}

		//---------------------------------------------------------------------
		/**
		* 失敗ログを表示する
		* @param content コンテート
		*/
		protected void SetErrorLog(string content = "")
		{
			FlLog.Log(content, FlLog.ColorTypes.Red, _title, _motionObject);
		}

		//---------------------------------------------------------------------
		/**
		* 警告ログを表示する
		* @param content コンテート
		*/
		protected void SetWarningLog(string content = "")
		{
			FlLog.Log(content, FlLog.ColorTypes.Yellow, _title, _motionObject);
		}

		//---------------------------------------------------------------------
		/**
		* 区切り線表示
		*/
		protected void SetSeparateLog()
		{
			SetLog("-------------------------------------------------------");
		}
	}
}
