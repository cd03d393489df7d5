/*
 * Starts an asynchronous group load of the given resource paths when constructed, not on Play. The
 * load's completion handler sets a flag and adds the paths to the battle asset path list. The
 * first Update that sees the flag runs the optional callback and then sets IsEnd.
 */
using Cute;
using Toolbox = Cute.Toolbox;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Wizard.Battle.View.Vfx
{
    public class WaitLoadResourceVfx : VfxBase
    {
        private bool m_finishedResourcesLoading = false;
        private readonly Action m_callback;

        public WaitLoadResourceVfx(string resourcePath, Action callback = null)
        {
            m_callback = callback;
            StartLoad(new[] {resourcePath});
        }

        public WaitLoadResourceVfx(IEnumerable<string> resourcePathCollection, Action callback = null)
        {
            m_callback = callback;
            StartLoad(resourcePathCollection);
        }

        void StartLoad(IEnumerable<string> resourcePathCollection)
        {
            ResourcesManager.StartCoroutine_LoadAssetGroupAsync(resourcePathCollection.ToList(), () =>
            {
                m_finishedResourcesLoading = true;
                Toolbox.ResourcesManager.BattleListAssetPathList.AddRange(resourcePathCollection.ToList());
            }
            , true);
        }

        public override void Update(float dt, List<IEffectVfx> effectVfxList)
        {
            base.Update(dt, effectVfxList);

            // Before the load reports done, Update does nothing beyond the base.
            if (m_finishedResourcesLoading == false)
                return;

            m_callback.Call();
            IsEnd = true;
        }
    }
}
