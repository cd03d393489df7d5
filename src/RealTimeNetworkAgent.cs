/*
 * Keeps a Socket.IO link for a live battle and carries messages both ways in order. Outgoing
 * messages get a send sequence number and wait in a StockEmitMgr, which emits them one at a time;
 * the server's ack of a number removes that message and sends the next. Incoming "synchronize"
 * packets are unpacked, decrypted and routed by their "uri": control messages are handled at once,
 * unnumbered ones play straight away, and numbered ones are stocked in a StockReceiveMgr and
 * played from Update, lowest number first. StartRecovery and GetRecoveryInfo move the battle id
 * and both counters in and out so that a new connection can resume.
 */
using UnityEngine;
using System.Collections.Generic;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using MiniJSON;
using LitJson;
using Cute;
using System;
using System.Linq;
using Wizard;
using Wizard.Battle.Recovery;

public class RealTimeNetworkAgent : MonoBehaviour {
	/// <summary>
	/// Key that holds the send sequence number in outgoing messages and in the acks matched against
	/// them.
	/// </summary>
	private const string sendSeqName = "pubSeq";
	/// <summary>
	/// Key read from incoming messages to order and deduplicate them.
	/// </summary>
	private const string receiveSeqName = "playSeq";
	private const string EmitMsg = "msg";
	private const string CategoryParameter = "cat";
	/// <summary>
	/// Key that counts how many times a queued message has been emitted; CreateEmitData starts it
	/// at 0 and EmitStockData raises it on each send.
	/// </summary>
	private static readonly string status_try = "try";
	protected const int ERROR_MAINTENANCE = 5; //サーバメンテ中
	protected string bid = string.Empty;
	protected SocketManager Manager;
	private MsgPack.BoxingPacker packer;
	private int viewerId;
	StockReceiveMgr stockReceiveMessageMgr;
	StockEmitMgr stockEmitMessageMgr;
	private Action onFinishedSend;
	/// <summary>
	/// Set by the disconnect event and cleared by the next ping ack, which also resends the head of
	/// the queue.
	/// </summary>
	protected bool isDisConnect;
	public ConnectionReporter connectionReporter;

	//リカバリ中の再生を遅らせるため退避するよう
	Dictionary<string, object> _frontReceiveData;
	//便宜上継承先から再生ができるようにpublicにしてるだけ
	public Matching returnMatching;
	/// <summary>
	/// Set only by EndRecovery after a failed recovery; while true, sending, pinging and receiving
	/// all return at once, and no shown code clears it.
	/// </summary>
	private bool _notEmit;
	private string errorLog = string.Empty;

	/// <summary>
	/// long.Parse throws FormatException while bid is still empty, which is the case until
	/// StartRecovery sets it.
	/// </summary>
	public long GetBattleId()
	{
		return long.Parse(bid);
	}
	
	public System.Action<Dictionary<string, object>> OnReceivedEvent { get; set; }

	/// <summary>
	/// Both managers are created here, before any message can arrive; DontDestroyOnLoad keeps the
	/// link alive across scene loads.
	/// </summary>
	protected virtual void Awake() {
		DontDestroyOnLoad(this.gameObject);
		packer = new MsgPack.BoxingPacker();
		stockReceiveMessageMgr = new StockReceiveMgr(receiveSeqName);
		stockEmitMessageMgr = new StockEmitMgr(sendSeqName);
		Application.logMessageReceived += LogCallbackHandler;
		connectionReporter = new ConnectionReporter(this);
	}

	void Update()
	{
		ReceiveDataPlay ();
	}

