/*
 * Does nothing as a skill: Start returns the shared empty visual, and CheckCondition always
 * reports the condition as unmet.
 */
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;
using Debug = Cute.DebugManager;

/// <summary>
/// スキル解説:
/// 新規スキルを追加するときの土台にするのに使用するだけの
/// 空クラス
/// </summary>
public class Skill_none : SkillBase
{
	public Skill_none(SkillParameter skillPrm, string option)
		: base(skillPrm, option)
	{
	}

	/// <summary>
	/// コールバックで実行
	/// </summary>
	/// <param name="parameter"></param>
	/// <returns></returns>
	public override VfxBase Start(CallParameter parameter)
	{
		return NullVfx.GetInstance();
	}

	/// <summary>
	/// ステータス変化の条件
	/// </summary>
	public override bool CheckCondition(
		BattlePlayerReadOnlyInfoPair playerInfoPair,
		BattlePlayerReadOnlyInfoPair pastPlayerInfoPair,
		SkillConditionCheckerOption option,
		bool isPrePlay)
	{
		// Returns false regardless of any input.
		return false;
	}

}
