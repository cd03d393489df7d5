/*
 * Test helper that turns comma-separated token IDs into card infos for a summoning skill's owner.
 */
using Wizard.AutoTest;
using Wizard.Battle;
using Wizard.Battle.Operation;
using System.Collections.Generic;
using System.Linq;

namespace Wizard.Battle.Operation
{
	/// <summary>
	/// 操作コマンド用 スキル召喚情報クラス
	/// </summary>
	public class SkillSummonInfo
	{
		/// <summary>
		/// オーナー情報
		/// </summary>
		public AutoTestBattleMgr.CardInfo OwnerInfo{get;private set;}
		/// <summary>
		/// トークン情報
		/// </summary>
		public IEnumerable<AutoTestBattleMgr.CardInfo> TokenInfos{get;private set;}

		/// <summary>
		/// スキル召喚情報コンストラクタ
		/// </summary>
		/// <param name="ownerInfo">スキルオーナー情報</param>
		/// <param name="tokenIdsText">文字列型のトークン情報 [","区切りでID列挙]</param>
		public SkillSummonInfo(AutoTestBattleMgr.CardInfo ownerInfo, string tokenIdsText)
		{
			OwnerInfo = ownerInfo;
			// Pieces are not trimmed, so "1, 2" passes " 2" on; the LINQ query is deferred and
			// builds new CardInfo objects on every enumeration.
			TokenInfos = tokenIdsText.Split(",".ToCharArray()).Select(i=>new AutoTestBattleMgr.CardInfo(i, 0, -1));
		}
	}
}