	/// <summary>
	/// 受信データを再生
	/// </summary>
	void ReceiveDataPlay()
	{
		if (!IsPlayReceiveDataOk ()) {
			return;
		}
		// Takes the lowest-numbered stocked message, even if lower numbers have not arrived yet,
		// so a gap does not hold up playback.
		Dictionary<string,object> playData = stockReceiveMessageMgr.GetFrontData();
		if (playData != null) {
			// Kept so that UpdateReceiveSequence can later remove exactly this message.
			_frontReceiveData = playData;
			PlayReceiveData (playData);

			//アニメーションが終わってから削除するので、アニメーションのないコマンドのみ
			var uriStr = playData ["uri"].ToString();
			//PlayHand or PlayHandActions 以外なら削除
			if (uriStr != RealTimeNetworkBattleAgent.NetworkDataURI.PlayHand.ToString() &&
			    uriStr != RealTimeNetworkBattleAgent.NetworkDataURI.PlayHandActions.ToString())
			{
				// PlayHand and PlayHandActions stay stocked until the caller calls
				// UpdateReceiveSequence after the animation; until then the next Update picks the
				// same message again unless IsPlayReceiveDataOk returns false.
				UpdateReceiveSequence ();
			}
		}
	}

	/// <summary>
	/// CalcMaxSequenceNumber must run before the removal so that the played message still counts
	/// toward the unbroken run. Example: max 4, with 5 and 6 stocked: max becomes 6, then 5 is
	/// removed; if 5 were removed first, max would stay 4.
	/// </summary>
	public void UpdateReceiveSequence()
	{
		//移動を削除 
		if (_frontReceiveData != null)
		{
			stockReceiveMessageMgr.CalcMaxSequenceNumber();
			stockReceiveMessageMgr.RemoveSelectData(_frontReceiveData);
		}
		// Cleared even when nothing was playing, so a second call does nothing.
		_frontReceiveData = null;
	}

	/// <summary>
	/// 受信データ再生OKかどうか
	/// </summary>
	/// <returns><c>true</c>, if play receive data ok was ised, <c>false</c> otherwise.</returns>
	public virtual bool IsPlayReceiveDataOk(Dictionary<string, object> playData = null)
	{
		return true;
	}

	/// <summary>
	/// Elapsed time since oldTimer, given in DateTime ticks, truncated to whole seconds; for
	/// example, 25,000,000 ticks is 2.5 s, which returns 2.
	/// </summary>
	private int GetTimeSpanSecond(long oldTimer)
	{
		DateTime d = DateTime.Now;
		long passageTime = d.Ticks - oldTimer;
		TimeSpan l_span = new TimeSpan(passageTime);
		return (int)l_span.TotalSeconds;
	}

	/// <summary>
	/// viewerId is stored for CreateEmitData, and every handler is registered before Open so that
	/// no early event is missed; the state returned is read right after Open.
	/// </summary>
	public SocketManager.States Connect(string uri ,int viewerId, Action onEveryTimeFail)
	{
		this.viewerId = viewerId;

		Debug.Log(string.Format("//// {0}", uri));

		// Create the Socket.IO manager
		var options = new SocketOptions ();
		options.AutoConnect = true;
		this.Manager = new SocketManager (new Uri(uri), options);

		this.Manager.Socket.On("disconnect", OnDisconnect);
		this.Manager.Socket.On("opponent_lost", OnOpponentLost);
		this.Manager.Socket.On("synchronize", OnReceived);
		this.Manager.Socket.On(SocketIOEventTypes.Error, (socket, packet, args) => {
			onEveryTimeFail.Call ();
			// onEveryTimeFail runs on every error, but a trace line is logged only when the text
			// differs from the previous one: errors A, A, B, A log A, B, A.
			if(args != null && args.Count() >= 1 && this.errorLog != args.First().ToString())
			{
				this.errorLog = args.First().ToString();
				TaskManager.GetInstance().AccumulateTraceLog(this.errorLog);
			}
		});

		this.Manager.Open();
		return this.Manager.State;
	}

	protected void LogCallbackHandler (string condition, string stackTrace, LogType type)
	{
		// Only exceptions and failed asserts go to the trace log.
		if (type == LogType.Exception || type == LogType.Assert)
		{
			TaskManager.GetInstance().AccumulateTraceLog(type.ToString() + "\n" + condition + " stack " + stackTrace);
		}
	}

	/// <summary>
	/// args[0] is the acknowledged sequence number; an ack for a number no longer queued, such as a
	/// repeat, is ignored. int.Parse throws if the argument is not numeric.
	/// </summary>
	protected virtual void OnAckCallback(Socket socket, Packet originalPacket, params object[] args)
	{
		var nubmer = int.Parse (args[0].ToString ());
		var ackData = stockEmitMessageMgr.GetSelectData (nubmer);
		if (ackData != null)
		{
			stockEmitMessageMgr.RemoveSelectData (ackData);
			EmitStockData ();
		}
	}

