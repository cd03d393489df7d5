/*
 * Scene component that builds one FlImageNumber from the object's root and motion, passing the
 * OBJ_typ_num00_ and MOT_typ_num00 paths and no camera. It releases the image number when the
 * component is disabled or destroyed.
 */
namespace MELVEFEN.Main.Utility
{
	//=========================================================================
	/**
	* Offs用 画像数字コンポーネント処理クラス
	*/
	//=========================================================================
	public class FlImageNumberComponent : FlComponentBase
	{
		// Property ///////////////////////////////////////////////////////////
		/** 画像数字 */
		public FlImageNumber ImageNumber { get { return _imageNumber; } }

		// Member /////////////////////////////////////////////////////////////
		/** 画像数字処理 */
		private FlImageNumber _imageNumber = null;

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
			// building a second image number.
			if (null != _imageNumber) { return; }

			// 画像数字情報を生成する
			_imageNumber = new FlImageNumber(
				_objectBase.Root, _objectBase.GameObject, "MOT_", "OBJ_typ_num00_", "MOT_typ_num00");

			// 画像数字情報の値を表示する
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
			if (null != _imageNumber)
			{
				_imageNumber.Release();
				_imageNumber = null;
			}
			// Clearing _exist lets a later OnEnable rebuild the image number and makes the
			// OnDestroy that follows a disable skip Release.
			_exist = false;
		}

		//---------------------------------------------------------------------
		/**
		* 画像数字情報の値を表示する
		*/
		protected override void DebugValue()
		{
			if (false == _exist) { return; }
			if (null == _imageNumber) { return; }
		}
	}
}
