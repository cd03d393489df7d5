// Stands for the battle record written for recovery: the set-up of the battle and every operation, rewritten to a JSON file after each change.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace Wizard.Battle.Recovery
{
	/// <summary>
	/// Holds the whole record in memory as one JSON object and rewrites the file at _filePath after
	/// every Record call. Operations are kept in call order in the array under KEY_OPERATIONS, and
	/// RecoveryOperationInfo.ReadOperations reads them back in that same order for replay.
	/// </summary>
	public class OperationRecorder
	{
		public static string RecordDirectoryPath
		{
			// The trailing slash lets a file name be appended directly to this path.
			get { return Application.persistentDataPath + "/recovery/"; }
		}

		private readonly string _filePath;
		private readonly JsonData _root = new JsonData();
		private readonly JsonData _operations = new JsonData();

		public OperationRecorder(string filePath)
		{
			_filePath = filePath;
			// Marking it as an array means the operations key is written as an empty array even
			// before the first operation is recorded.
			_operations.SetJsonType(JsonType.Array);
			_root[RecoveryOperationInfo.KEY_OPERATIONS] = _operations;
		}

		/// <summary>
		/// The enum is cast to int because the value is stored through the JsonData parameter of
		/// Set.
		/// </summary>
		public void RecordBattleType(DataMgr.BattleType battleType) { Set("battle_type", (int)battleType); }

		public void RecordRandomSeed(int seed) { Set(RecoveryOperationInfo.KEY_RANDOM_SEED, seed); }

		public void RecordBackGroundId(int backGroundId) { Set(RecoveryOperationInfo.KEY_BACKGROUND, backGroundId); }

		public void RecordEnemyAILevel(int level) { Set("enemy_ai_level", level); }

		/// <summary>
		/// The key is built from the side, so side "player" gives "player_class", which is the key
		/// the recovery set-up reads back.
		/// </summary>
		public void RecordClass(string side, int clan) { Set(side + "_class", clan); }

		public void RecordSkin(string side, int skinId) { Set(side + "_skin", skinId); }

		// Each deck entry is the side mark followed by the card id, e.g. "p100011010".
		public void RecordDeck(string side, char mark, IList<int> deck)
		{
			var list = new JsonData();
			list.SetJsonType(JsonType.Array);
			if (deck != null)
			{
				foreach (int id in deck)
				{
					// ToString makes this a string concatenation (for example 'p' + "100011010");
					// a char plus an int would give a numeric sum instead.
					list.Add(mark + id.ToString());
				}
			}
			// A later call for the same side replaces the earlier deck, and a null deck is stored
			// as an empty array.
			_root[side + "_deck"] = list;
			Save();
		}

		public void RecordStartTurnIsPlayer(bool isPlayer) { Set(RecoveryOperationInfo.KEY_FIRST_IS_PLAYER, isPlayer); }

		public void RecordPlayerMulliganReplaceCards(IList<BattleCardBase> abandonCards, IList<int> afterIndexList) { RecordMulligan("player", abandonCards, afterIndexList); }

		public void RecordEnemyMulliganReplaceCards(IList<BattleCardBase> abandonCards, IList<int> afterIndexList) { RecordMulligan("enemy", abandonCards, afterIndexList); }

		// The cards given back and the hand the side kept after the swap (its cards' indices), so the swap replays as it was.
		private void RecordMulligan(string side, IList<BattleCardBase> abandonCards, IList<int> afterIndexList)
		{
			var list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (BattleCardBase card in abandonCards)
			{
				list.Add(card.Index);
			}
			var after = new JsonData();
			after.SetJsonType(JsonType.Array);
			// A null index list is recorded as an empty array; a null abandonCards list is not
			// guarded in the same way.
			foreach (int index in afterIndexList ?? new List<int>())
			{
				after.Add(index);
			}
			// For side "player" the keys are "player_mulligan" and "player_mulligan_after", which
			// is how the replay looks them up.
			_root[side + RecoveryOperationInfo.KEY_MULLIGAN_SUFFIX] = list;
			_root[side + RecoveryOperationInfo.KEY_MULLIGAN_AFTER_SUFFIX] = after;
			Save();
		}

		public void RecordPlay(BattleCardBase card) { AddOperation(RecoveryOperationInfo.OP_PLAY, card, null); }

		public void RecordAttack(BattleCardBase attackCard, BattleCardBase targetCard) { AddOperation(RecoveryOperationInfo.OP_ATTACK, attackCard, targetCard); }

		public void RecordEvolve(BattleCardBase card) { AddOperation(RecoveryOperationInfo.OP_EVOLVE, card, null); }

		public void RecordTurnEnd() { AddOperation(RecoveryOperationInfo.OP_TURN_END, null, null); }

		// A chosen target belongs to the operation recorded last (the play or evolution that waited for it).
		public void RecordSelectTarget(BattleCardBase target, bool isPlayer)
		{
			// This needs at least one recorded operation. It overwrites the target fields of the
			// last operation, whatever that operation's type is.
			JsonData op = _operations[_operations.Count - 1];
			op["target"] = target.Index;
			op["target_is_player"] = target.IsPlayer;
			Save();
		}

		public void RecordSkillTargets(IEnumerable<BattleCardBase> targetCards)
		{
			var op = NewOperation(RecoveryOperationInfo.OP_SKILL_TARGET);
			var targets = new JsonData();
			targets.SetJsonType(JsonType.Array);
			foreach (BattleCardBase card in targetCards)
			{
				targets.Add(card.Index);
				// Each pass overwrites this key, so the side stored is the last target's side; an
				// empty set leaves the key out, and the reader then takes false.
				op["target_is_player"] = card.IsPlayer;
			}
			op["targets"] = targets;
			_operations.Add(op);
			Save();
		}

		public void RecordNetworkInfo(string hashCode, int playerId, int sequenceNumber, int waitingCounter, JsonData opponentInfo, int roomId, bool isOwner, string opponentName, int emblem, int degree, string country, int opponentRank)
		{
			var info = new JsonData();
			info["hash"] = hashCode;
			info["player_id"] = playerId;
			info["sequence"] = sequenceNumber;
			info["waiting_counter"] = waitingCounter;
			info["opponent"] = opponentInfo;
			info["room_id"] = roomId;
			info["is_owner"] = isOwner;
			info["opponent_name"] = opponentName;
			info["emblem"] = emblem;
			info["degree"] = degree;
			info["country"] = country;
			info["opponent_rank"] = opponentRank;
			// Each call replaces the whole network object; it does not merge with the previous
			// one.
			_root["network_info"] = info;
			Save();
		}

		private JsonData NewOperation(string type)
		{
			var op = new JsonData();
			op["type"] = type;
			return op;
		}

		private void AddOperation(string type, BattleCardBase card, BattleCardBase target)
		{
			var op = NewOperation(type);
			// A turn end passes no card, so it has no card fields; the reader then falls back to
			// index -1, id 0 and the enemy side.
			if (card != null)
			{
				op["card"] = card.Index;
				op["card_id"] = card.CardId;
				op["is_player"] = card.IsPlayer;
			}
			if (target != null)
			{
				op["target"] = target.Index;
				op["target_is_player"] = target.IsPlayer;
			}
			_operations.Add(op);
			Save();
		}

		private void Set(string key, JsonData value)
		{
			_root[key] = value;
			Save();
		}

		// Every change rewrites the file with the time of writing, so a crash loses at most the operation in progress.
		private void Save()
		{
			// The stamp is in local-time ticks, and the recovery manager's RecordTime reads it
			// back.
			_root[RecoveryOperationInfo.KEY_RECORD_TIME] = DateTime.Now.Ticks;
			// The file is replaced in full on every save; it is never appended to.
			File.WriteAllText(_filePath, _root.ToJson());
		}
	}
}