	protected virtual void OnAckCallbackPingStat (Socket socket, Packet originalPacket, params object[] args)
	{
		// A ping ack after a disconnect shows the link is back, so the queue head is resent.
		if (isDisConnect) {
			EmitStockData();
			isDisConnect = false;
		}
	}

	/// <summary>
	/// Sends only the first queued message, which is the oldest because messages are appended in
	/// order, and the next goes out when its ack arrives. When the queue is empty, onFinishedSend
	/// runs once. The try count is raised inside the stored dictionary, so a resend carries 2, then
	/// 3.
	/// </summary>
	protected virtual void EmitStockData ()
	{
		if (_notEmit) {
			return;
		}

		var allData = stockEmitMessageMgr.GetSequenceAllData ();
		if (allData == null || allData.Count == 0) {
			// The callback is cleared before it is called, so a callback that starts a new send
			// can register its own callback without it being wiped.
			var tmpFinishSend = onFinishedSend;
			onFinishedSend = null;
			tmpFinishSend.Call();
			return;
		}
		var emitData = allData [0];
		var tryCount = Convert.ToInt32(emitData[status_try].ToString());
		tryCount++;
		emitData [status_try] = tryCount;

		Debug.Log ("@@@@Emit" + emitData["uri"].ToString ());
		this.Manager.Socket.Emit (EmitMsg, OnAckCallback, CreatePackEmitData(emitData));
	}
	
	/// <summary>
	/// JSON text is AES-encrypted and the resulting string is MsgPack-packed; OnReceived reverses
	/// these steps in the opposite order.
	/// </summary>
	byte[] CreatePackEmitData(Dictionary<string, object> info)
	{
		string jsonStr = JsonMapper.ToJson (info);
		string encrptJsonStr = CryptAES.encryptForNode (jsonStr);
		return this.packer.Pack (encrptJsonStr);
	}
	
	protected void OnReceived(Socket socket, Packet packet, params object[] args) {
		if (_notEmit) {
			return;
		}

		// The payload arrives as the first binary attachment; if unpacking fails, the packet is
		// logged and dropped.
		var bin = packet.Attachments[0];
		Dictionary<string, object> dic = null;
		var string_message = string.Empty;
		try
		{
			string_message = this.packer.Unpack(bin) as string;
		} catch {
			TaskManager.GetInstance().AccumulateTraceLog("Unpack Error");				
			Debug.LogError("Unpack Error");				
			return;
		} 
		
		var dec = CryptAES.decryptForNode(string_message);
		dic = Json.Deserialize(dec) as Dictionary<string, object>;
		var urlStr = dic["uri"].ToString();

		Debug.Log ("@@@Received Uri " + urlStr);

		// 再開
		if (urlStr == "Resume")
		{
			// A Resume message carries the missed messages under "resume", and StockReceive queues
			// them.
			this.StockReceive(dic);
		}
		// メンテナンスだったら
		else if (urlStr == "Maintenance")
		{
			ShowMaintenanceError();
			// Maintenance and NodeError both close the socket and destroy the agent, so nothing
			// after them is processed.
			DestroyObj();
		}
		else if (urlStr == "NodeError")
		{
			// errorType defaults to 1 when the message does not carry one.
			int type = 1; 
			if( dic.ContainsKey("errorType"))type = Convert.ToInt32(dic["errorType"]);
			//API新設予定であるため、現在は共通エラーで表示させてもらう
			Wizard.ErrorDialog.Dialog.Create(type);
			DestroyObj();
		}
		else{
			ProcessingRecivedData(dic);
		}
	}
	
	/// <summary>
	/// A message without a number, or numbered 0, plays immediately and bypasses the queue. A
	/// numbered message is stocked only if CheckStockData accepts it, which drops numbers already
	/// played and duplicates.
	/// </summary>
	protected virtual void ProcessingRecivedData(Dictionary<string, object> receivedMessage)
	{
		// 確認票がなければ再生
		if (this.stockReceiveMessageMgr.IsNoStockData (receivedMessage)) {
			PlayReceiveData (receivedMessage);
			return;
		}
		// 通常
		if (this.stockReceiveMessageMgr.CheckStockData (receivedMessage) == false)
			return;

		this.stockReceiveMessageMgr.StockData (receivedMessage);
	}
	
