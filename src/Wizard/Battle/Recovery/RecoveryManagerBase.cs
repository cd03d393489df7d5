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

		public int RandomSeed { get { return _record.ToIntOrDefault(RecoveryOperationInfo.KEY_RANDOM_SEED, 0); } }

		public int BackGroundId { get { return _record.ToIntOrDefault(RecoveryOperationInfo.KEY_BACKGROUND, -1); } }

		public bool HasMulliganInfo { get { return _record.Keys.Contains("player" + RecoveryOperationInfo.KEY_MULLIGAN_SUFFIX); } }

		public long RecordTime { get { return _record.Keys.Contains(RecoveryOperationInfo.KEY_RECORD_TIME) ? _record[RecoveryOperationInfo.KEY_RECORD_TIME].ToLong() : DateTime.Now.Ticks; } }

		// Replays every recorded operation with the live operation manager, with the effects fast-forwarded by the recovery effect manager.
		public VfxBase StartRecovery(BattleMgrBase battleMgr)
		{
			failedRecoveryFlag = false;
			if (OnStartRecovery != null)
			{
				OnStartRecovery();
			}
			var seq = SequentialVfxPlayer.Create();
			foreach (RecoveryOperationInfo op in RecoveryOperationInfo.ReadOperations(_record))
			{
				RecoveryOperationInfo current = op;
				seq.Register(InstantVfx.Create(() => Replay(battleMgr, current)));
			}
			seq.Register(InstantVfx.Create(() =>
			{
				if (OnEndDataRecovery != null)
				{
					OnEndDataRecovery();
				}
			}));
			return seq;
		}

		private void Replay(BattleMgrBase battleMgr, RecoveryOperationInfo op)
		{
			BattleCardBase card = FindCard(battleMgr, op.IsPlayer, op.CardIndex);
			if (card == null && op.Type != RecoveryOperationInfo.OP_TURN_END && op.Type != RecoveryOperationInfo.OP_SKILL_TARGET)
			{
				failedRecoveryFlag = true;
				return;
			}
			switch (op.Type)
			{
			case RecoveryOperationInfo.OP_PLAY:
				battleMgr.VfxMgr.RegisterSequentialVfx(battleMgr.OperateMgr.SetCard(card, op.IsPlayer));
				break;
			case RecoveryOperationInfo.OP_ATTACK:
				battleMgr.VfxMgr.RegisterSequentialVfx(battleMgr.OperateMgr.Attack(card, FindCard(battleMgr, op.TargetIsPlayer, op.TargetIndex), op.IsPlayer));
				break;
			case RecoveryOperationInfo.OP_EVOLVE:
				battleMgr.VfxMgr.RegisterSequentialVfx(battleMgr.OperateMgr.Evolution(card, op.IsPlayer, false));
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
