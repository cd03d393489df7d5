/*
 * Defines two plain records: one pairs a played card with its chosen target, the other pairs a
 * card with a damage amount given to its constructor.
 */
using System.Xml; //xml read
using Cute;
using UnityEngine;
using Toolbox = Cute.Toolbox;

namespace Wizard
{
    //===============
    //enemy用ツール
    //===============
    public class AISkillTargetInfo
    {
        public BattleCardBase playCard;
        public BattleCardBase target;
    }

    public class AIBanishCardInfo
    {
        public BattleCardBase playCard;
        public int damage;

        public AIBanishCardInfo( BattleCardBase _card, int _damage )
        {
            this.playCard = _card;
            this.damage = _damage;
        }
    }

}
