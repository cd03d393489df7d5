/*
 * Builds battle VFX steps for leader voices. One step downloads a voice cue file as an asset group
 * and counts as ended only when loading finishes. The other plays a voice by key through the sound
 * manager.
 */
using System.Collections.Generic;
using Cute;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Sound
{
    public class LeaderVoiceManager
    {
        private readonly int _skinId;

        public LeaderVoiceManager(int skinId)
        {
            _skinId = skinId;
        }

        public VfxBase CreateLoadResouceVfx(string voiceId)
        {
            // The path is built as "v/vo_" + voiceId + ".acb", so a voiceId of "abc" loads
            // "v/vo_abc.acb".
            return new DownloadVoiceAssetVfx("v/vo_" + voiceId + ".acb");
        }
        
        public VfxBase CreatePlayVfx(string voiceId, bool forcePlay = false)
        {
            // The play call runs inside an InstantVfx, so the voice starts when the VFX runs, not
            // when it is created.
            return InstantVfx.Create(() => GameMgr.GetIns().GetSoundMgrIns().PlayVoiceByKey(voiceId, forcePlay));
        }

        public class DownloadVoiceAssetVfx : VfxBase
        {
            public DownloadVoiceAssetVfx(string filePath)
            {
                var filePathList = new List<string>() { filePath };

                // Loading starts in the constructor on the BattleCoroutine instance, and IsEnd
                // stays false until the completion callback sets it.
                BattleCoroutine.GetInstance().StartCoroutine(ResourcesManager.LoadAssetGroupAsync(
                    filePathList,
                    () => IsEnd = true,
                    true));
            }
        }
    }
}
