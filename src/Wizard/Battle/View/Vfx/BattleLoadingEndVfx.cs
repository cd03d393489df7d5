/*
 * Ends battle loading by switching the HUD to the battle scene and asking the UI manager to ready
 * the view. The effect stays unfinished until that callback fires, and the same callback activates
 * the battle container.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// バトルロード終了演出クラス
    /// </summary>
    public class BattleLoadingEndVfx : VfxBase
    {
        private readonly BattleMgrBase _battleMgr;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="battleMgr">バトル管理インスタンス</param>
        public BattleLoadingEndVfx(BattleMgrBase battleMgr)
        {
            _battleMgr = battleMgr;
        }

        /// <summary>
        /// 再生。
        /// </summary>
        public override void Play()
        {
            base.Play();

            // HUDにバトル背景画像適応
            VideoHostingUtil.SetHUDScene(VideoHostingUtil.HUDScene.Battle);

            UIManager.GetInstance().OnReadyViewScene(
                    true,
                    () =>
                    {
                        _battleMgr.m_BtlContainer.SetActive(true);

                        IsEnd = true;
                    }, null);
        }
    }
}
