// Stands for resuming a battle from its recovery record: the seed, field and turn order come from the file, then the recorded operations are replayed in order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Recovery
{
	public abstract class RecoveryManagerBase : IRecoveryManager
	{
		protected readonly JsonData _record;
		private readonly Queue<string> _skillTargetNames = new Queue<string>();

		// needed by RealTimeNetworkAgent.cs: true once the last recovery met a recorded operation it could not replay
		public static bool failedRecoveryFlag;

		public event Action OnStartRecovery;

		public event Action OnEndDataRecovery;

		protected RecoveryManagerBase(string recoveryFilePath)
		{
			_record = File.Exists(recoveryFilePath) ? RecoveryOperationInfo.ReadRecoveryFile(recoveryFilePath) : new JsonData();
		}

		// The battle's set-up as recorded (classes, skins, decks) goes back into the data manager.
		protected DataMgr RestoreSetup()
		{
			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			dataMgr.Load();
			dataMgr.SetClassId(_record.ToIntOrDefault("player_class", 0));
			dataMgr.SetSkinId(_record.ToIntOrDefault("player_skin", 0));
			dataMgr.SetCurrentDeckData(Deck("player_deck"));
			dataMgr.SetEnemyClassId(_record.ToIntOrDefault("enemy_class", 0));
			dataMgr.SetEnemySkinId(_record.ToIntOrDefault("enemy_skin", 0));
			dataMgr.SetCurrentEnemyDeckData(Deck("enemy_deck"));
			return dataMgr;
		}

		// A recorded deck: each entry is the side mark and the card id ("p100011010").
		private List<int> Deck(string key)
		{
			var deck = new List<int>();
			if (_record.ContainsKey(key))
			{
				foreach (JsonData entry in _record[key])
				{
					deck.Add(int.Parse(entry.ToString().Substring(1)));
				}
			}
			return deck;
		}

		public int RandomSeed { get { return _record.ToIntOrDefault(RecoveryOperationInfo.KEY_RANDOM_SEED, 0); } }

		public int BackGroundId { get { return _record.ToIntOrDefault(RecoveryOperationInfo.KEY_BACKGROUND, -1); } }

		public bool HasMulliganInfo { get { return _record.Keys.Contains("player" + RecoveryOperationInfo.KEY_MULLIGAN_SUFFIX); } }

		public long RecordTime { get { return _record.Keys.Contains(RecoveryOperationInfo.KEY_RECORD_TIME) ? _record[RecoveryOperationInfo.KEY_RECORD_TIME].ToLong() : DateTime.Now.Ticks; } }

		// Replays the recorded mulligans on the opening hands, then every recorded operation with the live operation manager, with
		// the effects fast-forwarded by the recovery effect manager. The operations queue after what is queued when the mulligans
		// apply (the battle's start), each after the effects of the one before (a turn end's turn change among them), so each
		// meets the battle as it was when it was recorded.
		public VfxBase StartRecovery(BattleMgrBase battleMgr)
		{
			failedRecoveryFlag = false;
			if (OnStartRecovery != null)
			{
				OnStartRecovery();
			}
			List<RecoveryOperationInfo> operations = RecoveryOperationInfo.ReadOperations(_record);
			return InstantVfx.Create(() =>
			{
				ReplayMulligan(battleMgr.BattlePlayer, "player", battleMgr.m_CardHolder);
				ReplayMulligan(battleMgr.BattleEnemy, "enemy", battleMgr.m_ECardHolder);
				battleMgr.VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() => ReplayFrom(battleMgr, operations, 0)));
			});
		}

		// A side's recorded mulligan: each card given back (in the recorded order) takes the place of the next deck card of the
		// hand it ended with, as the mulligan swapped them, and goes to the bottom of the deck (its object to the deck's holder).
		private void ReplayMulligan(BattlePlayerBase player, string side, UnityEngine.GameObject holder)
		{
			// a side whose mulligan ended after the record's last write has none to replay (nor to record again)
			if (!_record.Keys.Contains(side + RecoveryOperationInfo.KEY_MULLIGAN_SUFFIX))
			{
				return;
			}
			List<int> abandon = IndexList(side + RecoveryOperationInfo.KEY_MULLIGAN_SUFFIX);
			List<int> after = IndexList(side + RecoveryOperationInfo.KEY_MULLIGAN_AFTER_SUFFIX);
			List<BattleCardBase> stock = player.DeckCardList.Where(c => after.Contains(c.Index)).ToList();
			var given = new List<BattleCardBase>();
			for (int i = 0; i < abandon.Count && i < stock.Count; i++)
			{
				BattleCardBase card = player.HandCardList.FirstOrDefault(c => c.Index == abandon[i]);
				if (card == null)
				{
					continue;
				}
				player.DeckCardList.Remove(stock[i]);
				player.HandCardList[player.HandCardList.IndexOf(card)] = stock[i];
				player.DeckCardList.Add(card);
				player.BattleView.HandView.Replacement(card.BattleCardView, stock[i].BattleCardView, 0f);
				card.BattleCardView.Transform.parent = holder.transform;
				card.BattleCardView.Transform.localPosition = UnityEngine.Vector3.zero;
				given.Add(card);
			}
			// recorded again, as the mulligan records itself, so the record goes on with it
			player.CallRecordingMulligan(given, after);
		}

		private List<int> IndexList(string key)
		{
			var list = new List<int>();
			if (_record.Keys.Contains(key))
			{
				for (int i = 0; i < _record[key].Count; i++)
				{
					list.Add(_record[key][i].ToInt());
				}
			}
			return list;
		}

		private void ReplayFrom(BattleMgrBase battleMgr, List<RecoveryOperationInfo> operations, int next)
		{
			if (next >= operations.Count)
			{
				if (OnEndDataRecovery != null)
				{
					OnEndDataRecovery();
				}
				return;
			}
			Replay(battleMgr, operations[next], next == operations.Count - 1);
			battleMgr.VfxMgr.RegisterSequentialVfx(InstantVfx.Create(() => ReplayFrom(battleMgr, operations, next + 1)));
		}

		private void Replay(BattleMgrBase battleMgr, RecoveryOperationInfo op, bool isLast)
		{
			BattleCardBase card = FindCard(battleMgr, op.IsPlayer, op.CardIndex);
			if (card == null && op.Type != RecoveryOperationInfo.OP_TURN_END && op.Type != RecoveryOperationInfo.OP_SKILL_TARGET)
			{
				failedRecoveryFlag = true;
				return;
			}
			// The opponent's deck holds stand-in cards (its cards are not sent); the card it played goes public with the card id the
			// record holds, at the same index, as the received play named it.
			BattlePlayerBase enemy = battleMgr.BattleEnemy;
			if (card != null && !op.IsPlayer && op.CardId > 0 && card.CardId != op.CardId && enemy.HandCardList.Contains(card))
			{
				VfxWith<BattleCardBase> created = battleMgr.DynamicCreateCard(op.CardId, false, RealTimeNetworkBattleAgent.NetworkCardPlaceState.None, card.Index, true);
				enemy.ReplaceInHand(card, created.Value);
				enemy.BattleView.HandView.Replacement(card.BattleCardView, created.Value.BattleCardView, 0f);
				UnityEngine.Object.Destroy(card.BattleCardView.GameObject);
				battleMgr.VfxMgr.RegisterSequentialVfx(created.Vfx);
				card = created.Value;
			}
			switch (op.Type)
			{
			case RecoveryOperationInfo.OP_PLAY:
				// the user's play still waiting for its target at the quit (the record's last operation) never went out: the card stays
				// in hand, to be played again; one whose turn ended went out without a target, and the recorded turn end closes its choice
				if (op.TargetIndex < 0 && op.IsPlayer && isLast && card.Skills.CheckWhenPlaySelectTargetSkillCondition)
				{
					break;
				}
				battleMgr.VfxMgr.RegisterSequentialVfx(battleMgr.OperateMgr.SetCard(card, op.IsPlayer));
				SelectRecordedTarget(battleMgr, card, op);
				break;
			case RecoveryOperationInfo.OP_ATTACK:
				battleMgr.VfxMgr.RegisterSequentialVfx(battleMgr.OperateMgr.Attack(card, FindCard(battleMgr, op.TargetIsPlayer, op.TargetIndex), op.IsPlayer));
				break;
			case RecoveryOperationInfo.OP_EVOLVE:
				battleMgr.VfxMgr.RegisterSequentialVfx(battleMgr.OperateMgr.Evolution(card, op.IsPlayer, false));
				SelectRecordedTarget(battleMgr, card, op);
				break;
			case RecoveryOperationInfo.OP_TURN_END:
				battleMgr.OperateMgr.TurnEndOperation(battleMgr.BattlePlayer.IsSelfTurn);
				break;
			case RecoveryOperationInfo.OP_SKILL_TARGET:
				foreach (int index in op.Targets)
				{
					BattleCardBase target = FindCard(battleMgr, op.TargetIsPlayer, index);
					if (target != null)
					{
						_skillTargetNames.Enqueue(target.BaseParameter.CardName);
					}
				}
				break;
			}
		}

		// The target recorded with a play or evolution is chosen again, as a received one's is (the user's choice ends as its touch ends it).
		private static void SelectRecordedTarget(BattleMgrBase battleMgr, BattleCardBase card, RecoveryOperationInfo op)
		{
			if (op.TargetIndex < 0)
			{
				return;
			}
			if (op.IsPlayer)
			{
				battleMgr.BattlePlayer.PlayerBattleView.StopShowSelect(card, true, false);
			}
			battleMgr.VfxMgr.RegisterSequentialVfx(battleMgr.OperateMgr.BattleCardSelect(card, FindCard(battleMgr, op.TargetIsPlayer, op.TargetIndex), op.IsPlayer));
		}

		private static BattleCardBase FindCard(BattleMgrBase battleMgr, bool isPlayer, int index)
		{
			return battleMgr.GetBattlePlayer(isPlayer).AllCards.FirstOrDefault(c => c.Index == index);
		}

		// Name of the next recorded skill target, for the message shown while a recovered skill picks it.
		public string RecoveryPopSkillTargetCardName()
		{
			return _skillTargetNames.Count > 0 ? _skillTargetNames.Dequeue() : string.Empty;
		}
	}
}
