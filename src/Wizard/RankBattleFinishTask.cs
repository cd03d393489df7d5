/*
 * Reports the outcome of a rank battle and updates local state from the reply. SetParameter builds
 * the request and decides from the result type whether the battle was a win. Parse fills a fresh
 * RankMatchFinish detail through BattleFinishResponsProcessing and turns the returned totals into
 * point changes measured against PlayerStaticData. It then swaps the rank texture if the rank
 * moved, and adds to the class character's battle and win counts.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// ランクマッチ戦闘終了タスク.
    /// </summary>
    public class RankBattleFinishTask : FinishTaskBase
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class RankBattleFinishParam : BaseParam
        {
            public int class_id;
            public int result_type;
            public int total_turn;
            public int evolve_count;
            public int enemy_evolve_count;
            public int evolve_count_a;
            public int evolve_count_b;
        }

        public RankBattleFinishTask()
        {
            type = ApiType.Type.RankMatchFinish;
        }

        /// <summary>
        /// Class ID and win flag captured in SetParameter, so that Parse can update the class
        /// character counts without reading them back from Params.
        /// </summary>
        private int sendClassId;
        private bool isWin;
		
		/// <summary>
		/// 引数登録
		/// </summary>
		/// <param name="class_id">使用クラスチャラID.</param>
		/// <param name="result_type">當戦の結果の種類.</param>
		/// <param name="total_turn">総ターン数.</param>
		/// <param name="evolve_count">進化回数.</param>
		/// <param name="enemy_evolve_count">相手の進化回数.</param>
		/// <param name="evolve_count_a">自分A側進化回数.</param>
		/// <param name="evolve_count_b">自分B側進化回数.</param>
        public void SetParameter(
            int class_id,
            int result_type,
            int total_turn,
            int evolve_count,
            int enemy_evolve_count,
            int evolve_count_a,
            int evolve_count_b
        )
        {
            // The win decision is made here, from the status the caller passes in, and not from
            // the server reply.
            RankBattleFinishParam p = new RankBattleFinishParam();

            //勝敗のチェック
            isWin = TaskManager.IsWinBattleFinishStatus((TaskManager.BattleFinishStatus)result_type);

            p.class_id = class_id;
            p.result_type = result_type;
            p.total_turn = total_turn;
            p.evolve_count = evolve_count;
            p.enemy_evolve_count = enemy_evolve_count;
            p.evolve_count_a = evolve_count_a;
            p.evolve_count_b = evolve_count_b;
            Params = p;

            sendClassId = class_id;
        }

        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            // Results other than 1 return before any shared data, texture or class count is
            // touched.
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }

            Data.RankMatchFinish.data = new RankMatchFinishDetail();

            // Every point, level and streak field starts at zero and gets an empty promotion-match
            // object, so a field the processing leaves alone reads as zero instead of holding a
            // stale value.
            Data.RankMatchFinish.data.before_battle_point = 0;
            Data.RankMatchFinish.data.battle_point = 0;
            Data.RankMatchFinish.data.before_master_point = 0;
            Data.RankMatchFinish.data.master_point = 0;
            Data.RankMatchFinish.data.class_chara_experience = 0;
            Data.RankMatchFinish.data.class_chara_level = 0;
            Data.RankMatchFinish.data.successive_win_number = 0;
            Data.RankMatchFinish.data.successive_win_bonus = 0;
            Data.RankMatchFinish.data.user_promotion_match = new UserPromotionMatch();

            // After filling, battle_point and master_point are overwritten with the returned total
            // minus the stored pre-battle total. For example, after_battle_point 1230 with
            // UserBattlePoint 1200 gives 30. This relies on PlayerStaticData still holding the
            // totals from before this battle.
            new BattleFinishResponsProcessing().Processing(ResponseData, Data.RankMatchFinish.data);

            //ノルマを引いた正式なバトルポイントを再格納
            Data.RankMatchFinish.data.battle_point = Data.RankMatchFinish.data.after_battle_point - PlayerStaticData.UserBattlePoint;
            //ノルマを引いた正式なマスターポイントを再格納
            Data.RankMatchFinish.data.master_point = Data.RankMatchFinish.data.after_master_point - PlayerStaticData.UserMasterPoint;

            // ランクの変更フラグ設定
            int nowRank = PlayerStaticData.UserRank;
            // The rank image changes only when the returned user_rank differs from the stored
            // rank. Both ranks are passed as two-digit strings, so a move from rank 5 to rank 6
            // passes "05" and "06".
            if (nowRank != Data.RankMatchFinish.data.user_rank)
            {
                // ランクが変わった
                PlayerStaticData.UserRankTexture.ChangeTexture(
                    nowRank.ToString("00"),
                    Data.RankMatchFinish.data.user_rank.ToString("00")
                );
            }

            //ClassCharaPrm
            {
                // sendClassId must exist in the class character table. The battle count rises on
                // every parsed reply, while the win count rises only when isWin was set.
                int classId = sendClassId;
                ClassCharaPrm classCharaPrm = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[classId];

                classCharaPrm.AddClassCharaBattleCount();
                if (isWin)
                {
                    classCharaPrm.AddClassCharaWin();
                }
            }

            return ret;
        }

    }
}
