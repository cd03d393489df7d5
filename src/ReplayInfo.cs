/*
 * A response holding ReplayInfoItem entries, each with a battle type and id, both class ids, the
 * opponent's profile values, the outcome and a UTC start time. Items has no initializer, so it
 * stays null until assigned.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Here the opponent emblem and degree ids are strings, unlike the int fields of ReplayDetail.
/// </summary>
public class ReplayInfo : HeaderData
{
	/// <summary>
	/// 対戦情報
	/// </summary>
	public List<ReplayInfoItem> Items;
}

/// <summary>
/// 対戦情報項目
/// </summary>
public class ReplayInfoItem
{
	/// <summary>
	/// 戦闘タイプ
	/// </summary>
	public int battle_type;

	/// <summary>
	/// 戦闘ID
	/// </summary>
	public long battle_id;
	
	/// <summary>
	/// 対戦相手の名前
	/// </summary>
	public string opponent_name;
	
	/// <summary>
	/// 自分が選択したクラスID
	/// </summary>
	public int class_id;

	/// <summary>
	/// 相手が選択したクラスID
	/// </summary>
	public int opponent_class_id;
	
	/// <summary>
	/// 相手の国フラグID
	/// </summary>
	public string opponent_country_code;
	
	/// <summary>
	/// 相手のエンブレムID
	/// </summary>
	public string opponent_emblem_id;
	
	/// <summary>
	/// 相手の称号ID
	/// </summary>
	public string opponent_degree_id;
	
	/// <summary>
	/// 1 : 勝ち
	/// 0 : 負け
	/// </summary>
	public bool is_win;

	/// <summary>
	/// 戦闘開始時のUTC時刻 
	/// </summary>
	public DateTime battle_start_time;
}
