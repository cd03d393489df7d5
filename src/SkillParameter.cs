// The fixed inputs of one skill: its owner card, both players, the resource manager, token ids and its effect.
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.Resource;

public class SkillParameter
{
	// The effect shown when the skill resolves (one entry of the card's skill effect columns).
	public class BuildInfo
	{
		public string effectPath;
		public string sePath;
		public EffectMgr.EngineType engineType = EffectMgr.EngineType.SHURIKEN;
		public EffectMgr.MoveType moveType = EffectMgr.MoveType.DIRECT;
		public float time;
	}

	public readonly BattleCardBase ownerCard;
	public readonly BattlePlayerBase selfBattlePlayer;
	public readonly BattlePlayerBase opponentBattlePlayer;
	public readonly IBattleResourceMgr resourceMgr;
	public readonly BuildInfo buildInfo;
	private readonly List<int> m_tokenIds;

	public SkillParameter(BattleCardBase ownerCard, BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer, IBattleResourceMgr resourceMgr, IEnumerable<int> tokenIds, BuildInfo buildInfo)
	{
		this.ownerCard = ownerCard;
		this.selfBattlePlayer = selfBattlePlayer;
		this.opponentBattlePlayer = opponentBattlePlayer;
		this.resourceMgr = resourceMgr;
		this.buildInfo = buildInfo ?? new BuildInfo();
		m_tokenIds = tokenIds == null ? new List<int>() : tokenIds.ToList();
	}

	public IEnumerable<int> TokenIds { get { return m_tokenIds; } }
}
