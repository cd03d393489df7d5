/*
 * Base store for sequence-numbered messages: a list of dictionaries that keep the number under the
 * key given to the constructor.
 */
using System.Collections.Generic;
using Cute;
using System;

/// <summary>
/// シーケンス保留用管理クラス
/// </summary>
public class StockSequenceMgr
{
	protected List<Dictionary<string,object>> sequenceDataList = new List<Dictionary<string, object>>();
	protected string sequenceName = string.Empty;
	
	public StockSequenceMgr(string name)
	{
		this.sequenceName = name;
	}
	
	/// <summary>
	/// データを削除する
	/// </summary>
	/// <param name="data">Data.</param>
	public void RemoveSelectData(Dictionary<string,object> data)
	{
		if (data != null)
		{
			//削除
			this.sequenceDataList.Remove (data);
		}
	}
	
	/// <summary>
	/// データを保留する
	/// </summary>
	/// <param name="data">Data.</param>
	public void StockData(Dictionary<string,object> data)
	{
		//保留
		this.sequenceDataList.Add(data);
	}
	
	public int GetSequenceNumber(Dictionary<string, object> data)
	{
		if (data.ContainsKey (sequenceName))
		{
			// Int32.Parse throws on non-numeric text; a missing key is logged and reads as 0.
			return Int32.Parse(data [sequenceName].ToString());
		}
		else
		{
			Cute.Toolbox.DebugManager.LogError("GetSequenceNumber Err ");
			return 0;
		}
	}
}
