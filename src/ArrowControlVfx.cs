/*
 * Drives the targeting arrow in three steps. One effect shows the arrow between a start object and
 * its head through the battle manager's arrow control. Another eases the head toward a target
 * point each time it plays, and a third hides the arrow again. Each finishes within Play, so a
 * queue moves on at once.
 */
using UnityEngine;


public class StartArrowMoveVfx : VfxBase
{
    private readonly GameObject m_object;
    private readonly GameObject _startObject;
    private readonly GameObject _arrowHead;
    private readonly BattleMgrBase _battleMgr;
    
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="battleMgr">バトル管理インスタンス</param>
    /// <param name="startObject">矢印の始点オブジェクト</param>
    /// <param name="arrowHead">矢印の先端オブジェクト</param>
    public StartArrowMoveVfx(BattleMgrBase battleMgr, GameObject startObject, GameObject arrowHead)
    {
        _startObject = startObject;
        _arrowHead = arrowHead;
        _battleMgr = battleMgr;

    }

    /// <summary>
    /// 再生。
    /// </summary>
    public override void Play()
    {
        ArrowControl ArrowControl = _battleMgr.m_ArrowControl;
        ArrowControl.ShowArrow(_startObject, _arrowHead);
        IsEnd = true;
    }
}

public class AttackArrowMoveVfx : VfxBase
{
    private readonly Vector3 _pos;
    private readonly GameObject _arrowHead;
    private readonly BattleMgrBase _battleMgr;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="battleMgr">バトル管理インスタンス</param>
    /// <param name="arrowHead">矢印の先端オブジェクト</param>
    /// <param name="Pos">移動先座標</param>
    public AttackArrowMoveVfx(BattleMgrBase battleMgr, GameObject arrowHead, Vector3 Pos)
    {
        _pos = Pos;
        _arrowHead = arrowHead;
        _battleMgr = battleMgr;
    }

    /// <summary>
    /// 再生。
    /// </summary>
    public override void Play()
    {
        MoveArrow(_arrowHead);
            IsEnd = true;
    }

    /// <summary>
    /// 矢印の移動
    /// </summary>
    /// <param name="arrowHead"></param>
    private void MoveArrow(GameObject arrowHead)
    {
        // Moves the head half the remaining gap per play, so repeated plays toward a fixed point
        // close in step by step: 1 unit away becomes 0.5, then 0.25. The tilt grows with the gap
        // and is not clamped; an offset of 0.1 up gives 10 degrees about x.
        Vector3 posSub = _pos - arrowHead.transform.position;
        arrowHead.transform.rotation = Quaternion.Euler(posSub.y * 100, posSub.x * -100, 0);
        arrowHead.transform.position += posSub * 0.5f;
    }
}

public class StopArrowMoveVfx: VfxBase
{
    private readonly BattleMgrBase _battleMgr;

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="battleMgr">バトル管理インスタンス</param>
    public StopArrowMoveVfx(BattleMgrBase battleMgr)
    {
        _battleMgr = battleMgr;
    }

    /// <summary>
    /// 再生。
    /// </summary>
    public override void Play()
    {
        ArrowControl ArrowControl = _battleMgr.m_ArrowControl;
        ArrowControl.HideArrow();
        IsEnd = true;
    }
}
