/*
 * Satisfies INextSceneSelector with no behavior: the constructor, Setup and Show all do nothing.
 */
using Cute;
using UnityEngine;
using Wizard;

public class RoomMatchNextSceneSelector : INextSceneSelector
{
    public RoomMatchNextSceneSelector(BattleResultNewControl battleResultControl)
    {
    }

    public void Setup(bool isWin, GameObject gameObject)
    {
    }

    public void Show()
    {

    }
}
