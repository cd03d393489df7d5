/*
 * Replays spectated match messages in sequence order, with paced delays. OnBattleReceived takes
 * only "Watch" messages, and ParseBattleWatchData stores each "playlist" entry in a
 * StockReceiveMgr keyed on "seq", tracking the highest sequence seen. A coroutine started in Setup
 * on the room's network agent keeps taking the front stored entry. Only when that entry's sequence
 * is exactly one past the last processed one does it wait a computed delay, pass the entry to the
 * battle receiver with its URI and whether its "vid" is the local viewer, then advance the
 * processed number and remove the entry. Stop ends that coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;

namespace Wizard.RoomMatch
{
    public class WatchDataHandler
    {
        /// <summary>
        /// vidパラメータ
        /// </summary>
        protected const string DATA_PARAM_VID = "vid";

        /// <summary>
        /// uriパラメータ
        /// </summary>
        protected const string DATA_PARAM_URI = "uri";

        /// <summary>
        /// time パラメータ
        /// </summary>
        protected const string DATA_PARAM_TIME = "time";

        protected bool isEmitEnterRoom = false;

        /// <summary>
        /// ネットワークバトルマネージャ
        /// </summary>
        protected NetworkWatchBattleMgr _networkBattleMgr = null;

        /// <summary>
        /// コネクトコントローラ
        /// </summary>
        protected RoomConnectController _room = null;

        /// <summary>
        /// コルーチンの参照
        /// </summary>
        protected Coroutine _coroutineInBattle = null;

        /// <summary>
        /// シーケンス番号によるメッセージの待ち時間
        /// </summary>
        protected float _constWaitTime = 0f;

        /// <summary>
        /// 1つ前のデータの経過秒描画
        /// </summary>
        protected float _oldCurrentLocalTime= 0.0f;


        /// <summary>
        /// 受信したメッセージのうち最大のシーケンス番号を取得
        /// </summary>
        public int receivedMaxSequenceNum { get; protected set; }
        /// <summary>
        /// チーム戦用キャッシュメッセージマネージャ
        /// </summary>
        protected StockReceiveMgr stockReceiveMessageMgr = new StockReceiveMgr("seq");


       /// <summary>
       /// コンストラクタ
       /// </summary>
       /// <param name="waitTime">シーケンス番号によるデータの時間</param>
        public WatchDataHandler(NetworkWatchBattleMgr nBattleMgr, RoomConnectController room, float waitTime)
        {
            // Setup is virtual and called from the constructor, so a derived override runs before
            // the derived constructor body.
            Setup(nBattleMgr, room, waitTime);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="nBattleMgr"></param>
        protected virtual void Setup(NetworkWatchBattleMgr nBattleMgr, RoomConnectController room, float waitTime)
        {
            this._networkBattleMgr = nBattleMgr;
            this._room = room;
            // _constWaitTime is the target spacing between replayed messages, used by
            // GetCulculateWaitTime.
            this._constWaitTime = waitTime;
            //シーケンス番号でデータをソートして処理を行うコルーチン
            this._coroutineInBattle = _room.NetworkAgent.StartCoroutine(this.StockDataPlayer());
        }

        /// <summary>
        /// 終了
        /// </summary>
        public virtual void Stop()
        {
            if (this._room != null)
            {
                // A Unity coroutine has to be stopped on the same MonoBehaviour that started it,
                // which is the room's NetworkAgent here.
                this._room.NetworkAgent.StopCoroutine(this._coroutineInBattle);
            }
            else
            {
                UIManager.GetInstance().StopCoroutine(this._coroutineInBattle);
            }
        }

        /// <summary>
        /// 自分と相手とのやりとりデータ受信
        /// </summary>
        public void OnBattleReceived(Dictionary<string, object> received)
        {
            // Only the "Watch" URI is handled and other URIs are ignored; a message without a
            // "uri" key throws KeyNotFoundException.
            switch (received[DATA_PARAM_URI].ToString())
            {
                case "Watch":
                    ParseBattleWatchData(received);
                    break;
            }
        }

        /// <summary>
        /// 観戦権のデータを評価する
        /// </summary>
        /// <param name="received"></param>
        protected virtual void ParseBattleWatchData(Dictionary<string, object> received)
        {
            /// バトルに使われるパラメータ
            object playerList;

            // If "playlist" is missing, or its value is not a List<object>, the stock is left
            // unchanged.
            if (received.TryGetValue("playlist", out playerList))
            {
                List<object> stockPlayList = (playerList as List<object>);
                if (stockPlayList != null)
                {
                    for (int i = 0; i < stockPlayList.Count; i++)
                    {
                        var stockPlayerData = stockPlayList[i] as Dictionary<string, object>;
                        // Each entry must be a dictionary with a "seq" value that converts to int.
                        int recvSequenceNumNow = Convert.ToInt32(stockPlayerData["seq"]);
                        //一番大きいシーケンス番号を記録
                        if (receivedMaxSequenceNum < recvSequenceNumNow)
                        {
                            receivedMaxSequenceNum = Convert.ToInt32(stockPlayerData["seq"]);
                        }
                        //受信したシーケンス番号データがストックしている場合はストックへ
                        if (this.stockReceiveMessageMgr.CheckStockData(stockPlayerData) == true)
                        {
                            // Entries rejected by CheckStockData are dropped, but
                            // receivedMaxSequenceNum above still counts them.
                            this.stockReceiveMessageMgr.StockData(stockPlayerData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// シーケンス番号の一番大きい番号取得
        /// </summary>
        /// <returns></returns>
        public int GetWatchSequenceNum()
        {
            // Delegates to the stock manager.
            return this.stockReceiveMessageMgr.GetMaxSequenceNumber();
        }

        /// <summary>
        /// シーケンス番号の現状の番号
        /// </summary>
        /// <returns></returns>
        public int GetCurrentSequenceNumber()
        {
            return this.stockReceiveMessageMgr.SequenceAlreadyNumber;
        }

        /// <summary>
        /// シーケンス番号でデータをソートして処理を行うコルーチン
        /// </summary>
        protected virtual System.Collections.IEnumerator StockDataPlayer()
        {
            // Runs until Stop ends it, checking at most one entry per frame.
            while (true)
            {
                // 事前リクエストが送信しきるまでは処理しない
                if (ToolboxGame.RealTimeNetworkBattle && !ToolboxGame.RealTimeNetworkBattle.IsPlayReceiveDataOk(null))
                {
                    // While the real-time battle reports its receive data not ready, nothing is
                    // replayed and the loop retries next frame. With no RealTimeNetworkBattle
                    // present, this check is skipped.
                    yield return null;
                    continue;
                }
                var playData = this.stockReceiveMessageMgr.GetFrontData();
                if (playData != null)
                {
                    // Example: with SequenceAlreadyNumber at 4, an entry with seq 5 plays. If the
                    // front entry is 7, nothing plays that frame.
                    if (this.stockReceiveMessageMgr.GetSequenceNumber(playData) == this.stockReceiveMessageMgr.SequenceAlreadyNumber + 1)
                    {
                        float waitTime = GetCulculateWaitTime();

                        // The delay comes before dispatch, so consecutive messages are spaced out
                        // rather than applied in a burst.
                        yield return new WaitForSeconds(waitTime);
                        var isPlayer = this.isOwner(playData[DATA_PARAM_VID].ToString());
                        var key = playData[DATA_PARAM_URI].ToString();
                        // The URI string must name a NetworkDataURI member; otherwise Enum.Parse
                        // throws.
                        var uri = (RealTimeNetworkBattleAgent.NetworkDataURI) System.Enum.Parse(typeof(RealTimeNetworkBattleAgent.NetworkDataURI), key);
                        this._networkBattleMgr.GetNetworkBattleReceiver().ReceivedMessage(uri, true, playData, isPlayer, this);
                        // Advancing the processed number and removing the entry after dispatch
                        // make the next pass look for the following sequence.
                        this.stockReceiveMessageMgr.UpdateSequenceAlreadyNumber(playData);
                        this.stockReceiveMessageMgr.RemoveSelectData(playData);
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// 実際の待ち時間を算出
        /// </summary>
        protected float GetCulculateWaitTime()
        {
            //待ち時間算出用始点（※パケット送信で生じた待ち時間を除いた基準時間を計都するため）
            //開始直後はtrueでない可能性もありうる
            var sub = TimeNativePlugin.GetDeviceOperatingTime() - this._oldCurrentLocalTime;   //variab is time
            //次の経過秒オブジェクトの格納用変数
            this._oldCurrentLocalTime = TimeNativePlugin.GetDeviceOperatingTime();    //current  time

            // 命令キャッシュ待ち時間
            var waittime = this._constWaitTime - sub;

            // The delay is _constWaitTime minus the time since the previous call, clamped to 0..10
            // seconds. Example: a constant of 1.0 with 0.3 s elapsed gives 0.7; with 1.5 s elapsed
            // it gives 0; a constant of 15 with 2 s elapsed is capped at 10. The first call
            // measures from the initial value of 0.
            if (waittime <= 0.0f)
            {
                waittime = 0.0f;
            }
            else if (waittime > 10.0f)
            {
                waittime = 10.0f;
            }

            return waittime;
        }

        /// <summary>
        /// プレイヤーか
        /// </summary>
        /// <param name="idStr"></param>
        /// <returns></returns>
        public bool isOwner(string idStr)
        {
            // Compares the "vid" as an int with the local viewer ID; a non-numeric vid throws
            // FormatException.
            if (System.Convert.ToInt32(idStr) == GameMgr.GetIns().GetNetworkUserInfoData().GetSelfViewerId()) //相手先もオーナーが作る
            {
                return true;
            }
            return false;
        }
    }
}
