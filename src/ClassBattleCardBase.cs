// The leader card of one side: class id, leader life, leader views; its death ends the battle (OnDamageDestroy).
using Wizard.Battle.Resource;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using UnityEngine;

public class ClassBattleCardBase : BattleCardBase
{
	public class ClassBuildInfo : BattleCardBase.BuildInfo
	{
		public int classId;
		public int life;

		public ClassBuildInfo(int classId, int life, bool isPlayer, BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer,
			IBattleResourceMgr resourceMgr, GameObject gameObject, BattleCamera battleCamera, BackGroundBase backGround)
			: base(0, 0, isPlayer, selfBattlePlayer, opponentBattlePlayer, resourceMgr, gameObject, battleCamera, backGround)
		{
			this.classId = classId;
			this.life = life;
		}
	}

	/// <summary>
	/// Only a ClassBuildInfo is accepted here, which is what lets ClassId and CreateView cast
	/// m_buildInfo back to it. The leader has no attack, and its base life comes from the build
	/// info.
	/// </summary>
	public ClassBattleCardBase(ClassBuildInfo buildInfo) : base(buildInfo)
	{
		PlayerData.SetBaseAtk(0);
		PlayerData.SetBaseLife(buildInfo.life);
		Skills = new SkillCollectionBase(this);
		Skills.Complete();
	}

	// Sets the leader's max life and current life (start of battle): below the max the rest counts as damage.
	public void SetLife(int life, int maxLife)
	{
		// Modifiers are cleared first, so MaxLife is measured against the new base life alone.
		PlayerData.ClearParameterModifier();
		// The higher value becomes the base life, so a life above maxLife raises the cap rather
		// than overflowing it. For example, life 25 and maxLife 20 give a base life of 25 and no
		// damage, while life 15 and maxLife 20 give 20 with 5 damage.
		PlayerData.SetBaseLife(System.Math.Max(life, maxLife));
		if (life < MaxLife)
		{
			PlayerData.DamageLife(MaxLife - life);
		}
	}

	public int ClassId { get { return ((ClassBuildInfo)m_buildInfo).classId; } }
	public override bool IsClass { get { return true; } }
	public ClassBattleCardViewBase ClassBattleCardView { get { return BattleCardView as ClassBattleCardViewBase; } }

	protected override BattleCardView CreateView(BattleCardView.BuildInfo buildInfo)
	{
		int classId = ((ClassBuildInfo)m_buildInfo).classId;
		if (m_buildInfo.isPlayer)
		{
			return new PlayerClassBattleCardView(buildInfo, classId);
		}
		return new EnemyClassBattleCardView(buildInfo, classId);
	}

	protected override ICardVfxCreator CreateVfxCreator(bool isPlayer, BattleCardView battleCardView)
	{
		var view = battleCardView as ClassBattleCardViewBase;
		// Clones made by VirtualClone may carry a null self player, in which case the vfx creator
		// gets no battle view.
		var battleView = m_buildInfo.selfBattlePlayer == null ? null : m_buildInfo.selfBattlePlayer.BattleView;
		if (isPlayer)
		{
			return new PlayerClassCardVfxCreator(view, battleView, m_buildInfo.resourceMgr);
		}
		return new EnemyClassCardVfxCreator(view, battleView, m_buildInfo.resourceMgr);
	}

	public override BattleCardBase VirtualClone(BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer)
	{
		// The clone is built with no game object, camera or background, and starts from
		// BaseMaxLife. CopyStateTo then carries the current state over.
		var clone = new Wizard.Battle.Card.VirtualClassBattleCard(new ClassBuildInfo(ClassId, BaseMaxLife, IsPlayer, selfBattlePlayer, opponentBattlePlayer,
			m_buildInfo.resourceMgr, null, null, null));
		CopyStateTo(clone);
		return clone;
	}
}
