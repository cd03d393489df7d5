/*
 * Test helper that turns comma-separated target text into card infos for a skill's owner.
 */
using Wizard.AutoTest;
using Wizard.Battle;
using Wizard.Battle.Operation;
using System.Collections.Generic;
using System.Linq;

namespace Wizard.Battle.Operation
{
	/// <summary>
	/// 操作コマンド用 スキル対象情報クラス
	/// </summary>
	public class SkillTargetInfo
	{
		/// <summary>
		/// オーナー情報
		/// </summary>
		public AutoTestBattleMgr.CardInfo OwnerInfo{get;private set;}
		/// <summary>
		/// 対象情報
		/// </summary>
		public IEnumerable<AutoTestBattleMgr.CardInfo> TargetCards{get;private set;}

		/// <summary>
		/// スキル対象情報コンストラクタ
		/// </summary>
		/// <param name="ownerInfo">スキルオーナー情報</param>
		/// <param name="targetTest">文字列型の対象情報</param>
		public SkillTargetInfo(AutoTestBattleMgr.CardInfo ownerInfo, string targetTest)
		{
			OwnerInfo = ownerInfo;
			// Select is deferred, so each enumeration of TargetCards builds new CardInfo objects,
			// each from one piece with fixed 0 and -1; "a,b" gives two.
			TargetCards = targetTest.Split(",".ToCharArray()).Select(i=>new AutoTestBattleMgr.CardInfo(i, 0, -1));
		}
	}
}
