/*
 * Scene component that builds one FlCheckButton from the object's motion and its OBJ_hit hit area,
 * using the camera the base chose. It releases the check button when the component is disabled or
 * destroyed.
 */
namespace MELVEFEN.Main.Utility
{
	//=========================================================================
	/**
	* Offs用 チェックボタンコンポーネント処理クラス
	*/
	//=========================================================================
	public class FlCheckButtonComponent : FlComponentBase
	{
		// Property ///////////////////////////////////////////////////////////
		/** チェックボタン */
		public FlCheckButton CheckButton { get { return _checkButton; } }

		// Member /////////////////////////////////////////////////////////////
		/** チェックボタン処理 */
		private FlCheckButton _checkButton = null;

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
			// Awake and OnEnable both call Create, so this guard keeps the first enable from
			// building a second check button.
			if (null != _checkButton) { return; }

			// 押下チェックボタン情報を生成する
			_checkButton = new FlCheckButton(
				_objectBase.Root, _objectBase.GameObject, _camera, "MOT_", "OBJ_hit");

			// チェックボタンの値を表示する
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
			if (null != _checkButton)
			{
				_checkButton.Release();
				_checkButton = null;
			}
			// Clearing _exist lets a later OnEnable rebuild the check button and makes the
			// OnDestroy that follows a disable skip Release.
			_exist = false;
		}

		//---------------------------------------------------------------------
		/**
		* チェックボタンの値を表示する
		*/
		protected override void DebugValue()
		{
			if (false == _exist) { return; }
			if (null == _checkButton) { return; }
		}
	}
}
