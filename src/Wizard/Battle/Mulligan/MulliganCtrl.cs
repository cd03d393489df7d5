/*
 * Mulligan base control that swaps the cards a player gives up for cards from a supplied stock, in
 * both the hand and the deck, and builds the vfx sequence for the swap. MulliganCardChange records
 * each abandoned card's hand position, MulliganCardSelect rewrites the hand and deck from those
 * positions, and the MulliganVfx hook turns the resulting position-to-card map into visuals.
 * Subclasses override the vfx hooks, which return empty vfx here. A tutorial operate control also
 * hooks view drag events into the tutorial manager.
 */
using System.Collections.Generic;
using Wizard.Battle.Card;
using Wizard.Battle.Player;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Tutorial;

namespace Wizard.Battle.Mulligan
{
    /// <summary>
    /// 替牌管理类
    /// </summary>
    public abstract class MulliganCtrl
    {
        protected MulliganViewBase       m_MulliganView;

        public MulliganCtrl()
        {
            
        }

        /// <summary>
        /// 替牌开始前表现--等待阶段
        /// </summary>
        public virtual VfxBase StartMulliganVfx(BattlePlayerBase battlePlayer, SkillProcessor skillProcessor)
        {
            return NullVfx.GetInstance();
        }
        
        /// <summary>
        /// 确认替牌时表现--替牌过渡阶段
        /// </summary>
        public virtual VfxBase SubmitMulliganVfx()
        {
            return NullVfx.GetInstance();
        }
        
        /// <summary>
        /// 替牌动作中牌的前后状态变化，生成返回当前的替牌动作
        /// </summary>
        protected virtual VfxBase MulliganCardChange(IList<BattleCardBase> AbandonCards, IList<BattleCardBase> ExchangeStocks, BattlePlayerBase playerIns)
        {
            // An empty player is still returned when nothing is abandoned, so callers always get a
            // vfx.
            SequentialVfxPlayer mulliganVfx = new SequentialVfxPlayer();

            if (AbandonCards.Count > 0)
            {
                var posList = new List<int>();
                // Positions must be read before MulliganCardSelect runs, because the abandoned
                // cards are no longer in the hand afterwards.
                for (int i = 0; i < AbandonCards.Count; i++)
                {
                    var pos = playerIns.HandCardList.IndexOf(AbandonCards[i]);
                    posList.Add(pos);
                }

                // The stock list passed in is consumed: MulliganCardSelect removes the drawn cards
                // from it.
                var newList = MulliganCardSelect(AbandonCards, ExchangeStocks, posList, playerIns);
                var vfx = MulliganVfx(newList, AbandonCards);
                mulliganVfx.Register(vfx);
            }

            return mulliganVfx;
        }
        
        /// <summary>
        /// 替牌中根据输入修改本地容器数值
        /// </summary>
        protected IDictionary<int, BattleCardBase> MulliganCardSelect(IList<BattleCardBase> AbandonCards, IList<BattleCardBase> ExchangeStocks, IList<int> PosList, BattlePlayerBase playerIns)
        {
            var count = AbandonCards.Count;
            List<BattleCardBase> grabList = new List<BattleCardBase>();
            IDictionary<int, BattleCardBase> exchangeMap = new Dictionary<int, BattleCardBase>();


            // Takes the first count stock cards in order. The stock must hold at least count
            // cards, or indexing [0] throws.
            for (int i = 0; i < count; i++)
            {
                var card = ExchangeStocks[0];
                grabList.Add(card);
                ExchangeStocks.Remove(card);
            }

            // 手牌与牌堆的数据修改
            for (int i = 0; i < count; i++)
            {
                // abandon与deck的关系
                playerIns.DeckCardList.Remove(grabList[i]);
                // PosList is matched to AbandonCards by index. For example, abandoned cards at
                // positions 0 and 2 with stock [X,Y,Z] put X at 0 and Y at 2, leave the stock as
                // [Z], and return {0:X, 2:Y}.
                var pos = PosList[i];
                playerIns.HandCardList[pos] = grabList[i];
                // Abandoned cards go back to the end of the deck list.
                playerIns.DeckCardList.Add(AbandonCards[i]);

                // Dictionary.Add throws if the same position appears twice.
                exchangeMap.Add(new KeyValuePair<int, BattleCardBase>(pos, grabList[i]));
            }

            return exchangeMap;
        }

        /// <summary>
        /// 替牌双方的视觉表现，[newlist，oldlist]，返回当做stage的vfx
        /// </summary>
        protected virtual VfxBase MulliganVfx(IDictionary<int, BattleCardBase> newList, IList<BattleCardBase> oldList)
        {
            return NullVfx.GetInstance();
        }
    }

    /// <summary>
    /// 包含MulliganOperateControl行为的同时，显示新手引导
    /// </summary>
    public class TutorialMulliganOperateControl : MulliganOperateControl
    {
        private readonly TutorialBattleMgrBase _tutorialBattleMgrBase;
        public TutorialMulliganOperateControl(PlayerMulliganCtrl mulliganCtrl,TutorialBattleMgrBase tutorialBattleMgrBase)
            : base(mulliganCtrl)
        {
            this._tutorialBattleMgrBase = tutorialBattleMgrBase;
            // Connects the view's drag start, cancel and success events to the tutorial manager's
            // handlers.
            m_MulliganView.OnMulliganDragStart += tutorialBattleMgrBase.OnMulliganDragStart;
            m_MulliganView.OnMulliganDragCancel += tutorialBattleMgrBase.OnMulliganDragCancel;
            m_MulliganView.OnMulliganDragSuccess += tutorialBattleMgrBase.OnMulliganDragSuccess;
        }
        protected override bool IsCardDraggable(BattleCardBase hitCard)
        {
            // A card can be dragged only if the base rule allows it and the tutorial accepts it
            // for the current mulligan-drag action.
            return base.IsCardDraggable(hitCard)&&_tutorialBattleMgrBase.IsCardSelectableDuringCurrentAction(hitCard, TutorialAction.ActionType.MULLIGAN_DRAG);
        }
    }
}
