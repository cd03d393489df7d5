/*
 * A field card for simulated play. It renders through a null view and a shared null effect
 * creator, so nothing is drawn, and it builds its skills through a simulation skill creator
 * instead of the normal one. Target info for random skills is queued in arrival order. The
 * UsedRandomSkill flag is exposed for outside code to set and read.
 */
using System.Collections.Generic;
using Wizard.Battle.Operation;

namespace Wizard.Battle.Card
{
public class VirtualFieldBattleCard : FieldBattleCard, IVirtualBattleCard
{
    public VirtualFieldBattleCard(BattleCardBase.BuildInfo buildInfo) : base(buildInfo) { }

    public bool UsedRandomSkill { get; set; }

    readonly Queue<SkillTargetInfo> _skillTargetInfoQueue = new Queue<SkillTargetInfo>();

    protected override View.BattleCardView CreateView(View.BattleCardView.BuildInfo buildInfo)
    {
        return new View.NullFieldBattleCardView(buildInfo);
    }

    protected override View.Vfx.ICardVfxCreator CreateVfxCreator(bool isPlayer, View.BattleCardView battleCardView)
    {
        return View.Vfx.NullCardVfxCreator.GetInstance();
    }

    protected override SkillCreator CreateSkillCreator(BattlePlayerBase selfBattlPlayer, BattlePlayerBase opponentBattlePlayer, Resource.IBattleResourceMgr resourceMgr)
    {
        return new SimulateSkillCreator(this, selfBattlPlayer, opponentBattlePlayer, m_buildInfo.resourceMgr);
    }

    /// <summary>
    /// The override is empty, so any call to hide the attack icon does nothing on this card.
    /// </summary>
    public override void ForceHideAttackIcon() {}

    //--------------------------------------------------------------------------------
    // スキル使用者になる場合、内容のベースになる情報を登録しておきます。
    // スキルを足す場合はスキルターゲット情報をキューイング
    // 足す内容は決まっていると仮定。
    public void AddRandomTargetInfo(SkillTargetInfo targetInfo)
    {
        _skillTargetInfoQueue.Enqueue(targetInfo);
    }
}
}
