/*
 * A class card for simulated play: it builds a skill collection, completes it without adding any
 * skills, and sets the player's base life from the build info. Its view and effect creator are
 * null implementations, and its index is always 0.
 */
namespace Wizard.Battle.Card
{
public class VirtualClassBattleCard : ClassBattleCardBase
{
    public VirtualClassBattleCard(ClassBattleCardBase.ClassBuildInfo buildInfo) : base(buildInfo) {
        Skills = new SkillCollectionBase(this);
        Skills.Complete();
        PlayerData.SetBaseLife(buildInfo.life);
    }
    public override int Index { get { return 0; } }
    protected override View.BattleCardView CreateView(View.BattleCardView.BuildInfo buildInfo)
    {
        return new View.NullClassBattleCardView(buildInfo);
    }
    protected override View.Vfx.ICardVfxCreator CreateVfxCreator(bool isPlayer, View.BattleCardView battleCardView)
    {
        return View.Vfx.NullCardVfxCreator.GetInstance();
    }
}
}
