/*
 * Buffers numbered incoming messages and tracks SequenceNumberMax, the highest number up to which
 * every message has been played. CheckStockData admits only numbers above that which are not
 * already held, plus numbers assigned to OppoDisconnect entries. The agent plays the result of
 * GetFrontData, then calls CalcMaxSequenceNumber before removing that message.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using Cute;

/// <summary>
/// Receive保留用シーケンス管理クラス
/// </summary>
public class StockReceiveMgr : StockSequenceMgr
{
	#region Define Event
	public event Action OnUpdateMaxSequenceNumber;
	#endregion Define Event

	//最大シーケンス番号
	public int SequenceNumberMax {get; private set;}
	// the number of the last message played in order (watching, replays)
	public int SequenceAlreadyNumber {get; private set;}
	//切断された番号リスト
	private List<int> DisConnectIndexList = new List<int>();
	
	public StockReceiveMgr(string name) : base(name)
	{
	}
	
	/// <summary>
	/// A linear scan; when two entries share the smallest number, the first one found is kept.
	/// </summary>
	public Dictionary<string,object> GetFrontData()
	{
		//データがなければ帰る
		if (this.sequenceDataList.Count == 0)
		{
			return null;
		}
		int number = -1;
		Dictionary<string,object> data = new Dictionary<string,object>();
		//一番シーケンス番号が小さいものを探す
		foreach (var d in sequenceDataList)
		{
			if (number == -1 || GetSequenceNumber (d) < number)
			{
				number = GetSequenceNumber (d);
				data = d;
			}
		}
		return data;
	}
	
	/// <summary>
	/// 受信したデータを保留するかどうかを取得
	/// </summary>
	/// <returns><c>true</c>, if the data should be stocked, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	public bool CheckStockData(Dictionary<string,object> data)
	{
		//切断データか
		if (this.DisConnectIndexList.Any (d => d == GetSequenceNumber (data)))
		{
			return true;
		}
		//今の番号より大きいかどうか
		var dataSequenceNumber = GetSequenceNumber (data);
		//今の番号以下なら帰る
		if (dataSequenceNumber <= SequenceNumberMax)
		{
			return false;
		}
		//同じ番号が保留データにないか
		bool flag = sequenceDataList.Any (d => {
			return dataSequenceNumber == GetSequenceNumber(d);
		});
		if (flag)
		{
			return false;
		}
		return true;
	}

	public void SettingOppoDisconnectSequenceNumber (Dictionary<string,object> data)
	{
		if(data["uri"].ToString() == "OppoDisconnect")
		{
			// The number is stored as text; GetSequenceNumber parses it back.
			data[sequenceName] = (SequenceNumberMax + 1).ToString();
			this.DisConnectIndexList.Add(SequenceNumberMax+1);
		}
	}

	/// <summary>
	/// Advances the max only across an unbroken run. Example: max 4, with 5, 6 and 8 held: max
	/// becomes 5, then 6, and stops at the missing 7, firing the event twice.
	/// </summary>
	public void CalcMaxSequenceNumber()
	{
		int sequenceIndex = SequenceNumberMax + 1;
		while (true)
		{	
			if (sequenceDataList.Any(d => sequenceIndex == GetSequenceNumber(d)))
			{
				SequenceNumberMax = sequenceIndex;

				OnUpdateMaxSequenceNumber.Call ();
			}
			else
			{
				break;
			}
			sequenceIndex ++;
		}
	}

	/// <summary>
	/// 確認書データかどうかを取得
	/// </summary>
	/// <returns><c>true</c>, if number receive data, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	public bool IsNoStockData(Dictionary<string,object> data)
	{
		// A missing key and 0 both count as unnumbered.
		if (!data.ContainsKey(this.sequenceName))
			return true;
		
		int seqNum = GetSequenceNumber (data);
		return (seqNum == 0);
	}

	// A played message also raises the max, so a copy of it received again is not stocked.
	public void UpdateSequenceAlreadyNumber(Dictionary<string,object> data)
	{
		SequenceAlreadyNumber = GetSequenceNumber(data);
		SequenceNumberMax = Math.Max(SequenceNumberMax, SequenceAlreadyNumber);
	}

	// The highest number received: held, or already played.
	public int GetMaxSequenceNumber()
	{
		return sequenceDataList.Count == 0 ? SequenceAlreadyNumber : Math.Max(SequenceAlreadyNumber, sequenceDataList.Max(d => GetSequenceNumber(d)));
	}

	/// <summary>
	/// 最大のシーケンスナンバーを元に戻すメソッド
	/// </summary>
	public void Recovery(int maxSequenceNumber){
		this.SequenceNumberMax = maxSequenceNumber;
		
		OnUpdateMaxSequenceNumber.Call ();
	}
}
