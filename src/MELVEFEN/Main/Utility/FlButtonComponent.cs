/*
 * Scene component that builds one FlButton from the object's motion and its OBJ_hit hit area,
 * using the camera the base chose. It tears the button down when the component is disabled or
 * destroyed.
 */
namespace MELVEFEN.Main.Utility
{
	//=========================================================================
	/**
	* Offs用 ボタンコンポーネント処理クラス
	*/
	//=========================================================================
	public class FlButtonComponent : FlComponentBase
	{
		// Property ///////////////////////////////////////////////////////////
		/** ボタン */
		public FlButton Button { get { return _button; } }

		// Member /////////////////////////////////////////////////////////////
		/** ボタン処理 */
		private FlButton _button = null;

		// Unity Method ///////////////////////////////////////////////////////
		//---------------------------------------------------------------------
		/**
		* 生成する
		*/
		protected override void Create()
		{
			// 基本処理を行う
			base.Create();
			if (false == _exist) { return; }
			// Awake and OnEnable both call Create, so this guard stops a second button from being
			// built when the component first becomes enabled.
			if (null != _button) { return; }

			// 押下ボタン情報を生成する
			_button = new FlButton(
				_objectBase.Root, _objectBase.GameObject, _camera, "MOT_", "OBJ_hit", FlButton.ButtonTypes.OutOn);

			// ボタンの値を表示する
			DebugValue();
		}

		//---------------------------------------------------------------------
		/**
		* 解放する
		*/
		protected override void Release()
		{
			// 基本処理を行う
			base.Release();

			// 処理を解放する
			if (null != _button)
			{
				_button.Release();
				_button = null;
			}
			// Clearing _exist lets the next OnEnable rebuild the button and makes a later
			// OnDestroy skip Release.
			_exist = false;
		}

		//---------------------------------------------------------------------
		/**
		* ボタンの値を表示する
		*/
		protected override void DebugValue()
		{
			if (false == _exist) { return; }
			if (null == _button) { return; }
		}
	}
}
