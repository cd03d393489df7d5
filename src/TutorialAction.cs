/*
 * Describes one step of a tutorial script: the kind of player action expected, up to two card IDs,
 * and the callbacks a battle manager fires when the step becomes current, starts, succeeds or is
 * cancelled. When the step becomes current, SetupTargetCards turns the card IDs into GameObjects
 * by searching the live battle state reached through BattleMgrBase.
 */
using System.Linq;
using System;

using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;

public class TutorialAction
{
    public enum ActionType
    {
        ATTACK, PLAY, MULLIGAN_DRAG, MULLIGAN_SUBMIT, 
        EVOLVE_DRAG, EVOLVE_OPEN_DIALOGUE, EVOLVE, SELECT_SELF, SELECT_ENEMY, OPEN_DETAIL,
        POPUP, WAIT, NO_ACTION,
    }

    public ActionType actionType { get; private set; }

    /// <summary>
    /// IDs default to -1. Their meaning depends on actionType, and targetCardID2 is read only for
    /// ATTACK.
    /// </summary>
    public int targetCardID1;
    public int targetCardID2;
    public GameObject targetCardObject1;
    public GameObject targetCardObject2;

    /// <summary>
    /// OnBecomeCurrentActionFunc returns vfx that the manager gathers. The Action fields return
    /// nothing.
    /// </summary>
    public Func<VfxBase> OnBecomeCurrentActionFunc;
    public Action OnBecomeCurrentAction;
    public Action OnActionSuccess;
    public Action OnActionStart;
    public Action OnActionCancel;

    public TutorialAction( ActionType actionType, int targetCardID1 = -1, int targetCardID2 = -1 )
    {
        this.actionType = actionType;
        this.targetCardID1 = targetCardID1;
        this.targetCardID2 = targetCardID2;

        targetCardObject1 = null;
        targetCardObject2 = null;

        // It is subscribed in the constructor, so it is the first handler on
        // OnBecomeCurrentAction. Targets are resolved before any handlers the managers add later.
        OnBecomeCurrentAction += SetupTargetCards;
    }

    public void SetupTargetCards()
    {
        BattleCardBase card1 = null;
        BattleCardBase card2 = null;

        var me = BattleMgrBase.GetIns().BattlePlayer;
        var enemy = BattleMgrBase.GetIns().BattleEnemy;

        // Each type searches a different list and takes the first card whose BaseCardId matches,
        // so with duplicates the one earliest in the list wins. ATTACK also requires the player's
        // own card to be Attackable. The evolve and detail types search in-play cards without that
        // check.
        switch( actionType )
        {
            case ActionType.ATTACK:
                card1 = me.InPlayCards.FirstOrDefault( card => card.BaseParameter.BaseCardId == this.targetCardID1 && card.Attackable );
                card2 = enemy.ClassAndInPlayCardList.FirstOrDefault( card => card.BaseParameter.BaseCardId == this.targetCardID2 );
                break;
            case ActionType.PLAY:
                card1 = me.HandCardList.FirstOrDefault( card => card.BaseParameter.BaseCardId == this.targetCardID1 );
                break;
            case ActionType.SELECT_SELF:
                card1 = me.ClassAndInPlayCardList.FirstOrDefault( card => card.BaseParameter.BaseCardId == this.targetCardID1 );
                break;
            case ActionType.SELECT_ENEMY:
                card1 = enemy.ClassAndInPlayCardList.FirstOrDefault( card => card.BaseParameter.BaseCardId == this.targetCardID1 );
                break;
            case ActionType.EVOLVE_DRAG:
            case ActionType.EVOLVE_OPEN_DIALOGUE:
            case ActionType.EVOLVE:
            case ActionType.OPEN_DETAIL:
                card1 = me.InPlayCards.FirstOrDefault( card => card.BaseParameter.BaseCardId == this.targetCardID1 );
                break;
            case ActionType.MULLIGAN_DRAG:
                var playerMlgCtrl = BattleMgrBase.GetIns().m_MulliganMgr.PlayerMlgCtrl;
                card1 = playerMlgCtrl.GetFirstDrawList().FirstOrDefault( card => card.BaseParameter.BaseCardId == this.targetCardID1 );
                break;
            case ActionType.POPUP:
            case ActionType.MULLIGAN_SUBMIT:
            case ActionType.WAIT:
            case ActionType.NO_ACTION:
                break;
            // Every named ActionType has a case above, so this branch is reached only for a value
            // outside them.
            default:
                Toolbox.DebugManager.Log( "Tutorial action not supported: " + actionType );
                break;
        }

        // When no card is found, the field keeps whatever it held before: null from construction
        // or an object from an earlier call.
        if( card1 != null )
            targetCardObject1 = card1.BattleCardView.GameObject;
        if( card2 != null )
            targetCardObject2 = card2.BattleCardView.GameObject;

    }
}
