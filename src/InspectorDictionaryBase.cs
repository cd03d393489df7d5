/*
 * Closes the generic table over string keys and Material values so the inspector can serialize it.
 */
using System;
using UnityEngine;

[Serializable]
public class EffectTable : Serialize.TableBase<string, Material, EffectPair> {
}

[Serializable]
public class EffectPair : Serialize.KeyAndValue<string, Material> {
	public EffectPair(string key, Material mat) : base(key, mat) { }
}
