/*
 * Adjusts how many placeholder deck cards are shown by toggling holder objects at the boundary
 * between inactive and active entries, as an instant step. The indexing relies on inactive holders
 * sitting at the front of the list, followed by the active ones.
 */
using System.Linq;

namespace Wizard.Battle.View.Vfx
{
    public class DummyDeckChangeCardVfx : VfxBase
    {
        private readonly bool m_isPlayer;
        private readonly int _changeCount;

        public DummyDeckChangeCardVfx(bool isPlayer,int changeCount)
        {
            m_isPlayer = isPlayer;
            _changeCount = changeCount;
        }

        /// <summary>
        /// removeCount is the change count minus one less than the number of active holders. With
        /// 10 active and _changeCount 12 it is 12 - 9 = 3, so three holders just below the boundary
        /// are activated. With _changeCount 7 it is -2, so two holders starting at the boundary are
        /// deactivated.
        /// </summary>
        public override void Play()
        {
            
            // 結果として残るデッキカードの枚数
            var removeCount =  _changeCount - 
                (BattleMgrBase.GetIns().GetCardParameterListInfo(m_isPlayer).HolderCards.Where(s => s.activeSelf == true).Count() - 1);
            // The number of inactive holders doubles as the boundary index between the inactive
            // front and the active rest.
            var activeInactiveCount = BattleMgrBase.GetIns().GetCardParameterListInfo(m_isPlayer).HolderCards.Where(s => s.activeSelf == false).Count();
            if (removeCount > 0)
            {
                // Walks down from the boundary, index count-1 then count-2, turning inactive
                // entries on.
                for (int i = 0; i < removeCount; i++)
                {
                    BattleMgrBase.GetIns().GetCardParameterListInfo(m_isPlayer).HolderCards[activeInactiveCount - (i + 1)].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < removeCount*-1; i++)
                {
                    BattleMgrBase.GetIns().GetCardParameterListInfo(m_isPlayer).HolderCards[activeInactiveCount + i].SetActive(false);
                }
            }
            IsEnd = true;
        }
    }
}
