/*
 * Shares one asynchronous load per asset path among callers and releases what it loaded when the
 * object goes away. Add runs the action at once for a loaded path, queues it behind a load already
 * running, or starts a new load. That load's completion runs every queued action in order and
 * marks the path loaded. UnloadAll, also run from OnDestroy, releases all loaded paths as one
 * group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// GameObjectが破棄される時に、管理対象リソースを解放する
/// </summary>
public class ResourceHandler : MonoBehaviour
{
	/// <summary>
	/// 読み込み中のリソース
	/// </summary>
	Dictionary<string, List<Action>> _onLoad;
	
	/// <summary>
	/// 読み込み済みのパス
	/// </summary>
	HashSet<string> _loaded;

	public ResourceHandler()
	{
		this._loaded = new HashSet<string>();
		this._onLoad = new Dictionary<string, List<Action>>();
	}

	public void Add(string path, Action action)
	{
		if (this._loaded.Contains(path))
		{
			action();
			return;
		}
		if (this._onLoad.ContainsKey(path))
		{
			this._onLoad[path].Add(action);
			return;
		}
		this._onLoad[path] = new List<Action>();
		this._onLoad[path].Add(action);
		StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetAsync(
			path,
			() =>
			{
				// Count is read on every pass, so an action added for this path while the loop
				// runs still gets called.
				for (var i = 0; i< this._onLoad[path].Count; ++i)
				{
					this._onLoad[path][i]();
				}
				this._onLoad.Remove(path);
				this._loaded.Add(path);
			}));
	}

	public void UnloadAll()
	{
		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(new List<string>(this._loaded));
		this._loaded.Clear();
	}

	public void OnDestroy()
	{
		this.UnloadAll();
	}
}
