/*
 * Destroys a field card in this order: wait for its voice data and play the destroy voice if
 * playVoiceOnDeath is set. Then play the death-type effect and remove its death icon. Then hide
 * it, drop it from the in-play view and reparent it under the cemetery. Finally wait 0.1 seconds
 * and unload its resources.
 */
namespace Wizard.Battle.View.Vfx
{
	public class DestroyInPlayCardVfx : DestroyVfx
	{
		public DestroyInPlayCardVfx(BattleCardView targetToDestroyView, BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase, global::Wizard.Battle.Resource.IBattleResourceMgr resourceMgr)
			: base(targetToDestroyView, resourceMgr)
		{
			Register(new WaitLoadVoiceResourceVfx(targetToDestroyView, targetToDestroyView.CardInfo.CardId.ToString()));
			Register(InstantVfx.Create(delegate
			{
				if (targetToDestroyView.playVoiceOnDeath)
				{
					PlayCRISoundVfx playCRISoundVfx = new PlayCRISoundVfx(targetToDestroyView, targetToDestroyView.VoiceInfo.DestroyVoice);
					playCRISoundVfx.Play();
				}
			}));
			FileNamePair destroyEffectFileNames = GetDestroyEffectFileNames(deathTypes);
			Register(ParallelVfxPlayer.Create(new LoadAndPlayEffectVfx(destroyEffectFileNames.ObjectFileName, destroyEffectFileNames.SeFileName, targetToDestroyView.Transform), InstantVfx.Create(delegate
			{
				// The extra break sound plays only when none of the five death flags is set, so a
				// banish, for example, gets no break sound.
				if (!deathTypes.banishDestroy && !deathTypes.whenDestroy && !deathTypes.destroyedByKiller && !deathTypes.chantDestroy && !deathTypes.mysteriesDestroy)
				{
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BREAK_CHARACTER);
				}
			})));
			Register(new HideDeathIconVfx(targetToDestroyView));
			Register(InstantVfx.Create(delegate
			{
				targetToDestroyView.GameObject.SetActive(false);
				battlePlayerBase.BattleView.InPlayView.RemoveCardFromView(targetToDestroyView, 0.1f);
				targetToDestroyView.Transform.parent = battlePlayerBase.BattleView.CemetaryParent.transform;
			}));
			Register(WaitVfx.Create(0.1f));
			Register(CreateUnloadResourceVfx());
		}
	}
}
