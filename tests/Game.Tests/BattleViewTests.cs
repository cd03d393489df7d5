// The battle's card detail panel in a practice battle: a tap on a follower on the field shows it, and its evolve button evolves it.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class BattleViewTests : GameTest
	{
		static void Click(string path)
		{
			Assert.True(Home.Reach(path), "no " + path);
			Player.Game.Click(path);
			Runtime.Run(1f);
		}

		static void WaitForPlayerTurn(BattleMgrBase mgr)
		{
			Assert.True(Runtime.RunUntil(() => mgr.IsBattleEnd || mgr.BattlePlayer.IsSelfTurn && mgr.VfxMgr.IsEnd, 60f));
		}

		static string ObjectPath(BattleCardBase card)
		{
			Transform t = card.BattleCardView.Transform;
			return Home.Camera + "/Battle/BattleContainer/" + t.parent.name + "/" + t.name;
		}

		[Fact]
		public void TappedFollowerShowsTheDetailPanelAndItsEvolveButtonEvolves()
		{
			Home.Open();
			Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Quest");
			Click(Home.Page + "/MenuQuest/Practice");
			Click(Home.Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0");
			Click(Home.Dialog + "/button1");
			Click(Home.Camera + "/ClassSelectionPage/Class2");
			Click(Home.Camera + "/ClassSelectionPage/m_LevelPanel/Level1");
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is SingleBattleMgr && BattleMgrBase.GetIns().GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			var mgr = BattleMgrBase.GetIns();
			var me = mgr.BattlePlayer;
			var panel = mgr.m_DetailMgr.m_DetailPanelControl;
			WaitForPlayerTurn(mgr);
			// Followers are played until the side may evolve; a tap on one on the field opens its panel with the evolve button.
			for (int i = 0; i < 10 && !mgr.IsBattleEnd && !(me.IsEvolve && me.ClassAndInPlayCardList.Any(c => me.CanEvolution(c, false))); i++) {
				foreach (var unit in me.HandCardList.Where(c => c.IsUnit).OrderBy(c => c.Cost).ToList())
					if (unit.Cost <= me.Pp && !me.IsInPlayFull) mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(unit, true));
				Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
				if (me.IsEvolve && me.ClassAndInPlayCardList.Any(c => me.CanEvolution(c, false))) break;
				mgr.OperateMgr.PlayerTurnEnd(false);
				Runtime.Run(1f);
				WaitForPlayerTurn(mgr);
			}
			var follower = me.ClassAndInPlayCardList.First(c => me.CanEvolution(c, false));
			int ep = me.EvolCount;
			Player.Game.Command("press " + ObjectPath(follower));
			Runtime.Run(0.2f);
			Player.Game.Command("release " + ObjectPath(follower));
			Assert.True(Runtime.RunUntil(() => panel.IsShow, 5f), "no detail of the follower");
			follower = panel._card;   // the card under the finger: played cards stay under the hand grid, where names repeat
			Assert.True(follower.IsOnField && me.CanEvolution(follower, false));
			Assert.True(panel.EvolveButton.gameObject.activeSelf && panel.EvolveButton.isEnabled);
			// The evolve button asks for confirmation (the setting's default); the dialog's button evolves the follower.
			Click(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/DetailPanel/EvolutionButton");
			Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => follower.IsEvolution && mgr.VfxMgr.IsEnd, 20f));
			Assert.Equal(ep - follower.ConsumEp, me.EvolCount);
			Assert.False(panel.IsShow);
			Assert.Empty(Home.Exceptions);
		}
	}
}
