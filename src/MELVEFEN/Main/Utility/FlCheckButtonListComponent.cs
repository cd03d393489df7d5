/*
 * Scene component that builds one FlCheckButtonList from the object's root, motion and the
 * OBJ_btn_checkButton00_ path, using the camera the base chose. It releases the list when the
 * component is disabled or destroyed.
 */
namespace MELVEFEN.Main.Utility
{
	//=========================================================================
	/**
	* Offs用 チェックボタンリストコンポーネント処理クラス
	*/
	//=========================================================================
	public class FlCheckButtonListComponent : FlComponentBase
	{
		// Property ///////////////////////////////////////////////////////////
		/** チェックボタンリスト */
		public FlCheckButtonList CheckButtonList { get { return _checkButtonList; } }

		// Member /////////////////////////////////////////////////////////////
		/** チェックボタンリスト処理 */
		private FlCheckButtonList _checkButtonList = null;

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
			// building a second list.
			if (null != _checkButtonList) { return; }

			// 押下チェックボタン情報を生成する
			_checkButtonList = new FlCheckButtonList(
				_objectBase.Root, _objectBase.GameObject, _camera, "MOT_", "OBJ_btn_checkButton00_");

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
			if (null != _checkButtonList)
			{
				_checkButtonList.Release();
				_checkButtonList = null;
			}
			// Clearing _exist lets a later OnEnable rebuild the list and makes the OnDestroy that
			// follows a disable skip Release.
			_exist = false;
		}

		//---------------------------------------------------------------------
		/**
		* チェックボタンリストの値を表示する
		*/
		protected override void DebugValue()
		{
			if (false == _exist) { return; }
			if (null == _checkButtonList) { return; }
		}
	}
}
