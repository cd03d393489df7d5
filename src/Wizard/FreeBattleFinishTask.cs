/*
 * Reports the outcome of a free battle to the server. SetParameter keeps the class ID and builds
 * the request from the result type, the turn count and the evolve counts. After a base result of
 * 1, Parse replaces the shared FreeMatchFinish detail and has BattleFinishResponsProcessing fill
 * it from the reply.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// フリーバトル戦闘終了タスク.
    /// </summary>
    public class FreeBattleFinishTask : FinishTaskBase
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class FreeBattleFinishTaskParam : BaseParam
        {
            public int class_id;
            public int result_type;
            public int total_turn;
            public int evolve_count;
            public int enemy_evolve_count;
            public int evolve_count_a;
            public int evolve_count_b;
        }

        public FreeBattleFinishTask()
        {
            type = ApiType.Type.FreeMatchFinish;
        }

        /// <summary>
        /// Class ID from the last SetParameter call, kept for Parse because Params holds only the
        /// outgoing request.
        /// </summary>
        private int classId;

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="class_id">使用クラスチャラID.</param>
        /// <param name="resultType">当該バトルの結果御種類.</param>
        /// <param name="total_turn">総ターン数.</param>
        /// <param name="evolve_count">進化回数.</param>
        /// <param name="enemy_evolve_count">相手の進化回数.</param>
        /// <param name="evolve_count_a">自分A側進化回数.</param>
        /// <param name="evolve_count_b">自分B側進化回数.</param>
        public void SetParameter(
            int class_id,
            int resultType,
            int total_turn,
            int evolve_count,
            int enemy_evolve_count,
            int evolve_count_a,
            int evolve_count_b
        )
        {
            // Each call overwrites both classId and Params, so the last call decides what is sent
            // and what Parse uses.
            classId = class_id;

            FreeBattleFinishTaskParam p = new FreeBattleFinishTaskParam();
            p.class_id = class_id;
            p.result_type = resultType;
            p.total_turn = total_turn;
            p.evolve_count = evolve_count;
            p.enemy_evolve_count = enemy_evolve_count;
            p.evolve_count_a = evolve_count_a;
            p.evolve_count_b = evolve_count_b;
            Params = p;
        }

		
        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            // Results other than 1 return at once and leave the previous FreeMatchFinish data in
            // place.
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }

            // A new detail object is made for every successful reply, so no value from an earlier
            // battle carries over into this one.
            Data.FreeMatchFinish.data = new FreeMatchFinishDetail();

            new BattleFinishResponsProcessing().Processing(ResponseData, Data.FreeMatchFinish.data);

            //ClassCharaPrm
            {
                ClassCharaPrm classCharaPrm = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[classId];
            }

            return ret;
        }

    }
}
