// Loads, shares and releases the assets a battle uses (card materials, effects, shared prefabs); loads come back as effects to play.
using System;
using UnityEngine;
using Cute;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Resource
{
	/// <summary>
	/// The load methods return effects that are meant to be played; Get and Instantiate can also be
	/// used before a load has played, since they then load the asset on demand.
	/// </summary>
	public interface IBattleResourceMgr
	{
		VfxBase LoadAsset(string path, ResourcesManager.AssetLoadPathType pathType, Action action);
		VfxBase LoadAsset(string fullPath, Action action);
		/// <summary>
		/// Each call for an object path should be balanced by one DecrementEffectBattleRefCount
		/// call, and the last of these releases the asset group.
		/// </summary>
		VfxBase LoadEffectBattle(string objectFullPath, string objectPath, string sePath);
		VfxBase DecrementEffectBattleRefCount(string objectPath);
		VfxBase LoadAndCreateEffectBattleInstance(string objectPath, EffectMgr.EngineType engineType, string sePath, Action<EffectBattle> loadEndCallback);
		void DestroyEffectBattleInstance(EffectBattle effect);
		/// <summary>
		/// After this has played, GetSharedObject and InstantiateSharedObject use the cached
		/// prefab.
		/// </summary>
		VfxBase LoadShardObject(string path, bool fromAssetBundle = true);
		GameObject GetSharedObject(string path);
		GameObject InstantiateSharedObject(string path);
		VfxBase LoadRerityMaterial(bool isSpellFrame, bool isField, int rarity);
		Material GetRerityMaterial(bool isSpellFrame, bool isField, int rarity);
		VfxBase UnloadCardImageMaterial(int cardId, bool isEvolution, bool isUnit);
	}
}
