// Loads a named battle effect, makes an inactive instance of it and hands it to the callback; ends when loaded.
using System;
using System.Collections.Generic;
using UnityEngine;
using ToolboxResourcesManager = Cute.ResourcesManager;

namespace Wizard.Battle.View.Vfx
{
	public class WaitLoadEffectVfx : VfxBase
	{
		private readonly string _path;
		private readonly Action<GameObject> _onLoaded;
		/// <summary>
		/// Set from the load-complete callback that Play registers; Update polls it, so the
		/// instance is always made in Update and never inside the loader's callback.
		/// </summary>
		private bool _loaded;

		public WaitLoadEffectVfx(string effectFileName, Action<GameObject> onLoaded)
		{
			_path = ToolboxResourcesManager.GetAssetTypePath(effectFileName, ToolboxResourcesManager.AssetLoadPathType.Effect3D, true);
			_onLoaded = onLoaded;
		}

		public override void Play()
		{
			// Play only starts the asynchronous load and does not end the effect; the sequence
			// waits in Update until the callback has fired.
			ToolboxResourcesManager.StartCoroutine_LoadAssetGroupAsync(_path, () => _loaded = true, true);
		}

		public override void Update(float dt, List<IEffectVfx> effectVfxList)
		{
			// Nothing happens before the load finishes, and the IsEnd check makes later Update
			// calls return, so the instance is created and the callback called only once.
			if (!_loaded || IsEnd)
			{
				return;
			}
			GameObject instance = null;
			var prefab = ToolboxResourcesManager.LoadObject<GameObject>(_path, true, false);
			if (prefab != null)
			{
				instance = UnityEngine.Object.Instantiate(prefab);
				// The copy stays hidden until whoever shows it activates it, as
				// SummonEffectBattleVfx does with SetActive(true).
				instance.SetActive(false);
				OnInstanceCreated(instance);
			}
			// If the prefab could not be loaded the callback still runs, with null, and the effect
			// still ends, so a failed load does not stall the sequence.
			if (_onLoaded != null)
			{
				_onLoaded(instance);
			}
			IsEnd = true;
		}

		protected virtual void OnInstanceCreated(GameObject instance) {}
	}
}
