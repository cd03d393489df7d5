/*
 * Holds outgoing messages until the server acks them, in the order they were stocked, and owns the
 * send counter. The agent numbers each message SequenceNumber+1, stocks it, calls
 * AddSequenceNumber and sends only the head of the list.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using Cute;

/// <summary>
/// Emit保留用シーケンス管理クラス
/// </summary>
public class StockEmitMgr : StockSequenceMgr
{
	public Action OnUpdateCurrentSequenceNumber;

	//シーケンス番号
	public int SequenceNumber { get; private set;}

	public StockEmitMgr(string name) : base(name)
	{
		this.SequenceNumber = 1;
	}

	/// <summary>
	/// シーケンス番号を増加させるメソッド
	/// </summary>
	public void AddSequenceNumber()
	{
		this.SequenceNumber++;

		OnUpdateCurrentSequenceNumber.Call ();
	}

	public Dictionary<string,object> GetSelectData(int num)
	{
		var data = sequenceDataList.FirstOrDefault (d => GetSequenceNumber (d) == num);
		if (data == null)
		{
			return null;
		}
		return data;
	}

	/// <summary>
	/// Returns the live list, so changes made through it change the queue.
	/// </summary>
	public List<Dictionary<string, object>> GetSequenceAllData()
	{
		return this.sequenceDataList;
	}

	public void Recovery(int sequenceNumber)
	{
		this.SequenceNumber = sequenceNumber;

		OnUpdateCurrentSequenceNumber.Call ();
	}
}
