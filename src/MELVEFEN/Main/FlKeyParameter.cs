/*
 * Computes a value at the motion's current time from a list of (time, value) keys, where x is the
 * time and y is the value, by linear interpolation between the two keys around that time. The
 * caller keeps a search index between calls through the ref argument, so forward playback resumes
 * the key scan where it last stopped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MELVEFEN.Main
{
	/// <summary>
	/// キーパラメータ
	/// </summary>
	[Serializable]
	public class FlKeyParameter
	{
		/// <summary>
		/// キーリスト
		/// </summary>
		public	List<Vector2>	_keyList;

		/// <summary>
		/// キー数
		/// </summary>
		[NonSerialized]
		public	int				_keyCount;

		/// <summary>
		/// キーリスト
		/// </summary>
		public List<Vector2> KeyList {
			get { return _keyList; }
			set { _keyList = value; }
		}

		//---------------------------------------------------------------
		/// <summary>
		/// 値を取得
		/// </summary>
		/// <param name="original">オリジナル値</param>
		/// <param name="motion">モーション</param>
		/// <param name="startIndex">キー開始インデックス</param>
		/// <returns>値</returns>
		//---------------------------------------------------------------
		public float GetValue(float original, FlMotion motion, ref int startIndex)
		{
			// _keyCount is not serialized, so it is zero until it is assigned, and the original
			// value is then returned unchanged.
			if(_keyCount == 0) return original;

			// Times before the first key or after the last key are clamped to that key's value.
			if(motion._fixObjectTime <= _keyList[0].x) {
				// 逆変換ガード
				startIndex = 0;
				return _keyList[0].y;
			} else if(_keyList[_keyCount - 1].x <= motion._fixObjectTime) {
				startIndex = _keyCount - 1;
				return _keyList[_keyCount - 1].y;
			}

			// The scan below only moves forward from startIndex, so when time runs backwards it
			// restarts from the first key.
			if(motion._currentTime < motion._prevTime) {
				// 基本的に逆再生はしない想定でパフォーマンスアップ
				startIndex = 0;
			}

			int tempKeyIndex = 0;
			for(int i = startIndex; i < _keyCount; i++) {
				if(motion._fixObjectTime < _keyList[i].x) break;
				tempKeyIndex = i;
			}
			startIndex = tempKeyIndex;

			float timeDiff = _keyList[tempKeyIndex + 1].x - _keyList[tempKeyIndex].x;
			if(timeDiff < 0.001f) {
				// ほぼ時間差分がないならそのまま返す
				return _keyList[tempKeyIndex + 1].y;
			}
			float diff = motion._fixObjectTime - _keyList[tempKeyIndex].x;
			// Keys (0, 10) and (10, 30) at time 5 give 10 + 20 × 5 / 10 = 20.
			return _keyList[tempKeyIndex].y + (_keyList[tempKeyIndex + 1].y - _keyList[tempKeyIndex].y) * diff / timeDiff;
		}
	}
}
