/*
 * Runs a class card's destruction as one parallel step of three parts: an emotion or a 2-second
 * wait, the main break sequence, and disabling the card's collider. The main sequence waits 1
 * second, then at once plays cmn_class_destroy_1, pulls in and locks the hand, plays the break
 * sound and stops the BGM. After that the card shakes, is hidden, and the camera and field shake
 * for 2 seconds.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class DestroyClassVfx : DestroyVfx
	{
		public DestroyClassVfx(BattleCardView targetToDestroyView, BattlePlayerBase battlePlayerBase, global::Wizard.Battle.Resource.IBattleResourceMgr resourceMgr, int classId, bool isRetire)
			: base(targetToDestroyView, resourceMgr)
		{
			SoundMgr soundMgrIns = GameMgr.GetIns().GetSoundMgrIns();
			FileNamePair fileNamePair = new FileNamePair("cmn_class_destroy_1");
			ClassCharaPrm.EmotionType emotion = ((!isRetire) ? ClassCharaPrm.EmotionType.FORCE : ClassCharaPrm.EmotionType.RETIRE);
			ParallelVfxPlayer parallelVfxPlayer = ParallelVfxPlayer.Create();
			BattlePlayer battlePlayer = BattleMgrBase.GetIns().BattlePlayer;
			BattleEnemy battleEnemy = BattleMgrBase.GetIns().BattleEnemy;
			// When both classes are dead, only the side whose turn it is plays its emotion, and
			// the other just waits 2 seconds. Otherwise the emotion always plays, as RETIRE for a
			// retirement and FORCE otherwise.
			if (battlePlayer.Class.IsDead && battleEnemy.Class.IsDead && battlePlayerBase.IsSelfTurn)
			{
				parallelVfxPlayer.Register(battlePlayerBase.Emotion.PlayEmotion(emotion, 2f));
			}
			else if (battlePlayer.Class.IsDead && battleEnemy.Class.IsDead && !battlePlayerBase.IsSelfTurn)
			{
				parallelVfxPlayer.Register(WaitVfx.Create(2f));
			}
			else
			{
				parallelVfxPlayer.Register(battlePlayerBase.Emotion.PlayEmotion(emotion, 2f));
			}
			SequentialVfxPlayer sequentialVfxPlayer = SequentialVfxPlayer.Create();
			sequentialVfxPlayer.Register(WaitVfx.Create(1f));
			sequentialVfxPlayer.Register(ParallelVfxPlayer.Create(new LoadAndPlayEffectVfx(fileNamePair.ObjectFileName, fileNamePair.SeFileName, targetToDestroyView.Transform), battlePlayerBase.BattleView.HandView.PullHandIn(), InstantVfx.Create(delegate
			{
				battlePlayerBase.BattleView.HandView.LockHandState();
				soundMgrIns.PlaySe(Se.TYPE.SYS_BREAK_LEADER);
				soundMgrIns.StopBGM(null, 1f);
			})));
			sequentialVfxPlayer.Register(InstantVfx.Create(delegate
			{
				// Ten shakes are chained by delays of i*0.1 and last 0.1 seconds each, with
				// amplitude rising from 0 to 0.045, so the card trembles harder for about one
				// second.
				for (int i = 0; i < 10; i++)
				{
					iTween.ShakePosition(targetToDestroyView.GameObject, iTween.Hash("amount", Vector3.one * ((float)i * 0.005f), "time", 0.1f, "delay", (float)i * 0.1f));
				}
			}));
			sequentialVfxPlayer.Register(WaitVfx.Create(1f));
			sequentialVfxPlayer.Register(InstantVfx.Create(delegate
			{
				targetToDestroyView.GameObject.SetActive(false);
			}));
			sequentialVfxPlayer.Register(targetToDestroyView.m_BattleCamera.ShakeCamera(Vector3.one * 0.2f, 2f));
			sequentialVfxPlayer.Register(InstantVfx.Create(delegate
			{
				targetToDestroyView.m_BackGround.StartFieldShake();
			}));
			sequentialVfxPlayer.Register(WaitVfx.Create(2f));
			sequentialVfxPlayer.Register(targetToDestroyView.m_BattleCamera.ShakeComplete());
			InstantVfx other = InstantVfx.Create(delegate
			{
				targetToDestroyView.GameObject.GetComponent<CardTemplate>().Collider.enabled = false;
			});
			Register(ParallelVfxPlayer.Create(parallelVfxPlayer, sequentialVfxPlayer, other));
		}
	}
}
