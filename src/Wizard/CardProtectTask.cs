/*
 * Turns protection on or off for one card on the server, then updates the local FavoriteCardList
 * to match. Parse reads the card id and flag kept from SetParameter, so SetParameter must run
 * before the task does.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wizard
{
    public class CardProtectTask : BaseTask
    {
        public class CardProtectTaskParam : BaseParam
        {
			public int card_id;
			public bool is_protected;
        }
        /// <summary>
        /// This keeps the request values so that Parse can apply them after a successful reply.
        /// </summary>
        private CardProtectTaskParam _param;

        public CardProtectTask() : base()
		{
			this.type = ApiType.Type.CardProtect;
        }

        public void SetParameter(int card_id, bool is_protected)
        {
			_param = new CardProtectTaskParam();
            _param.card_id = card_id;
			_param.is_protected = is_protected;
			this.Params = _param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
            }

			var favorite_list = GameMgr.GetIns().GetDataMgrIns().FavoriteCardList;

			// The local list changes only after the server accepts the request: the card is added
			// when protection is on and removed when it is off.
			if( _param.is_protected )
			{
				favorite_list.Add( _param.card_id );
			}
			else
			{
				favorite_list.Remove( _param.card_id );
			}

			return ret;
        }
    }
}
