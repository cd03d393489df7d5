/*
 * Loads the shared think-message object, then deactivates it; it uses the same path constant as
 * ThinkIconShowVfx, so both look up the same shared object.
 */
using UnityEngine;
using Wizard.Battle.Resource;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class ThinkIconHideVfx : SequentialVfxPlayer
    {
        public ThinkIconHideVfx(IBattleResourceMgr resourceMgr)
        {
            Register(resourceMgr.LoadShardObject(ThinkIconShowVfx.MESAGE_PREFAB_PATH));

            Register(InstantVfx.Create(()=>
            {
                var thinkMessagePrefab = resourceMgr.GetSharedObject(ThinkIconShowVfx.MESAGE_PREFAB_PATH);
                thinkMessagePrefab.SetActive(false);
            }));
        }
    }
}
