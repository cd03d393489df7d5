// The local user's side of a battle: its view is the player battle view and it owns the user's emote buttons.
using System.Collections.Generic;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public class BattlePlayer : BattlePlayerBase
{
	private readonly BattlePlayerView m_view;
	// One view without scene objects, shared by every simulated copy of this side.
	private BattlePlayerView m_virtualView;
	public IPlayerEmotion PlayerEmotion { get; private set; }

	public BattlePlayer(BattleMgrBase battleMgr) : base(battleMgr, false)
	{
		m_view = new BattlePlayerView(this);
	}

	private BattlePlayer(BattleMgrBase battleMgr, BattlePlayerView view) : base(battleMgr, true)
	{
		m_view = view;
	}

	public override bool IsPlayer { get { return true; } }

	public override BattlePlayerView PlayerBattleView { get { return m_view; } }

	public override BattlePlayerViewBase BattleView { get { return m_view; } }

	public void SetPlayerEmotion(IPlayerEmotion emotion)
	{
		PlayerEmotion = emotion;
		SetEmotion(emotion);
	}

	public override VfxBase LoadResources(Wizard.Battle.Resource.IBattleResourceMgr resourceMgr)
	{
		var vfx = base.LoadResources(resourceMgr);
		return PlayerEmotion == null ? vfx : ParallelVfxPlayer.Create(vfx, PlayerEmotion.LoadResource());
	}

	/// <summary>
	/// The real side builds the view-less view once and reuses it for every copy; a virtual side
	/// passes on its own view, which is already that shared one.
	/// </summary>
	public override BattlePlayerBase CreateVirtualPlayer()
	{
		if (m_virtualView == null)
		{
			m_virtualView = IsVirtual ? m_view : new NullPlayerBattleView();
		}
		var player = new BattlePlayer(_battleMgr, m_virtualView);
		// The copy carries the same view, so copies made from it reuse it too.
		player.m_virtualView = m_virtualView;
		// The emote object is handed on as is, so the copy and its source use the same one.
		player.PlayerEmotion = PlayerEmotion;
		return player;
	}

	protected override VfxBase CreateDrawVfx(List<BattleCardBase> drawCards)
	{
		// Virtual copies and empty draws get no animation.
		if (IsVirtual || drawCards.Count == 0)
		{
			return NullVfx.GetInstance();
		}
		// Card resources load first, then the cards move into the hand, then the closing step
		// runs, one after another.
		return SequentialVfxPlayer.Create(new LoadDrawCardsResourcesVfx(drawCards), new PlayerDrawCardVfx(drawCards), new PlayerEndDrawVfx(drawCards));
	}
}
