/*
 * VFX that finishes only when a group of assets has loaded, and a wrapper that pairs that load
 * with a main VFX built by a delegate.
 */
using System.Collections.Generic;
using Cute;
using System.Linq;

namespace Wizard.Battle.View.Vfx
{
  public class AssetloadVfx : VfxBase
  {
    readonly IEnumerable<string> m_fileFullPaths;

    public AssetloadVfx(IEnumerable<string> fileFullPaths)
    {
      m_fileFullPaths = fileFullPaths;
    }

    public override void Play()
    {
      base.Play();
      // The paths are turned into a list when play starts, and IsEnd is set from the load
      // callback, so the VFX stays running until the group load finishes.
      ResourcesManager.StartCoroutine_LoadAssetGroupAsync(m_fileFullPaths.ToList(),
        () => IsEnd = true);
    }
  }

  public class WaitAssetDownloadAndPlayVfx : VfxWithLoading
  {
    public WaitAssetDownloadAndPlayVfx(IEnumerable<string> fileFullPaths, System.Func<VfxBase> getMainVfx) : base(new AssetloadVfx(fileFullPaths), getMainVfx)
    {
    }
  }
}
