using System.Collections.Generic;
using Wizard;

/// <summary>
/// パック開封情報詳細
/// </summary>
public class PackOpenDetail {
	/// <summary>
	/// パック一覧
	/// </summary>
	public List<CardPack> pack_list;
}
