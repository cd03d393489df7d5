// The battle's views in a practice battle: the hand zooms at a touch and a held hand card shows its detail, a card too dear
// for the play points is refused with the alert banner; a tap on a follower
// on the field shows its detail panel (while one is up, the middle follower's too, and its drag attacks), and its evolve button evolves it into its field layout with its numbers in the field icons;
// the evolution points' panel dragged onto a follower evolves it too; a token put from the hand onto the field stands at a
// played follower's scale and a tap on it shows its detail; a loading vfx put in a loading sequence loads once, then plays its main vfx.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Wizard.Battle.View.Vfx;
using Xunit;

namespace Game.Tests
{
	public class BattleViewTests : GameTest
	{
		static void WaitForPlayerTurn(BattleMgrBase mgr)
		{
			Assert.True(Runtime.RunUntil(() => mgr.IsBattleEnd || mgr.BattlePlayer.IsSelfTurn && mgr.VfxMgr.IsEnd, 60f));
		}

		static string ObjectPath(BattleCardBase card)
		{
			Transform t = card.BattleCardView.Transform;
			string path = t.name;
			for (t = t.parent; t.name != "BattleContainer"; t = t.parent) path = t.name + "/" + path;
			return Home.Camera + "/Battle/BattleContainer/" + path;
		}

