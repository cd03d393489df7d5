/*
 * Sends one request at a time to a server over Unity's WWW and hands the decoded reply to the
 * request's NetworkTask. The public Connect coroutine waits until no other request is running,
 * stores the task and its callbacks, and lets the task build its headers and body. It then runs
 * the private Connect, which waits up to TimeOut seconds of real time and branches into timeout,
 * HTTP error or success. On success the body is decoded from AES or Base64, unpacked from
 * MessagePack and passed to the task as LitJson data. The last task is kept when the UI asks for
 * it and its result code is not OK, so Retry can resend it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using LitJson;
using MsgPack;

namespace Cute
{
	public class NetworkManager : MonoBehaviour, IManager
	{
		/// <summary>
		/// Measured in seconds of realtimeSinceStartup, so a paused or slowed timeScale does not
		/// stretch the wait.
		/// </summary>
		public const float TimeOut = 30f;
		protected NetworkTask               lastRequestTask;   // 最後に呼んだリクエスト
		/// <summary>
		/// Stays set for the whole request. Any other public Connect call waits one frame at a time
		/// until it is cleared.
		/// </summary>
		private bool                        isConnect;         // 接続中フラグ
		/// <summary>
		/// Kept so that Retry can stop a request that is still running before it starts a new one.
		/// </summary>
		private IEnumerator                 connectCoroutine;  // 接続コルーチン
		public readonly MsgPack.BoxingPacker msgPacker = new MsgPack.BoxingPacker();
		
		[SerializeField]
		public Certification          _certification;         // 認証管理クラス
		
		// 通信制御UIメニュー
		public INetworkUI NetworkUI {
			get;
			set;
		}
		
		private bool                        isEncrypt = true; // 通信を暗号化するか
		private bool                        isDispLoading = true; // show the loading indicator while connecting
		
		void Start()
		{
			Toolbox.NetworkManager = this;
		}
		
		/// <summary>
		/// ネットワーク接続がされていること
		/// </summary>
		/// <returns></returns>
		public bool IsReachability()
		{
			// Only NotReachable counts as offline, so both carrier data and local network count as
			// reachable.
			return Application.internetReachability != NetworkReachability.NotReachable? true: false;
		}
		/// <summary>
		/// 通信接続
		/// </summary>
		/// <param name="task">通信クラス</param>
		/// <param name="callbackOnSuccess">成功した時に行う処理</param>
		/// <param name="callbackOnFailure">失敗した時に行う処理</param>
		public IEnumerator Connect(NetworkTask task,
		                           System.Action<NetworkTask.ResultCode> callbackOnSuccess = null,
		                           System.Action<NetworkTask.ResultCode> callbackOnFailure = null,
		                           System.Action<int> callbackOnResultCodeError = null,
		                           bool encrypt = true,
		                           bool dispLoading = true)
		{
			while (isConnect) yield return 0;
			isConnect = true;
			
			// Stored in fields because the private Connect reads them, and Retry reuses the values
			// from the last public call.
			isEncrypt = encrypt;
			isDispLoading = dispLoading;
			
			// DownloadContentTaskのインターネット判定は別なので省く
			bool isEnable = true;
			
			if( isEnable )
			{
				// -------------------------------------
				// タスク生成
				// -------------------------------------
				lastRequestTask = task;
				lastRequestTask.Initialize();
				
				// コールバック設定
				lastRequestTask.CallbackOnSuccess         = callbackOnSuccess;
				lastRequestTask.CallbackOnFailure         = callbackOnFailure;
				lastRequestTask.CallbackOnResultCodeError = callbackOnResultCodeError;
				
				lastRequestTask.PrepareHeaders();
				lastRequestTask.PreparePostData(isEncrypt);
				
				// The private overload reads lastRequestTask, so the task must be set and prepared
				// before this point.
				connectCoroutine = Connect();
				yield return StartCoroutine(connectCoroutine);
			}
		}
		
		// 通信コルーチン処理
		private IEnumerator Connect()
		{
			// -------------------------------------
			/// スクリーンを操作できない状態
			// -------------------------------------
			if (isDispLoading) NetworkUI.StartLoading(false);
			
			// Sends the Url, Body and Header prepared above, and a retry resends these same
			// values.
			WWW www = new WWW(lastRequestTask.Url, lastRequestTask.Body, lastRequestTask.Header);
			
			float endTime = Time.realtimeSinceStartup + TimeOut;
			while(!www.isDone && Time.realtimeSinceStartup < endTime)
			{
				yield return 0;
			}
			
			// -------------------------------------
			/// スクリーンを操作できる状態
			// -------------------------------------
			if (isDispLoading) NetworkUI.StopLoading();
			
			
			// -------------------------------------
			/// 時間エラー
			// -------------------------------------
			if(!www.isDone)
			{
				// The unfinished request is disposed on a worker thread rather than inside this
				// coroutine.
				disposeWWWInBackground(www);
				
				// 共通アラートポップアップ出さない
				if (!lastRequestTask.isSkipCommonTimeOutPopUp())
				{
					//ゲーム起動時のエラー
					if(lastRequestTask.GetType().Equals(typeof(Wizard.PackOpenTask))){
						// -------------------------------------
						NetworkUI.OpenGoToTitleErrorPopUp(
							Wizard.Data.SystemText.Get("ErrorHeader_0012"),
							Wizard.Data.SystemText.Get("Error_0012")
							//エラーコードは一番最初のTaskなので、常にエラーコードつかない
						);		
					}else{
						// Any task other than the start-up pack task gets the generic timeout
						// popup instead of the return-to-title popup.
						NetworkUI.OpenTimeOutErrorPopUp();
					}
				}
				
				// -------------------------------------
				// コールバック呼び出し.失敗した時
				// -------------------------------------
				if (lastRequestTask.CallbackOnFailure != null)
				{
					// The failure callback receives TimeOut here and Error in the HTTP branch, so
					// callers can tell the two cases apart.
					lastRequestTask.CallbackOnFailure(NetworkTask.ResultCode.TimeOut);
				}
			}
				/// -------------------------------------
				/// http通信エラー
				// -------------------------------------
			else if(!string.IsNullOrEmpty(www.error))
			{
				// 共通アラートポップアップ出さない
				if (!lastRequestTask.isSkipCommonHttpStatusErrorPopUp())
				{
					//ゲーム起動時のエラー
					if(lastRequestTask.GetType().Equals(typeof(Wizard.PackOpenTask))){
						// -------------------------------------
						// 強制タイトル戻り処理  
						// -------------------------------------
						NetworkUI.OpenGoToTitleErrorPopUp(
							Wizard.Data.SystemText.Get("ErrorHeader_0012"),
							Wizard.Data.SystemText.Get("Error_0012")
							//エラーコードは一番最初のTaskなので、常にエラーコードつかない
						);		
					}else{
						NetworkUI.OpenHttpStatusErrorPopUp();
					}
				}
				
				disposeWWWInBackground(www);
				
				// -------------------------------------
				// コールバック呼び出し.失敗した時
				// -------------------------------------
				if (lastRequestTask.CallbackOnFailure != null)
				{
					
					lastRequestTask.CallbackOnFailure.Invoke(NetworkTask.ResultCode.Error);
				}
			}
				/// -------------------------------------
				/// 通信完了
				// -------------------------------------
			else if(www.isDone)
			{
				try
				{
					byte[] binaryData = null;
					if (isEncrypt)
					{
						// Encrypted replies are decrypted from the response text straight into
						// bytes, while plain replies arrive as Base64 text.
						binaryData = CryptAES.decrypt(www.text);
					}
					else
					{
						binaryData = System.Convert.FromBase64String(www.text);
					}
					
					// The MessagePack map is written out as a JSON string and parsed again below,
					// so the task receives LitJson data.
					IDictionary<string, object> data = msgPacker.Unpack(binaryData) as IDictionary<string, object>;
					string jsonString = JsonMapper.ToJson(data);
					
					// 次のタスクを制御している場合は、一度もタッチされないところがある
					// nullチェック
					if (lastRequestTask != null) {
						// The task stores the data first and then checks its result code from that
						// data.
						lastRequestTask.SetResponseData(JsonMapper.ToObject(jsonString));
						
						
						lastRequestTask.CheckResultCode();
					}
				}
				catch (System.Exception ex)
				{
					if (isEncrypt){
						Debug.LogError(ex.Message);
						Debug.LogError(ex.StackTrace);
					}

					isConnect = false;
					throw ex;
					
				}
				finally
				{
					www.Dispose();
				}
				
			}
			
			
			// Reached on every path except the rethrow.
			ClearLastRequestTask();
			
			isConnect = false;
		}
		
		/// <summary>
		/// 保持しているリクエストタスクの削除
		/// </summary>
		public void ClearLastRequestTask()
		{
			// The task is dropped unless the UI wants it kept and its server result is not OK. A
			// kept task is the one Retry resends.
			if (NetworkUI.IsKeepLastRequest() == false ||
			    lastRequestTask.isServerResultCodeOK() == true )
			{
				lastRequestTask = null;
			}
		}

		/// <summary>
		/// リトライ処理
		/// </summary>
		public IEnumerator Retry()
		{
			// With no task kept there is nothing to resend, so only the failure popup is shown.
			if (lastRequestTask == null)
			{
				NetworkUI.OpenRetryFailErrorPopup();
			}
			else
			{
				if (connectCoroutine != null)
				{
					StopCoroutine(connectCoroutine);
				}
				// The stored task is sent again as it is, without preparing its headers or body
				// again. It uses the encryption and loading flags of the last public Connect.
				connectCoroutine = Connect();
				yield return StartCoroutine(connectCoroutine);
			}
		}

		/// <summary>
		/// 認証
		/// </summary>
		public void Certification()
		{
			//処理キャンセルできるように分離
			_certification.GenerateUdid();
		}

		/// <summary>
		/// タイトルに戻る
		/// </summary>
		public void ReturnToTitle()
		{
			// Turning keep-last-request off first makes ClearLastRequestTask drop the task
			// whatever its result code.
			NetworkUI.SetKeepLastRequest(false);
			ClearLastRequestTask();
			
			//再起動処理
			NetworkUI.SoftwareRest();
		}
		
		/// <summary>
		/// 2013/07/08 GOOGLE PLAY 対応
		/// 暗証番号チェック後、タイトルへ遷移せず、
		/// マイページへ遷移する場合の処理
		/// </summary>
		public void GoToMypage()
		{
			NetworkUI.SetKeepLastRequest(false);
			ClearLastRequestTask();
			
			NetworkUI.GoToMypage();
		}

		/// <summary>
		/// ストアに行く
		/// </summary>
		public void GoToStore()
		{
			//ゲームデータ削除分離
			lastRequestTask.GotoStore();

			// lastRequestTask.GotoStore has already run above, so a task must still be held when
			// GoToStore is called. Only after that is it released.
			NetworkUI.SetKeepLastRequest(false);
			ClearLastRequestTask();

			NetworkUI.SoftwareRest();
			
		}


		/// <summary>
		/// ゲーム終了
		/// </summary>
		public void QuitApplication()
		{
			NetworkUI.SetKeepLastRequest(false);
			ClearLastRequestTask();
			
			
			Application.Quit();
		}

		/// <summary>
		/// WWWを閉じる
		/// </summary>
		private void disposeWWWInBackground(WWW www)
		{
			// バックグラウンドでWWWのDisposeを実行
			var thread = new Thread( () => {
				Debug.Log("WWW dispose started in background thread.");
				www.Dispose();
				Debug.Log("WWW dispose finished.");
			}
		);
			// The caller does not wait for the thread, so disposal finishes in the background at
			// its own pace.
			thread.Start();
		}
	}
}
