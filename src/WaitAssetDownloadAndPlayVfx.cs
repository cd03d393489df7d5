/*
 * Holds back a main effect until debug-downloaded assets are ready. The download progress effect
 * is played and updated first. Only once it has ended is the main effect built through the
 * supplied factory, played, and then updated in later frames. The whole effect counts as finished
 * only when that main effect exists and has ended.
 */
using System;
using System.Collections.Generic;
using Wizard.Battle.View.Vfx;


/// <summary>
/// アセットのダウンロード終了待ちを行う挙動を積むVfx。
/// デバッグダウンロードが起動している間は_getMainVfxによるメインのVfx生成をせず、ダウンロードプログレス表示を優先する。
/// </summary>
public class WaitAssetDownloadAndPlayVfx : VfxBase
{
    private readonly AssetDownloadVfx m_assetDownloadVfx;
    private readonly Func<VfxBase> m_getMainVfx = null;
    private VfxBase m_mainVfx = null;

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="fileFullPaths">デバッグDLしているアセットのフルパス文字系列</param>
    /// <param name="getMainVfx">メインのVfx挙動の生成への参照</param>
    public WaitAssetDownloadAndPlayVfx(
        IEnumerable<string> fileFullPaths,
        Func<VfxBase> getMainVfx)
    {
        m_assetDownloadVfx = new AssetDownloadVfx(fileFullPaths);

        m_getMainVfx = getMainVfx;
    }

    /// <summary>
    /// 終了判定。
    /// メインのVfx挙動があり終了している時のみtrueを返す。
    /// </summary>
    public override bool IsEnd
    {
        get
        {
            // Stays false for the whole download wait, because the main effect does not exist
            // until then.
            return m_mainVfx == null ? false : m_mainVfx.IsEnd;
        }
    }

    /// <summary>
    /// 更新処理。
    /// ダウンロード待機中はダウンロードプログレス表示を優先して更新する。
    /// </summary>
    /// <param name="dt">経過秒数</param>
    /// <param name="effectVfxList">派生エフェクトVfx挙動への追加用</param>
    public override void Update(float dt, List<IEffectVfx> effectVfxList)
    {
        base.Update(dt, effectVfxList);

        if (!m_assetDownloadVfx.IsEnd)
        {
            m_assetDownloadVfx.Update(dt, effectVfxList);
            return;
        }

        if (m_mainVfx != null)
        {
            m_mainVfx.Update(dt, effectVfxList);
            return;
        }
        
        // Reached once: the factory runs on the first update after the download ends, and from the
        // next update on the branch above drives the effect.
        m_mainVfx = m_getMainVfx();
        m_mainVfx.Play();
    }

    /// <summary>
    /// 再生。
    /// </summary>
    public override void Play()
    {
        base.Play();
        m_assetDownloadVfx.Play();
    }
}
