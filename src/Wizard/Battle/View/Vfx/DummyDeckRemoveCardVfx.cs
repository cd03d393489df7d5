/*
 * Hides up to m_num placeholder deck cards for one side, starting at the first index after the
 * inactive holders, as an instant step.
 */
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class DummyDeckRemoveCardVfx : VfxBase
    {
        private readonly bool m_isPlayer;
        private readonly int m_num;

        public DummyDeckRemoveCardVfx(bool isPlayer, int num)
        {
            m_isPlayer = isPlayer;
            m_num = num;
        }

        public override void Play()
        {
            // Nothing is changed when no holder is active.
            if (BattleMgrBase.GetIns().GetCardParameterListInfo(m_isPlayer).HolderCards.Where(s => s.activeSelf == true).Count() > 0) 
            {
                var inactiveCount = BattleMgrBase.GetIns().GetCardParameterListInfo(m_isPlayer).HolderCards.Where(s => s.activeSelf == false).Count();
                for (int i = 0; i < m_num; i++)
                {
                    // The loop stops at the first index above MaxDeckCount; otherwise, with 3
                    // inactive holders and m_num 2, it deactivates indices 3 and 4.
                    if (i + inactiveCount <= BattleMgrBase.GetIns().MaxDeckCount)
                        BattleMgrBase.GetIns().GetCardParameterListInfo(m_isPlayer).HolderCards[i + inactiveCount].SetActive(false);
                    else
                        break;
                }
            }
            IsEnd = true;
        }
    }
}
