// Stands for the reading side of the recovery record: the file's keys and the recorded operations in order.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace Wizard.Battle.Recovery
{
	/// <summary>
	/// One recorded operation, parsed from its JSON object. Each field the writer may leave out
	/// gets a fixed fallback here, and the replay branches on those fallbacks.
	/// </summary>
	public class RecoveryOperationInfo
	{
		public const string KEY_OPERATIONS = "operations";
		public const string KEY_RANDOM_SEED = "random_seed";
		public const string KEY_BACKGROUND = "background_id";
		public const string KEY_FIRST_IS_PLAYER = "first_is_player";
		/// <summary>
		/// These suffixes are appended to "player" or "enemy", which gives "player_mulligan" and
		/// "player_mulligan_after_" style keys, e.g. "enemy_mulligan_after".
		/// </summary>
		public const string KEY_MULLIGAN_SUFFIX = "_mulligan";
		public const string KEY_MULLIGAN_AFTER_SUFFIX = "_mulligan_after";
		public const string KEY_RECORD_TIME = "record_time";
		public const string OP_PLAY = "play";
		public const string OP_ATTACK = "attack";
		public const string OP_EVOLVE = "evolve";
		public const string OP_TURN_END = "turn_end";
		public const string OP_SKILL_TARGET = "skill_target";

		public string Type { get; private set; }
		public bool IsPlayer { get; private set; }
		public int CardIndex { get; private set; }
		public int CardId { get; private set; }
		public int TargetIndex { get; private set; }
		public bool TargetIsPlayer { get; private set; }
		public List<int> Targets { get; private set; }

		public RecoveryOperationInfo(JsonData op)
		{
			Type = (string)op["type"];
			// When the key is missing the operation counts as not the player's, as with a recorded
			// turn end.
			IsPlayer = op.Keys.Contains("is_player") && (bool)op["is_player"];
			// The fallback card index is -1, and the fallback card id is 0. The replay only swaps
			// in the recorded opponent card when CardId > 0.
			CardIndex = op.ToIntOrDefault("card", -1);
			CardId = op.ToIntOrDefault("card_id", 0);
			// A target index of -1 means no target, and the replay skips target selection when
			// TargetIndex < 0.
			TargetIndex = op.ToIntOrDefault("target", -1);
			TargetIsPlayer = op.Keys.Contains("target_is_player") && (bool)op["target_is_player"];
			// Targets is never null; it stays empty unless the record holds a "targets" array
			// (only skill-target operations have one).
			Targets = new List<int>();
			if (op.Keys.Contains("targets"))
			{
				for (int i = 0; i < op["targets"].Count; i++)
				{
					Targets.Add(op["targets"][i].ToInt());
				}
			}
		}

		public static JsonData ReadRecoveryFile(string path)
		{
			// The whole file is parsed into one JsonData tree, which the recovery manager keeps as
			// its record.
			return JsonMapper.ToObject(File.ReadAllText(path));
		}

		public static List<RecoveryOperationInfo> ReadOperations(JsonData root)
		{
			var list = new List<RecoveryOperationInfo>();
			// A record without an operations key yields an empty list; otherwise the file's order
			// is kept, and that order is the replay order.
			if (root.Keys.Contains(KEY_OPERATIONS))
			{
				JsonData ops = root[KEY_OPERATIONS];
				for (int i = 0; i < ops.Count; i++)
				{
					list.Add(new RecoveryOperationInfo(ops[i]));
				}
			}
			return list;
		}
	}
}
