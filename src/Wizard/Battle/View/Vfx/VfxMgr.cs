/*
 * Runs the battle's Vfx on two tracks. Immediate Vfx are played on registration and updated side
 * by side each frame until they end. Sequential Vfx go to one SequentialVfxPlayer, which Update
 * advances last. Finished Vfx that show effects join a shared effect list, which is pruned of
 * ended effects and handed to the sequential player. IsEnd looks only at the sequential track, and
 * Dispose destroys every effect still in the list.
 */
using System;
using System.Collections.Generic;

namespace Wizard.Battle.View.Vfx
{
    public class VfxMgr
    {
        /// <summary>
        /// New immediate Vfx wait in addedVfxList and join this list at the start of the next
        /// Update, so registering during the loop never changes the list being iterated.
        /// </summary>
        private List<VfxBase> vfxList = new List<VfxBase>();
        private readonly List<VfxBase> addedVfxList = new List<VfxBase>();
        private readonly SequentialVfxPlayer m_sequentialVfxPlayer = new SequentialVfxPlayer();
        private List<IEffectVfx> effectVfxList = new List<IEffectVfx>();

        public VfxMgr()
        {
        }

        public virtual void Update(float dt)
        {
            // Removals are collected and applied after the loop, because removing from a List
            // inside its foreach throws.
            var removeVfxList = new List<VfxBase>();

            vfxList.AddRange(addedVfxList);
            addedVfxList.Clear();

            foreach (var vfx in vfxList)
            {

                vfx.Update(dt, effectVfxList);

                // 完了処理
                if (vfx.IsEnd)
                {
                    // An ended Vfx leaves the track, and if it shows an effect it moves to the
                    // effect list.
                    var effectVfx = vfx as IEffectVfx;
                    removeVfxList.Add(vfx);
                    if (effectVfx != null)
                    {
                        effectVfxList.Add(effectVfx);
                    }
                }
            }

            // 参照リストから削除
            foreach (var vfx in removeVfxList)
            {
                vfxList.Remove(vfx);
            }

            // エフェクトリストの一番最後のリストを残して他を削除
            foreach (var effectVfx in effectVfxList)
            {
                var deletableEffectVfx = effectVfx;
                if (deletableEffectVfx != null)
                {
                    // Every effect first runs its removal check; afterwards any effect that
                    // reports IsEffectEnd is dropped.
                    deletableEffectVfx.RemoveCheck();
                }
            }

            effectVfxList.RemoveAll(v => v.IsEffectEnd);

            // シーケンシャルVfxを実行
            m_sequentialVfxPlayer.Update(dt, effectVfxList);
        }

        // needed by SequentialVfxPlayer/ParallelVfxPlayer: a finished Vfx that shows an effect joins the effect list once
        public static void CheckAndAddEffectVfxList(VfxBase vfx, List<IEffectVfx> effectVfxList)
        {
            var effectVfx = vfx as IEffectVfx;
            // Adds only a non-null effect Vfx to a non-null list and skips one already present, so
            // repeated calls for one Vfx add it once.
            if (effectVfx != null && effectVfxList != null && !effectVfxList.Contains(effectVfx))
            {
                effectVfxList.Add(effectVfx);
            }
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        public void Dispose()
        {
            foreach (var effectVfx in effectVfxList)
            {
                effectVfx.DestroyEffect();
            }

            effectVfxList.Clear();
        }

        /// <summary>
        /// 終了判定
        /// </summary>
        public virtual bool IsEnd
        {
            // Immediate Vfx that are still running do not count; only the sequential player
            // decides.
            get { return m_sequentialVfxPlayer.IsEnd; }
        }

        /// <summary>
        /// 即時VFXを実行
        /// </summary>
        public virtual void RegisterImmediateVfx<T>(T vfx) where T : VfxBase
        {
            // The Vfx is queued before Play, so it is still updated if Play throws; the exception
            // is logged with the type name and not rethrown.
            addedVfxList.Add(vfx);
            try
            {
                vfx.Play();
            }
            catch (Exception exception)
            {
                string vfxName = null;
                if (vfx != null)
                {
                    vfxName = vfx.GetType().ToString();
                }
                Cute.Toolbox.DebugManager.LogError("VfxMgr immediate play exception : "
                                      + vfxName
                                      + "\n" + exception
                                      + "\n" + exception.StackTrace);
            }
        }

        /// <summary>
        /// 順次再生VFXを登録
        /// </summary>
        public virtual void RegisterSequentialVfx<T>(T vfx) where T : VfxBase
        {
            // Unlike the immediate path, nothing is played at registration.
            m_sequentialVfxPlayer.Register(vfx);
        }
    }
}