		[Fact]
		public void TouchedHandZoomsAHeldCardShowsItsDetailAndACardTooDearIsRefusedWithAnAlert()
		{
			var mgr = BattleTests.StartPractice();
			var me = mgr.BattlePlayer;
			var panel = mgr.m_DetailMgr.m_DetailPanelControl;
			WaitForPlayerTurn(mgr);
			// The next turn draws a card the play points don't pay for.
			var dear = me.DeckCardList.First(c => c.Cost > me.PpTotal + 1);
			me.DeckCardList.Remove(dear);
			me.DeckCardList.Insert(0, dear);   // the next turn's draw
			mgr.OperateMgr.PlayerTurnEnd(false);
			Runtime.Run(1f);
			WaitForPlayerTurn(mgr);
			// The first touch on the pulled-in hand zooms it; the card then held shows its detail panel.
			var card = me.HandCardList.Last();
			Player.Game.Command("press " + ObjectPath(card));
			Player.Game.Command("release");
			Assert.True(Runtime.RunUntil(() => me.HandControl.GetHandState() == HandControl.HandState.ZOOM, 2f), "the hand did not zoom");
			Assert.False(panel.IsShow);
			Runtime.Run(0.5f);
			Player.Game.Command("press " + ObjectPath(card));
			Assert.True(Runtime.RunUntil(() => panel.IsShow, 2f), "no detail of the held card");
			Assert.Same(card, panel._card);
			Player.Game.Command("release");
			// That card, dragged up, shows the alert banner while held; let go, it stays in hand.
			Runtime.Run(0.5f);
			int pp = me.Pp;
			Player.Game.Command("press " + ObjectPath(dear));
			Player.Game.Command("drag " + Home.Camera + "/Battle/BattleContainer/Battle3DContainer/ClassRoot(Clone)#1/Collider");
			Runtime.Run(0.2f);
			Assert.True(mgr.m_AlertDialogue.activeSelf, "no alert");
			Assert.Equal(Wizard.Data.SystemText.Get("Battle_0155"), mgr.m_AlertDialogueLabel.text);
			Player.Game.Command("release");
			Runtime.Run(0.5f);
			Assert.Contains(dear, me.HandCardList);
			Assert.Equal(pp, me.Pp);
			Assert.False(mgr.m_AlertDialogue.activeSelf);
			// A full hand, its last card a follower the play points pay for: zoomed, that card lies on the screen, is held and played.
			var last = me.DeckCardList.First(c => c.IsUnit && c.Cost <= me.Pp && c.SkillDisc == "");
			me.DeckCardList.Remove(last);
			me.DeckCardList.Insert(BattlePlayerBase.HAND_MAX - me.HandCardList.Count - 1, last);
			while (me.HandCardList.Count < BattlePlayerBase.HAND_MAX) mgr.VfxMgr.RegisterSequentialVfx(me.TurnStartDraw(mgr.SkillProcessor));
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 10f));
			Assert.Same(last, me.HandCardList.Last());
			Assert.Equal(HandControl.HandState.ZOOM, me.HandControl.GetHandState());
			Player.Game.Command("press " + ObjectPath(last));
			Assert.True(Runtime.RunUntil(() => panel.IsShow && panel._card == last, 2f), "the last card was not taken");
			Player.Game.Command("drag " + Home.Camera + "/Battle/BattleContainer/Battle3DContainer/ClassRoot(Clone)#1/Collider");
			Player.Game.Command("release");
			Assert.True(Runtime.RunUntil(() => last.IsOnField && mgr.VfxMgr.IsEnd, 10f), "the last card was not played");
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void NetworkMulliganCardDraggedToTheGiveBackZoneIsExchanged()
		{
			var b = NetworkBattleTests.StartFreeBattle();
			var mgr = BattleMgrBase.GetIns();
			var me = mgr.BattlePlayer;
			string info = Home.Camera + "/Battle/BattleContainer/BattleUIContainer/MulliganInfo";
			Assert.True(Runtime.RunUntil(() => mgr.m_MulliganMgr.PlayerMlgCtrl != null && mgr.m_MulliganMgr.PlayerMlgCtrl.GetFirstDrawList().Count == 3 && mgr.VfxMgr.IsEnd, 30f), string.Join("\n", Home.Exceptions));
			// An opening-hand card (the last lies on top) dragged up to the give-back zone is marked; the submit swaps it for a card from the deck.
			var card = me.HandCardList.Last();
			Player.Game.Command("press " + ObjectPath(card));
			Player.Game.Command("drag " + info + "/AbandonZone");
			Player.Game.Command("release");
			Home.Click(info + "/SubmitBtn");
			Assert.True(Runtime.RunUntil(() => !me.HandCardList.Contains(card), 10f), "the card was not exchanged");
			Assert.Contains(card, me.DeckCardList);
			Assert.Equal(3, me.HandCardList.Count);
			b.Close();
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>Followers played (a fanfare's target given by touch) until the side may evolve one; that follower.</summary>
		static BattleCardBase Evolvable(BattleMgrBase mgr)
		{
			var me = mgr.BattlePlayer;
			WaitForPlayerTurn(mgr);
			for (int i = 0; i < 10 && !mgr.IsBattleEnd && !(me.IsEvolve && me.ClassAndInPlayCardList.Any(c => me.CanEvolution(c, false))); i++) {
				foreach (var unit in me.HandCardList.Where(c => c.IsUnit).OrderBy(c => c.Cost).ToList()) {
					if (unit.Cost > me.Pp || me.IsInPlayFull) continue;
					mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(unit, true));
					Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
					// A fanfare that asks for a target (e.g. 100121020's, when the enemy has a follower) gets it as a user gives it:
					// a press and release on one of the selectable cards.
					if (me.PlayerBattleView.isSpellSelect()) {
						var target = me.PlayerBattleView.GetSelectCardList().First(c => c.AreCanBeSelectedConditionsFulfilled);
						TutorialTests.Tap(ObjectPath(target));
						Assert.True(Runtime.RunUntil(() => !me.PlayerBattleView.isSpellSelect() && mgr.VfxMgr.IsEnd, 20f), "the target was not taken");
					}
				}
				if (me.IsEvolve && me.ClassAndInPlayCardList.Any(c => me.CanEvolution(c, false))) break;
				mgr.OperateMgr.PlayerTurnEnd(false);
				Runtime.Run(1f);
				WaitForPlayerTurn(mgr);
			}
			return me.ClassAndInPlayCardList.First(c => me.CanEvolution(c, false));
		}

		[Fact]
		public void TappedFollowerShowsTheDetailPanelAndItsEvolveButtonEvolves()
		{
			var mgr = BattleTests.StartPractice();
			var me = mgr.BattlePlayer;
			var panel = mgr.m_DetailMgr.m_DetailPanelControl;
			// Three followers played on the third turn: copies of a 1-cost one that may attack at once (put into the hand, for the test).
			WaitForPlayerTurn(mgr);
			while (me.PpTotal < 3) BattleTests.EndTurn(mgr);
			for (int i = 0; i < 3; i++) BattleRulesTests.Play(mgr, 100611050);
			var followers = me.ClassAndInPlayCardList.Where(c => !c.IsClass).ToList();
			Assert.Equal(3, followers.Count);
			// With the first one's panel up, a tap on the one in the middle slot shows its panel, and its drag onto the enemy
			// leader (or a follower of theirs in the way) attacks.
			TutorialTests.Tap(ObjectPath(followers[0]));
			Assert.True(Runtime.RunUntil(() => panel.IsShow && panel._card == followers[0], 5f), "no detail of the first follower");
			Runtime.Run(0.5f);   // the panel shown (its show takes a frame and a 0.1 s slide)
			TutorialTests.Tap(ObjectPath(followers[1]));
			Assert.True(Runtime.RunUntil(() => panel.IsShow && panel._card == followers[1], 5f), "the middle follower's tap was not taken");
			var enemy = mgr.BattleEnemy;
			var target = enemy.ClassAndInPlayCardList.FirstOrDefault(c => !c.IsClass && c.IsGuard) ?? enemy.Class;
			int life = target.Life;
			BattleTests.Drag(ObjectPath(followers[1]), target.IsClass ? Home.Camera + "/Battle/BattleContainer/Battle3DContainer/ClassRoot(Clone)#1/Collider" : ObjectPath(target));
			Assert.True(Runtime.RunUntil(() => target.Life < life || !enemy.ClassAndInPlayCardList.Contains(target), 20f), "the middle follower's drag did not attack");
			// A tap on a follower on the field, once the side may evolve, opens its panel with the evolve button.
			var follower = Evolvable(mgr);
			int ep = me.EvolCount;
			Player.Game.Command("press " + ObjectPath(follower));
			Runtime.Run(0.2f);
			Player.Game.Command("release " + ObjectPath(follower));
			Assert.True(Runtime.RunUntil(() => panel.IsShow, 5f), "no detail of the follower");
			Assert.True(follower.IsOnField && me.CanEvolution(follower, false));
			Assert.True(panel.EvolveButton.gameObject.activeSelf && panel.EvolveButton.isEnabled);
			// The evolve button asks for confirmation (the setting's default); the dialog's button evolves the follower.
			Assert.NotEmpty(Home.Text(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/DetailPanel/MainPanel/EvolutionButton/Label"));
			Home.Click(Home.Camera + "/Battle/BattleContainer/BattleUIContainer/DetailPanel/MainPanel/EvolutionButton");
			Assert.NotEmpty(Home.Text(Home.Dialog + "/DetailMsg"));
			Assert.NotEmpty(Home.Text(Home.Dialog + "/button1_Label"));
			Home.Click(Home.Dialog + "/button1");
			Assert.True(Runtime.RunUntil(() => follower.IsEvolution && mgr.VfxMgr.IsEnd, 20f));
			Assert.Equal(ep - follower.ConsumEp, me.EvolCount);
			// On the field the evolved follower shows its numbers in its field icons, beside its evolved mesh, and no hand face.
			string cardObj = ObjectPath(follower) + "/CardObj";
			Assert.Null(Player.Game.Find(cardObj + "/NormalHand"));
			Assert.NotNull(Player.Game.Find(cardObj + "/EvolField"));
			Assert.Equal(follower.Atk.ToString(), Home.Text(cardObj + "/AtkIcon/AtkLabel"));
			Assert.Equal(follower.Life.ToString(), Home.Text(cardObj + "/LifeIcon/LifeLabel"));
			Assert.False(panel.IsShow);
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void EvolutionPanelDraggedOntoAFollowerEvolvesIt()
		{
			// The home page's notice closed (StartPractice), the panel dragged onto the follower and the follower tapped to confirm.
			var mgr = BattleTests.StartPractice();
			var me = mgr.BattlePlayer;
			var panel = mgr.m_DetailMgr.m_DetailPanelControl;
			// First, on the second turn (2 play points), a follower (100011020) and a spell (100314030) are played from the hand: the
			// spell draws a token (Clay Golem) and puts it from the hand onto the field, where it stands at the follower's scale and
			// a tap at its place shows its detail.
			WaitForPlayerTurn(mgr);
			BattleTests.EndTurn(mgr);
			var played = BattleRulesTests.Play(mgr, 100011020).BattleCardView.Transform;
			BattleRulesTests.Play(mgr, 100314030);
			var token = me.ClassAndInPlayCardList.Single(c => c.CardId == 900311020);
			Assert.Same(played.parent, token.BattleCardView.Transform.parent);
			Assert.Equal(played.localScale, token.BattleCardView.Transform.localScale);
			TutorialTests.Tap(ObjectPath(token));
			Assert.True(Runtime.RunUntil(() => panel.IsShow && panel._card == token, 5f), "no detail of the token");
			var follower = Evolvable(mgr);
			Player.Game.Command("press " + Home.Camera + "/Battle/BattleContainer/Battle3DContainer/EpPanel#0");
			Player.Game.Command("drag " + ObjectPath(follower));
			Player.Game.Command("release");
			Runtime.Run(1f);
			TutorialTests.Tap(ObjectPath(follower));
			Assert.True(Runtime.RunUntil(() => follower.IsEvolution && mgr.VfxMgr.IsEnd, 20f), "the panel's drag did not evolve the follower");
			Assert.NotNull(Player.Game.Find(ObjectPath(follower) + "/CardObj/EvolField"));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void LoadingVfxRegisteredInASequenceLoadsOnceThenPlaysItsMainVfx()
		{
			int loads = 0, mains = 0;
			var sequence = VfxWithLoadingSequential.Create();
			sequence.RegisterVfxWithLoading(VfxWithLoading.Create(InstantVfx.Create(() => loads++), () => InstantVfx.Create(() => mains++)));
			sequence.Play();
			for (int i = 0; i < 10 && !sequence.IsEnd; i++) sequence.Update(0.1f, new System.Collections.Generic.List<IEffectVfx>());
			Assert.True(sequence.IsEnd);
			Assert.Equal(1, loads);
			Assert.Equal(1, mains);
		}
	}
}
