/*
 * Tables you can edit in the inspector. A serialized list of pair objects becomes a dictionary the
 * first time one is requested, and that dictionary is cached and reused after that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Serialize {

	[Serializable]
	public class TableBase <TKey, TValue, Type> where Type : KeyAndValue<TKey, TValue> {
		[SerializeField]
		private List<Type> list;
		/// <summary>
		/// The dictionary is built only once from the list. Changes made to the list after the
		/// first GetTable call never show up in it.
		/// </summary>
		private Dictionary<TKey, TValue> table;

		public Dictionary<TKey,TValue> GetTable() { 
			if(table == null) {
				table = ConvertListToDictionary(list);
			}
			return table; 
		}

		public List<Type> GetList() {
			return list;
		}

		private static Dictionary<TKey, TValue> ConvertListToDictionary(List<Type> list) {
			var dict = new Dictionary <TKey, TValue>();
			foreach (KeyAndValue<TKey, TValue> pair in list) {
				// Dictionary.Add throws on a duplicate key, so each key may appear in the list
				// only once.
				dict.Add(pair.Key, pair.Value);
			}
			return dict;
		}
	}

	[Serializable]
	public class KeyAndValue <TKey, TValue>	{
		public TKey Key;
		public TValue Value;

		public KeyAndValue(TKey key, TValue value) {
			Key = key;
			Value = value;
		}

		public KeyAndValue(KeyValuePair<TKey, TValue> pair ) {
			Key = pair.Key;
			Value = pair.Value;
		}
	}
}