	protected virtual void StockReceive(Dictionary<string, object> receivedMessage)
	{
		// Nothing is queued when "resume" is absent. OppoDisconnect entries are renumbered before
		// the check; because SequenceNumberMax does not change inside the loop, every such entry
		// in one list gets the same number.
		object resumeResponseData;
		if (receivedMessage.TryGetValue("resume",out resumeResponseData)) {
			List<object> data = resumeResponseData as List<object>;
			foreach( object oneData in data) {
				this.stockReceiveMessageMgr.SettingOppoDisconnectSequenceNumber(oneData as Dictionary<string, object>);
				Dictionary<string, object> messageOne = oneData as Dictionary<string, object>;
				if (this.stockReceiveMessageMgr.CheckStockData (messageOne))
					this.stockReceiveMessageMgr.StockData (messageOne);
			}
		}
	}

	protected virtual void PlayReceiveData (Dictionary<string, object> synchronizeData)
	{
		OnReceivedEvent.Call(synchronizeData);
	}

	void OnOpponentLost(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log("### OnOpponentLost");
	}

	void OnDisconnect(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log("### OnDisconnect");
		// Only sets the flag; the resend waits for the next ping ack.
		this.isDisConnect = true;
	}

	void OnDestroy() {
		Application.logMessageReceived -= LogCallbackHandler;
		ManagerClose();
	}

	/// <summary>
	/// Manager is nulled so that isOpen returns false and a repeated close does nothing.
	/// </summary>
	protected void ManagerClose()
	{
		if (this.Manager != null) {
			this.Manager.Close ();
		}
		this.Manager = null;
	}

