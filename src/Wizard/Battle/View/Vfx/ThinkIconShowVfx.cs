/*
 * Shows the think-message object at a world position. Once the shared object has loaded, it is put
 * on the FrontUI layer, activated and moved. ThinkIconHideVfx uses the same path constant.
 */
using UnityEngine;
using Wizard.Battle.Resource;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class ThinkIconShowVfx : SequentialVfxPlayer
    {
        public const string MESAGE_PREFAB_PATH = "UI/Battle/ThinkMessage";

        public ThinkIconShowVfx(Vector3 position, IBattleResourceMgr resourceMgr)
        {
            Register(resourceMgr.LoadShardObject(MESAGE_PREFAB_PATH));

            Register(InstantVfx.Create(()=>
            {
                var thinkMessagePrefab = resourceMgr.GetSharedObject(MESAGE_PREFAB_PATH);
                // Only this object's layer changes; its children keep their own layers.
                thinkMessagePrefab.layer = LayerMask.NameToLayer("FrontUI");
                thinkMessagePrefab.SetActive(true);
                thinkMessagePrefab.transform.position = position;
            }));
        }
    }
}
