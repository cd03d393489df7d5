/*
 * Plays a banish animation for a card in hand. The destroy effect and its sound load in the
 * loading phase. The main phase plays them at the card, hides the card and reparents it under the
 * banish parent, removes it from the hand view, then unloads the resources.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class BanishHandVfx : DestroyVfx
    {
        public BanishHandVfx(BattleCardView targetToDestroyView, BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase, Battle.Resource.IBattleResourceMgr resourceMgr)
            : base(targetToDestroyView, resourceMgr)
        {
            var fileNamePair = GetDestroyEffectFileNames(deathTypes);

            // 死夜用エフェクトは、Kill処理を行うタイミングにて読み込みと再生を行います。
            GameObject effectGameObject = null;
            // The loaded effect is captured in a local, so the playback lambda that runs later
            // reads the loaded object instead of null.
            RegisterToLoadingVfx(new WaitLoadEffectAndSetSeVfx(fileNamePair.ObjectFileName, fileNamePair.SeFileName, e => effectGameObject = e));

            // ここで一緒に再生します。
            RegisterToMainVfx(ParallelVfxPlayer.Create(
                new PlayEffectAndSeVfx(
                () => effectGameObject,
                () => targetToDestroyView.Transform.position
                ),
                WaitVfx.Create(0.3f)
                ));

            // Runs only after both the effect playback and its 0.3 s wait complete, so the card is
            // still visible while the effect starts.
            RegisterToMainVfx(InstantVfx.Create(() =>
            {
                targetToDestroyView.GameObject.SetActive(false);
                targetToDestroyView.Transform.parent = battlePlayerBase.BattleView.BanishParent.transform;
            }));

            RegisterToMainVfx(WaitVfx.Create(0.5f));

            // Removal from the hand view follows a 0.5 s wait, and the trailing 0.5 s wait lets
            // the 0.1 s removal finish before resources are unloaded.
            RegisterToMainVfx(InstantVfx.Create(() => battlePlayerBase.BattleView.HandView.RemoveCardFromView(targetToDestroyView, 0.1f)));

            RegisterToMainVfx(WaitVfx.Create(0.5f));

            RegisterToMainVfx(CreateUnloadResourceVfx());
        }
    }
}
