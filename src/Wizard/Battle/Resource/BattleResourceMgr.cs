// Battle asset loader: asset groups are fetched through ResourcesManager, effects are counted per path and released at
// zero, shared prefabs and rarity frame materials are kept once for the whole battle.
using System;
using System.Collections.Generic;
using UnityEngine;
using Cute;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Resource
{
	/// <summary>
	/// Hands out loads as effects to be played in sequence. Effect prefabs are reference-counted
	/// per object path, while shared prefabs and frame materials are cached by name and never
	/// released here.
	/// </summary>
	public class BattleResourceMgr : IBattleResourceMgr
	{
		/// <summary>
		/// Rarities 0 and 1 both map to Bronze; any other value is clamped into these five entries.
		/// </summary>
		static readonly string[] RaritySuffix = { "Bronze", "Bronze", "Silver", "Gold", "Legend" };

		readonly Dictionary<string, int> _effectRefCount = new Dictionary<string, int>();
		readonly Dictionary<string, string> _effectGroup = new Dictionary<string, string>();
		readonly Dictionary<string, GameObject> _sharedObjects = new Dictionary<string, GameObject>();
		readonly Dictionary<string, Material> _rarityMaterials = new Dictionary<string, Material>();

		public virtual VfxBase LoadAsset(string path, ResourcesManager.AssetLoadPathType pathType, Action action)
		{
			return LoadGroup(ResourcesManager.GetAssetTypePath(path, pathType), action);
		}

		public virtual VfxBase LoadAsset(string fullPath, Action action)
		{
			return LoadGroup(fullPath, action);
		}

		VfxBase LoadGroup(string group, Action action)
		{
			// The callback runs only after the asset-load effect for the group has played, so the
			// group is fetched before the callback reads from it.
			return SequentialVfxPlayer.Create(new AssetloadVfx(new[] { group }), InstantVfx.Create(() =>
			{
				if (action != null)
				{
					action();
				}
			}));
		}

		// Counts one more user of the effect; its group is fetched on the first one (sounds are loaded elsewhere).
		public virtual VfxBase LoadEffectBattle(string objectFullPath, string objectPath, string sePath)
		{
			int count;
			// TryGetValue leaves count at 0 for an unseen path, so count is the number of users
			// before this call.
			_effectRefCount.TryGetValue(objectPath, out count);
			_effectRefCount[objectPath] = count + 1;
			// The full path is overwritten on each call, and the release uses whichever full path
			// was stored last.
			_effectGroup[objectPath] = objectFullPath;
			if (count > 0)
			{
				// Only the first user triggers the load. For example, three calls give counts 1, 2
				// and 3, but only one AssetloadVfx.
				return NullVfx.GetInstance();
			}
			return new AssetloadVfx(new[] { objectFullPath });
		}

		public virtual VfxBase DecrementEffectBattleRefCount(string objectPath)
		{
			// The count changes only when the returned effect plays, not when this method is
			// called.
			return InstantVfx.Create(() =>
			{
				int count;
				if (!_effectRefCount.TryGetValue(objectPath, out count))
				{
					// An unknown or already released path is ignored.
					return;
				}
				if (count > 1)
				{
					_effectRefCount[objectPath] = count - 1;
					return;
				}
				// At count 1 the last user is leaving: the entry is dropped and the group is
				// released. With a count of 3, the third decrement is the one that releases.
				_effectRefCount.Remove(objectPath);
				ResourcesManager.RemoveAsset(_effectGroup[objectPath]);
				_effectGroup.Remove(objectPath);
			});
		}

		// Loads an effect prefab and creates one instance of it, handed to the callback (sounds are loaded elsewhere).
		public virtual VfxBase LoadAndCreateEffectBattleInstance(string objectPath, EffectMgr.EngineType engineType, string sePath, Action<EffectBattle> loadEndCallback)
		{
			string group = ResourcesManager.GetAssetTypePath(objectPath, ResourcesManager.AssetLoadPathType.Effect2D);
			// Two paths are built here: the first names the asset group to fetch, and the second
			// (with the extra true flag) is the path the prefab is loaded from inside that group.
			string loadPath = ResourcesManager.GetAssetTypePath(objectPath, ResourcesManager.AssetLoadPathType.Effect2D, true);
			return LoadGroup(group, () =>
			{
				var prefab = ResourcesManager.LoadObject<GameObject>(loadPath, true, true);
				// If no prefab is found, an empty object named after the path stands in, so the
				// callback still receives an EffectBattle.
				var go = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject(objectPath);
				var effect = go.GetComponent<EffectBattle>() ?? go.AddComponent<EffectBattle>();
				effect.engineType = engineType;
				if (loadEndCallback != null)
				{
					loadEndCallback(effect);
				}
			});
		}

		public void DestroyEffectBattleInstance(EffectBattle effect)
		{
			if (effect == null)
			{
				return;
			}
			// The whole instance object is destroyed, not just the component; a null effect is
			// ignored.
			UnityEngine.Object.Destroy(effect.gameObject);
		}

		// fromAssetBundle false takes the prefab straight from Resources.
		public VfxBase LoadShardObject(string path, bool fromAssetBundle = true)
		{
			if (_sharedObjects.ContainsKey(path))
			{
				// A path already cached needs no load.
				return NullVfx.GetInstance();
			}
			if (!fromAssetBundle)
			{
				return InstantVfx.Create(() => GetSharedObject(path));
			}
			return LoadGroup(path, () => GetSharedObject(path));
		}

		public GameObject GetSharedObject(string path)
		{
			GameObject prefab;
			if (!_sharedObjects.TryGetValue(path, out prefab) || prefab == null)
			{
				prefab = ResourcesManager.LoadObject<GameObject>(path, true, true);
				// The cache is refilled when the entry is missing or the stored prefab has been
				// destroyed (Unity's null check).
				_sharedObjects[path] = prefab;
			}
			return prefab;
		}

		public GameObject InstantiateSharedObject(string path)
		{
			var prefab = GetSharedObject(path);
			// When no prefab can be found, an empty object named after the path is returned
			// instead.
			return prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject(path);
		}

		// Card frame material by rarity: follower frames (F), spell frames (S) and spell-field frames (SF).
		static string RarityMaterialName(bool isSpellFrame, bool isField, int rarity)
		{
			// isField only matters for spell frames. For example, (true, true, 3) gives
			// "CardFrame_SF_Gold" and (false, true, 3) gives "CardFrame_F_Gold".
			string prefix = !isSpellFrame ? "CardFrame_F_" : (isField ? "CardFrame_SF_" : "CardFrame_S_");
			return prefix + RaritySuffix[Mathf.Clamp(rarity, 0, RaritySuffix.Length - 1)];
		}

		public VfxBase LoadRerityMaterial(bool isSpellFrame, bool isField, int rarity)
		{
			string name = RarityMaterialName(isSpellFrame, isField, rarity);
			if (_rarityMaterials.ContainsKey(name))
			{
				return NullVfx.GetInstance();
			}
			// After the load, Get fills the cache, so later calls with the same frame type and
			// rarity return NullVfx.
			return LoadAsset(name, ResourcesManager.AssetLoadPathType.CardFrameMaterial, () => GetRerityMaterial(isSpellFrame, isField, rarity));
		}

		public Material GetRerityMaterial(bool isSpellFrame, bool isField, int rarity)
		{
			string name = RarityMaterialName(isSpellFrame, isField, rarity);
			Material material;
			if (!_rarityMaterials.TryGetValue(name, out material) || material == null)
			{
				// The material is loaded from the frame-material load path with the extra true
				// flag, as with effect prefabs.
				material = ResourcesManager.LoadObject<Material>(ResourcesManager.GetAssetTypePath(name, ResourcesManager.AssetLoadPathType.CardFrameMaterial, true), true, true);
				_rarityMaterials[name] = material;
			}
			return material;
		}

		// Releases the asset group of a card's picture (the evolved picture for evolved cards).
		public VfxBase UnloadCardImageMaterial(int cardId, bool isEvolution, bool isUnit)
		{
			var type = isUnit ? ResourcesManager.AssetLoadPathType.UnitCardMaterial : ResourcesManager.AssetLoadPathType.SpellCardMaterial;
			// For example, card 100011010 evolved gives the name "100011010_evo" under the unit or
			// spell material path.
			string name = cardId + (isEvolution ? "_evo" : "");
			return InstantVfx.Create(() => ResourcesManager.RemoveAsset(ResourcesManager.GetAssetTypePath(name, type)));
		}
	}
}
