// The rules the battle rests on: the AI script's expressions (tokens are space-separated); in a practice battle, the
// skills SkillCreator builds from the card rows of Data/skill_cards.csv, guard and the hand limit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class BattleRulesTests : GameTest
	{
		static float Eval(string expr)
		{
			return Wizard.AIScriptParser.ParsePolish(Wizard.AIScriptParser.ConvertExprToPolish(expr), (BattleCardBase)null, new List<int>(), null);
		}

		[Fact]
		public void AIScriptParserEvaluatesInfixWithPrecedenceAndBrackets()
		{
			Assert.Equal(7f, Eval("1 + 2 * 3"));
			Assert.Equal(9f, Eval("( 1 + 2 ) * 3"));
			Assert.Equal(9f, Eval("2 * ( 3 + 4 ) - 5"));
			Assert.Equal(1f, Eval("2 * 3 > 5"));
			Assert.Equal(0f, Eval("1 + 1 == 3"));
			Assert.Equal(5f, Eval("5"));
			Assert.Null(Wizard.AIScriptParser.ConvertExprToPolish(""));
		}

		[Fact]
		public void AIAttackOrdersKeepEachAttackOfAFollowerThatAttacksTwice()
		{
			// the AI's attack orders: attacker 0 attacks twice, attacker 1 once
			var orders = new Wizard.Permutation().Enumerate(new List<int> { 0, 0, 1 }).Select(o => string.Join(",", o)).ToList();
			Assert.All(orders, o => Assert.Equal(3, o.Split(',').Length));
			Assert.Equal(new[] { "0,0,1", "0,1,0", "1,0,0" }, orders.Distinct().OrderBy(o => o));
		}

		/// <summary>A practice battle from the home page (Royal, first level) up to the player's first turn, with the test card rows in the master.</summary>
		static BattleMgrBase StartPractice()
		{
			Home.Open();
			Home.Click("_Game/m_myPageUICameraObj/Footer(Clone)/_footerMenuObj/Quest");
			Home.Click(Home.Page + "/MenuQuest/Practice");
			Home.Click(Home.Dialog + "/DeckSelect(Clone)/TabeleBase/m_DefDeckListTable/0");
			Home.Click(Home.Dialog + "/button1");
			Home.Click(Home.Camera + "/ClassSelectionPage/Class2");
			Home.Click(Home.Camera + "/ClassSelectionPage/m_LevelPanel/Level1");
			var master = Wizard.Data.Master;
			var rows = Cute.Utility.ConvertCSV(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "skill_cards.csv")), true);
			master.CardList = master.CardList.Concat(rows.Cast<ArrayList>().Select(r => new Wizard.Card((string[])r.ToArray(typeof(string))))).ToList();
			Assert.True(Runtime.RunUntil(() => BattleMgrBase.GetIns() is SingleBattleMgr && BattleMgrBase.GetIns().GetState() == BattleMgrBase.STATE_TYPE.MAIN, 60f), string.Join("\n", Home.Exceptions));
			var mgr = BattleMgrBase.GetIns();
			WaitForPlayerTurn(mgr);
			return mgr;
		}

		static void WaitForPlayerTurn(BattleMgrBase mgr)
		{
			Assert.True(Runtime.RunUntil(() => mgr.IsBattleEnd || mgr.BattlePlayer.IsSelfTurn && mgr.VfxMgr.IsEnd, 60f));
		}

		/// <summary>Puts a new card of the given id in the player's hand and plays it.</summary>
		internal static BattleCardBase Play(BattleMgrBase mgr, int id)
		{
			var card = mgr.BattlePlayer.CreateNextIndexCard(id);
			mgr.VfxMgr.RegisterSequentialVfx(mgr.BattlePlayer.ReturnCardToHand(card));
			mgr.VfxMgr.RegisterSequentialVfx(mgr.OperateMgr.SetCard(card, true));
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
			return card;
		}

		[Fact]
		public void SkillsFromTheCardRowsTakeTheirEffect()
		{
			var mgr = StartPractice();
			var me = mgr.BattlePlayer;
			// Spells: draw, damage (both leaders), heal.
			int deck = me.DeckCardList.Count, hand = me.HandCardList.Count;
			Play(mgr, 900000010);
			Assert.Equal(deck - 1, me.DeckCardList.Count);
			Assert.Equal(hand + 1, me.HandCardList.Count);
			int life = me.Class.Life, enemyLife = mgr.BattleEnemy.Class.Life;
			Play(mgr, 900000020);
			Assert.Equal(life - 3, me.Class.Life);
			Assert.Equal(enemyLife - 3, mgr.BattleEnemy.Class.Life);
			Play(mgr, 900000030);
			Assert.Equal(life - 1, me.Class.Life);
			// A follower whose row lists fifteen skills has each keyword while it stays in play, and gives its side an extra turn.
			var k = Play(mgr, 900000040);
			Assert.True(k.IsGuard && k.IsRush && k.IsQuick && k.IsKiller && k.IsDrain && k.IsIgnoreGuard && k.CantBeFocusedAttack && k.IsUntouchable);
			Assert.True(k.HasReflection("damage") && k.DamageCalculationAtk == 2 && k.ConsumEp == 0);
			Assert.True(k.SkillBanishToDestroyCount == 1 && me.IsExtraTurn);
			Assert.Equal(2, k.MaxAttackTimes);
			Assert.Equal(1, me.AddDamage);
			var up = Play(mgr, 900000070);
			Assert.True(up.Atk == 3 && up.Life == 3);
			var evolved = Play(mgr, 900000120);
			Assert.True(evolved.IsEvolution);
			// Return to hand, metamorphose, destroy (the resident skills stop; remove_by_destroy keeps the keyword row out of the cemetery), discard, token draw, cemetery count, banish.
			Play(mgr, 900000130);
			Assert.Contains(evolved, me.HandCardList);
			Play(mgr, 900000140);
			Assert.DoesNotContain(up, me.ClassAndInPlayCardList);
			Assert.Equal(2, me.ClassAndInPlayCardList.Count(c => c.CardId == 900000040));
			Play(mgr, 900000080);
			Assert.DoesNotContain(me.ClassAndInPlayCardList, c => c.IsUnit);
			Assert.DoesNotContain(k, me.CemetaryList); // removed on destroy, not to the cemetery
			Assert.Equal(0, me.AddDamage);
			hand = me.HandCardList.Count;
			int cemetery = me.CemetaryList.Count;
			Play(mgr, 900000090);
			Assert.Equal(hand - 1, me.HandCardList.Count);
			Assert.Equal(cemetery + 2, me.CemetaryList.Count);
			Play(mgr, 900000100);
			Assert.Contains(me.HandCardList, c => c.CardId == 900000070);
			cemetery = me.CemetaryList.Count;
			Play(mgr, 900000110);
			Assert.Equal(cemetery + 3, me.CemetaryList.Count);
			var banished = Play(mgr, 900000040);
			cemetery = me.CemetaryList.Count;
			Play(mgr, 900000150);
			Assert.DoesNotContain(banished, me.ClassAndInPlayCardList);
			Assert.Equal(cemetery + 1, me.CemetaryList.Count);
			// Cost change on a hand card, a follower summoned from the deck, spells kept from play, the deck replaced.
			var dear = me.CreateNextIndexCard(900000170);
			mgr.VfxMgr.RegisterSequentialVfx(me.ReturnCardToHand(dear));
			Play(mgr, 900000180);
			Assert.Equal(5, dear.Cost);
			deck = me.DeckCardList.Count;
			Play(mgr, 900000190);
			Assert.Equal(deck - 1, me.DeckCardList.Count);
			Assert.Single(me.ClassAndInPlayCardList, c => c.IsUnit);
			// A token drawn and put in play from the hand (Trainee Totem) leaves the hand's view for the field grid, and stays there
			// when the hand is laid out again (the next play).
			Play(mgr, 100713010);
			var token = me.ClassAndInPlayCardList.Single(c => c.CardId == 900711020);
			var spell = me.CreateNextIndexCard(900000010);
			mgr.VfxMgr.RegisterSequentialVfx(me.ReturnCardToHand(spell));
			Play(mgr, 900000200);
			Assert.True(spell.IsCantPlay);
			Assert.StartsWith(Home.Camera + "/Battle/BattleContainer/FieldCard/", BattleTests.ObjectPath(token));
			Play(mgr, 900000210);
			Assert.Equal(new[] { 900000170, 900000170 }, me.DeckCardList.Select(c => c.CardId));
			// A special win ends the battle as the card's side's win.
			Play(mgr, 900000220);
			Assert.True(Runtime.RunUntil(() => mgr.GetState() == BattleMgrBase.STATE_TYPE.RESULT, 10f));
			Assert.Equal(1, mgr.isQuestSuccessful);
			Assert.Empty(Home.Exceptions);
		}

		/// <summary>The battle's AI with its own query over the given AI card rows (card_id, card_name, card_num, bonuses, three tags, note).</summary>
		static Wizard.AIParamQuery AIQuery(BattleMgrBase mgr, params string[] rows)
		{
			var deck = new Wizard.AIDeckData();
			foreach (var row in rows) deck.RegisterCardData(new Wizard.AICardDataAsset(row.Split(',')));
			var query = new Wizard.AIParamQuery((Wizard.EnemyAI)mgr.m_EnemyAI);
			query.SetDeck(2, Wizard.AI_LOGIC_LV.WEAK, deck, new Wizard.AIDeckData());
			return query;
		}

		[Fact]
		public void AIFollowerNeedsItsNecromancySpaceOnlyWhenPlayedWithNecromancy()
		{
			var mgr = StartPractice();
			var query = AIQuery(mgr, "900000170,CN_100011010,3,0,0,0,necroSpaceR,1,,,,,,,,");
			var follower = mgr.BattleEnemy.CreateNextIndexCard(900000170);
			Assert.Equal(1, query.GetPlaySpaceNeeds(follower, new List<int>(), false));
			Assert.Equal(2, query.GetPlaySpaceNeeds(follower, new List<int>(), true));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void AIRemovalOfARandomTargetIsNotWorthTheLeastNumber()
		{
			var mgr = StartPractice();
			Play(mgr, 900000170);
			// The enemy's spell destroys one of the player's followers at random.
			var spell = mgr.BattleEnemy.CreateNextIndexCard(900000230);
			Assert.Equal(0f, AIQuery(mgr).EvalBanishCard(spell, false, false, new List<int>()));
			Assert.Empty(Home.Exceptions);
		}

		[Fact]
		public void GuardIsAttackedFirstAndTheHandHoldsNine()
		{
			var mgr = StartPractice();
			BattlePlayerBase me = mgr.BattlePlayer, enemy = mgr.BattleEnemy;
			// The enemy's quick follower (put in play for the test) must attack the player's guard while the guard is in play.
			// (The guard has life enough to outlast an enemy damage spell drawn at random.)
			var guard = Play(mgr, 900000160);
			var attacker = enemy.CreateNextIndexCard(900000170);
			mgr.VfxMgr.RegisterSequentialVfx(Wizard.Battle.View.Vfx.SequentialVfxPlayer.Create(enemy.ReturnCardToHand(attacker), enemy.PlayCard(attacker),
				attacker.Play(mgr.SkillProcessor), mgr.SkillProcessor.Process(mgr.GetBattlePlayerPair(false))));
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
			var targets = new List<BattleCardBase>();
			mgr.OperateMgr.OnAttack += (a, t) => { if (!a.IsPlayer && guard.IsOnField) targets.Add(t); };
			// A card coming to a full hand (nine) goes to the cemetery, as does the turn's draw.
			while (me.HandCardList.Count < BattlePlayerBase.HAND_MAX)
				mgr.VfxMgr.RegisterSequentialVfx(me.ReturnCardToHand(me.CreateNextIndexCard(900000170)));
			var over = me.CreateNextIndexCard(900000170);
			mgr.VfxMgr.RegisterSequentialVfx(me.ReturnCardToHand(over));
			Assert.True(Runtime.RunUntil(() => mgr.VfxMgr.IsEnd, 20f));
			Assert.Equal(BattlePlayerBase.HAND_MAX, me.HandCardList.Count);
			Assert.Contains(over, me.CemetaryList);
			var deck = me.DeckCardList.ToList();
			mgr.OperateMgr.PlayerTurnEnd(false);
			Runtime.Run(1f);
			WaitForPlayerTurn(mgr);
			Assert.Contains(guard, targets);
			Assert.All(targets, t => Assert.Same(guard, t));
			Assert.Equal(BattlePlayerBase.HAND_MAX, me.HandCardList.Count);
			Assert.Contains(deck.Except(me.DeckCardList).Single(), me.CemetaryList);
			Assert.Empty(Home.Exceptions);
		}
	}
}
