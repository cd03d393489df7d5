/*
 * A vfx that, when played, starts an async load of the given asset group and reports itself ended
 * only when the load's completion callback fires.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cute;
using Toolbox = Cute.Toolbox;
using UnityEngine;

public class AssetDownloadVfx : VfxBase
{
	private readonly IEnumerable<string> m_fileFullPaths;

	public AssetDownloadVfx(IEnumerable<string> fileFullPaths)
	{
		m_fileFullPaths = fileFullPaths;
	}

	public override void Play()
	{
		base.Play();
		// The path sequence is enumerated here, at play time, not when the vfx is built.
		ResourcesManager.StartCoroutine_LoadAssetGroupAsync(m_fileFullPaths.ToList(), () =>
		{
			IsEnd = true;
		}, true);
	}
}
