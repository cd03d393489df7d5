/*
 * Loads a battle effect and then plays whatever effect the caller builds from it. The load step
 * and a callback wait are queued first; when loading ends, the caller's effect is appended behind
 * the wait and the wait is released, so it plays after the load.
 */
using Cute;
using System;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;

/// <summary>
/// バトルでのエフェクト再生Vfx。
/// </summary>
public class BattleEffectPlaybackVfx : SequentialVfxPlayer
{
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="effectPath">エフェクトパス</param>
    /// <param name="engineType">エフェクトエンジン種別</param>
    /// <param name="sePath">SEパス</param>
    /// <param name="loadEndCallback">読込終了時コールバック</param>
    public BattleEffectPlaybackVfx(string effectPath, EffectMgr.EngineType engineType, string sePath, Func<EffectBattle, VfxBase> loadEndCallback)
    {
        var waitCallbackVfx = new WaitCallbackVfx();
        var vfx = BattleMgrBase.GetIns().BattleResourceMgr.LoadAndCreateEffectBattleInstance(
            effectPath,
            engineType,
            sePath,
            (eb) =>
            {
                VfxBase v = loadEndCallback.Call(eb);

                waitCallbackVfx.Callback();

                Register<VfxBase>(v);
            });

        Register<VfxBase>(vfx);
        Register<WaitCallbackVfx>(waitCallbackVfx);
    }
}
