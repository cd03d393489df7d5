// An amulet in battle; a countdown amulet is destroyed when its count reaches zero.
using Wizard.Battle.View.Vfx;

public class FieldBattleCard : BattleCardBase
{
	public FieldBattleCard(BattleCardBase.BuildInfo buildInfo) : base(buildInfo)
	{
	}

	// Moves the countdown by the given amount (negative counts down); at zero the amulet breaks.
	public VfxBase ChangeChantCount(int add, SkillProcessor skillProcessor)
	{
		if (!IsChantField)
		{
			return NullVfx.GetInstance();
		}
		ChantCount = System.Math.Max(0, ChantCount + add);
		if (ChantCount > 0 || !IsOnField)
		{
			return NullVfx.GetInstance();
		}
		deathTypes.chantDestroy = true;
		return DestroyInPlay(skillProcessor, true);
	}
}
