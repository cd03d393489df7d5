/*
 * MonoBehaviour base that ties a scene object to the FlBase the root manager holds for it and
 * drives a subclass through Unity's lifecycle. Awake and OnEnable both call Create, and OnDisable
 * and OnDestroy both call Release. Update forwards to UpdateComponent only while _exist is true.
 * Create succeeds only when the FlBase lookup does, then picks the input camera with GetCamera.
 */
namespace MELVEFEN.Main.Utility
{
	using UnityEngine;
	using MELVEFEN.Main;

	//=========================================================================
	/**
	* Offs用 コンポーネント処理基底クラス
	*/
	//=========================================================================
	public class FlComponentBase : MonoBehaviour
	{
		// Member /////////////////////////////////////////////////////////////
		/** 入力操作に使用するカメラ */
		protected Camera _camera;
		/** 有効かフラグ */
		protected bool _exist;
		/** 処理クラス */
		protected FlBase _objectBase = null;
		
		// Unity Method ///////////////////////////////////////////////////////
		//---------------------------------------------------------------------
		/**
		* Inspectorで値が変更になった際
		*/
		private void OnValidate()
		{
			// The editor calls OnValidate when inspector values change, possibly before Create has
			// run; the guard skips DebugValue until then.
			if (false == _exist) { return; }

			// デバッグ値を表示する
			DebugValue();
		}

		//---------------------------------------------------------------------
		/**
		* 破棄される際
		*/
		private void OnDestroy()
		{
			// Subclass Release methods clear _exist, so once OnDisable has released, the OnDestroy
			// that follows does nothing.
			if (false == _exist) { return; }

			// 解放する
			Release();
		}

		//---------------------------------------------------------------------
		/**
		* 無効になった際
		*/
		private void OnDisable()
		{
			if (false == _exist) { return; }

			// 解放する
			Release();
		}

		//---------------------------------------------------------------------
		/**
		* 生成される際
		*/
		private void Awake()
		{
			// 生成する
			Create();
		}

		//---------------------------------------------------------------------
		/**
		* 有効になった際
		*/
		private void OnEnable()
		{
			// 生成する
			Create();
		}

		//---------------------------------------------------------------------
		/**
		* 更新処理
		*/
		private void Update()
		{
			if (false == _exist) { return; }

			// コンポーネントを更新する
			UpdateComponent();
		}

		// Public Method //////////////////////////////////////////////////////
		//---------------------------------------------------------------------
		/**
		* 生成する
		*/
		protected virtual void Create()
		{
			// 処理クラスを取得する
			_exist = false;
			// _objectBase must be set before GetCamera runs, since GetCamera reads its LayerIndex.
			_objectBase = FlMonoSingleton<FlRootManager>.Instance.GetFlBaseFromGameObject<FlBase>(gameObject);
			if (null == _objectBase) { return; }

			// 存在している
			_exist = true;

			// 使用するカメラを取得する
			_camera = GetCamera();
		}

		//---------------------------------------------------------------------
		/**
		* コンポーネントを更新する
		*/
		protected virtual void UpdateComponent()
		{
		}

		//---------------------------------------------------------------------
		/**
		* デバッグ値を表示する
		*/
		protected virtual void DebugValue()
		{
		}

		//---------------------------------------------------------------------
		/**
		* 解放する
		*/
		protected virtual void Release()
		{
		}

		//---------------------------------------------------------------------
		/**
		* 使用するカメラを取得する
		*/
		protected virtual Camera GetCamera()
		{
			if (false == _exist) { return null; }
			// With no cameras there is nothing to return, and this guard also keeps the final
			// index-0 access from failing.
			if (0 >= Camera.allCameras.Length) { return null; }

			// レイヤー判定でカメラが見つかるか
			foreach (var camera in Camera.allCameras)
			{
				// The loop returns the first camera that either shares a bit between its culling
				// mask and LayerIndex or is orthographic. For example, given [a perspective camera
				// sharing no bit, an orthographic camera], the second one is returned.
				if (0 != (camera.cullingMask & _objectBase.LayerIndex))
				{
					return camera;
				}

				// ゲーム中のUIはオーソカメラのみの使用なのでオーソカメラかチェック
				if (false == camera.orthographic)
				{
					continue;
				}
				return camera;
			}

			// リストの先頭を返す
			return (Camera.allCameras[0]);
		}
	}
}
