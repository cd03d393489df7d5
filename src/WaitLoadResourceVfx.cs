/*
 * Waits for one or more resources to load asynchronously. The load starts in the constructor, and
 * its completion callback sets a flag. The first Update after that calls the optional callback and
 * marks the Vfx ended. The voice subclass builds the asset path from a file name and, once the
 * base has ended, gives the cue name to the card view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cute;
using UnityEngine;
using Wizard.Battle.View;
using EventExtension = Cute.EventExtension;
using Wizard.Battle.View.Vfx;

/// <summary>
/// 1リソース以上のロードを待つクラス
/// </summary>
public class WaitLoadResourceVfx : VfxBase
{
    private bool m_finishedResourcesLoading;
    private readonly Action m_callback;

    /// <param name="resourcePath">リソースパス</param>
    /// <param name="callback">ロード終了通知</param>
    public WaitLoadResourceVfx(
        string resourcePath,
        Action callback = null) 
    {
        m_callback = callback;
        StartLoad(new []{resourcePath});
    }

    /// <param name="resourcePathCollection">リソースパス一覧</param>
    /// <param name="callback">ロード終了通知</param>
    public WaitLoadResourceVfx(
        IEnumerable<string> resourcePathCollection,
        Action callback = null)
    {
        m_callback = callback;
        StartLoad(resourcePathCollection);
    }

    /// <summary>
    /// Marks the debug load-time tracker as started, then loads the whole list as one group; on
    /// completion it sets the flag, adds the paths to the battle asset path list and marks the
    /// tracker ended.
    /// </summary>
    private void StartLoad(IEnumerable<string> resourcePathCollection)
    {
        Toolbox.DebugManager.DebugPage.m_EffectLoadTimeType = DebugPage.CalcChangeTimeType.START;
        Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(resourcePathCollection.ToList(), () =>
        {
            m_finishedResourcesLoading = true;

            Toolbox.ResourcesManager.BattleListAssetPathList.AddRange(resourcePathCollection.ToList());
            Toolbox.DebugManager.DebugPage.m_EffectLoadTimeType = DebugPage.CalcChangeTimeType.END;
        }, true);
    }

    public override void Update(float dt, List<IEffectVfx> effectVfxList)
    {
        base.Update(dt, effectVfxList);
        // Loading runs outside Update, so every frame before the completion flag is set just
        // returns and IsEnd stays false.
        if (!m_finishedResourcesLoading)
        {
            return;
        }
        EventExtension.Call(m_callback);
        IsEnd = true;
    }
}

/// <summary>
/// ボイスファイル読み込みを待つクラス
/// </summary>
public class WaitLoadVoiceResourceVfx : WaitLoadResourceVfx
{
    private readonly IBattleCardView m_view;
    private readonly string m_cueName;

    /// <summary>
    /// For a voice file name N, the asset path is "v/vo_N.acb" and the cue name is "vo_N".
    /// </summary>
    public WaitLoadVoiceResourceVfx(IBattleCardView view, string voiceFileName) : base("v/vo_" + voiceFileName + ".acb")
    {
        m_view = view;
        m_cueName = "vo_" + voiceFileName; // ボイスファイルの拡張子を除いた名前
    }

    public override void Update(float dt, List<IEffectVfx> effectVfxList)
    {
        base.Update(dt, effectVfxList);
        // IsEnd becomes true in the base Update of this same frame, so the cue name is set on the
        // frame the load is seen finished, and again on any later Update call.
        if (IsEnd)
        {
            m_view.SetVoiceFileCueName(m_cueName);
        }
    }
}