	public bool isOpen()
	{
		if (this.Manager == null) {
			return false;
		}
		if (this.Manager.State == SocketManager.States.Open) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Numbering starts at 1, so matching is 2 and room is 3; the value is sent under "cat".
	/// </summary>
	public enum EmitCategory
	{
		battle = 1,
		matching,
		room,
		watch
	}
	
	/// <summary>
	/// Adds its keys to the caller's dictionary, and Dictionary.Add throws ArgumentException if
	/// info already holds "cat", "uri", "viewerId", "uuid", "bid" or "try". Each call replaces
	/// onFinishedSend, even with null, so only the last callback survives.
	/// </summary>
	public void EmitMsgPack(string uri, EmitCategory emitCategory, Dictionary<string, object> info, Action onFinishedSend = null, bool isGetableAck = true)
	{
		if(info == null)
		{
			info = new Dictionary<string, object>();
		}
		info.Add(CategoryParameter,(int) emitCategory);
		this.onFinishedSend = onFinishedSend;
		info = CreateEmitData(uri, info);
		EmitMsgUriPack(uri.ToString(), info, isGetableAck);
	}

	/// <summary>
	/// The ping bypasses the queue and carries the text "ping" in place of a send number. It
	/// reports the receive side's SequenceNumberMax as currentSeq, and its ack goes to
	/// OnAckCallbackPingStat.
	/// </summary>
	public void EmitPingStat(EmitCategory category)
	{
		if(_notEmit)
		{
			return;
		}
		var uriStr = "PingStat";
		var packCategory = CreateEmitData (uriStr,null);
		packCategory.Add (CategoryParameter, (int)category);
		packCategory.Add (sendSeqName, "ping");
		packCategory.Add ("currentSeq", stockReceiveMessageMgr.SequenceNumberMax);
		this.Manager.Socket.Emit(EmitMsg, OnAckCallbackPingStat, CreatePackEmitData(packCategory));
	}
	
	/// <summary>
	/// "bid" is added only once a battle id is set; the try count starts at 0.
	/// </summary>
	Dictionary<string,object> CreateEmitData(string uri, Dictionary<string,object> sendData)
	{
		if(sendData == null) sendData = new Dictionary<string,object>();
		sendData.Add("uri",uri.ToString());
		sendData.Add("viewerId",this.viewerId);
		sendData.Add("uuid", Certification.Udid);
		if (bid != string.Empty) {
			sendData.Add ("bid", bid);
		}
		sendData.Add (status_try, 0);
		return sendData;
	}

	protected virtual void EmitMsgUriPack(string uri, Dictionary<string,object> info, bool isGetableAck)
	{
		if (_notEmit) {
			return;
		}

		//ackほしい
		if(isGetableAck)
		{
			//順序番号付加する
			info.Add(sendSeqName , this.stockEmitMessageMgr.SequenceNumber+1);
			this.stockEmitMessageMgr.StockData(info);
			this.stockEmitMessageMgr.AddSequenceNumber();
			var allEmitData = stockEmitMessageMgr.GetSequenceAllData ();
			// Sends at once only when this message is the sole one queued; otherwise it waits for
			// the ack chain of the messages ahead of it.
			if (allEmitData != null && allEmitData.Count == 1)
			{
				EmitStockData();
			}
		}
		//ackいらない
		else
		{
			// No number, no queue and no resend: a message lost here is not retried.
			this.Manager.Socket.Emit(EmitMsg, CreatePackEmitData(info));
		}
	}

	#region Error処理
	protected virtual void ShowMaintenanceError()
	{
		Wizard.ErrorDialog.Dialog.Create( ERROR_MAINTENANCE );
	}
	#endregion Error処理
	
	public void DestroyObj()
	{
		ManagerClose();
		Destroy(this.gameObject);
	}

	/// <summary>
	/// The new manager drops every stocked message, resets the max to 0 and loses subscriptions
	/// made by SetUpdateSequenceNumberEvent, which must be repeated afterward.
	/// </summary>
	public void InitStockReceive()
	{
		this.stockReceiveMessageMgr = new StockReceiveMgr(receiveSeqName);
	}

	public void SetUpdateSequenceNumberEvent(Action method)
	{
		this.stockReceiveMessageMgr.OnUpdateMaxSequenceNumber += method;
		this.stockEmitMessageMgr.OnUpdateCurrentSequenceNumber += method;
	}

	/// <summary>
	/// Restoring the counters fires their update events. Battle types not listed leave
	/// returnMatching unchanged.
	/// </summary>
	public virtual void StartRecovery(string battleId, int maxSequenceNumber, int currentSequenceNumber, int turnState_, JsonData opponentInfoJsonData)
	{
		// 各マネージャーのリカバリ
		this.bid = battleId;
		this.stockReceiveMessageMgr.Recovery(maxSequenceNumber);
		this.stockEmitMessageMgr.Recovery(currentSequenceNumber);

		ToolboxGame.RealTimeNetworkBattle.SetCurrentMatchingStatus(RealTimeNetworkBattleAgent.MatchingStatus.Play);
		ToolboxGame.RealTimeNetworkBattle.StartPreparedStartTimer();

		switch (GameMgr.GetIns().GetDataMgrIns().m_BattleType) {
		case DataMgr.BattleType.FREEBATTLE:
			returnMatching = new Matching_Free(this);
			break;
		case DataMgr.BattleType.RANKBATTLE:
			returnMatching = new Matching_RankMatch(this);
			break;
		case DataMgr.BattleType.TWO_PICK:
			returnMatching = new Matching_TwoPick(this);
			break;
		case DataMgr.BattleType.ROOMBATTLE:
			returnMatching = new Matching_Room(this);
			break;
		}
	}
	
	public virtual void EndRecovery()
	{
		if (RecoveryManagerBase.failedRecoveryFlag)
			_notEmit = true;
	}

	/// <summary>
	/// turnState_ is always -1 at this level.
	/// </summary>
	public virtual void GetRecoveryInfo(out string battleId, out int maxSequenceNumber, out int currentSequenceNumber, out int turnState_)
	{
		battleId = this.bid;
		maxSequenceNumber = this.stockReceiveMessageMgr.SequenceNumberMax;
		currentSequenceNumber = this.stockEmitMessageMgr.SequenceNumber;
		turnState_ = -1;
	}
}
