/*
 * Indexes a list of motion parameters by their ID in a hashtable so they can be fetched by string
 * ID. Initialize must run first because it creates the table and initializes every parameter, and
 * GetMotionParameter then reads only the table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace MELVEFEN.Main
{
	/// <summary>
	/// モーションパラメータグループ
	/// </summary>
	[Serializable]
	public class FlMotionParameterGroup
	{
		/// <summary>
		/// モーションパラメータリスト
		/// </summary>
		public List<FlMotionParameter>	_motionParameterList;

		/// <summary>
		/// モーションパラメータ変換テーブル
		/// </summary>
		Hashtable _motionParameterTable;

		/// <summary>
		/// モーションパラメータリスト
		/// </summary>
		public List<FlMotionParameter> MotionParameterList {
			get { return _motionParameterList; }
			set { _motionParameterList = value; }
		}

		/// <summary>
		/// モーションパラメータ変換テーブル
		/// </summary>
		public Hashtable MotionParameterTable {
			get { return _motionParameterTable; }
			set { _motionParameterTable = value; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// A new table is created on each call, so calling Initialize again drops earlier
			// entries instead of adding duplicates.
			_motionParameterTable = new Hashtable();

			for(int i=0; i<_motionParameterList.Count; i++) {
				_motionParameterList[i].Initialize();
				// Hashtable.Add throws on a duplicate or null ID, which stops initialization
				// partway through the list.
				_motionParameterTable.Add(_motionParameterList[i].ID, _motionParameterList[i]);
			}
		}

		/// <summary>
		/// モーションパラメータ取得
		/// </summary>
		/// <param name="id">ID</param>
		/// <returns>モーションパラメータ</returns>
		public FlMotionParameter GetMotionParameter(string id)
		{
			// The null check comes first because Hashtable.ContainsKey throws on a null key.
			if(id == null) return null;
			if(!_motionParameterTable.ContainsKey(id)) return null;
			// An unknown ID returns null, and so does a stored value that is not a
			// FlMotionParameter, because of the as cast.
			return _motionParameterTable[id] as FlMotionParameter;
		}
	}
}
