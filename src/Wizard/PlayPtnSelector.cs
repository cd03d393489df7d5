/*
 * Keeps a list of scored play patterns, sorts it best first and picks one at random from the top
 * few. Callers Clear, Add the candidates, then call UniformityChoose; PlayPtnComparer supplies the
 * descending order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Wizard {
	//思考パターンとその評価値のセット
	public class PlayPtnInfo{
		//思考パターンのインデックス
		public int ptnIndex;
		public float value;
		public PlayPtnInfo(int _ptnIndex,float _value) {
			ptnIndex = _ptnIndex;
			value = _value;
		}
	}
	//思考パターンの評価値のComparer
	public class PlayPtnComparer : IComparer<PlayPtnInfo>{
		/// <summary>
		/// Orders by value descending, so a pattern scored 0.8 sorts before one scored 0.3.
		/// </summary>
		public int Compare(PlayPtnInfo lhs, PlayPtnInfo rhs) {
			if(lhs.value > rhs.value){ return -1; }
			if(lhs.value < rhs.value){ return 1; }
			return 0;
		}
	}
	//評価値の高い思考パターンリストを作ってランダムに選ぶ、ぺぇ。
	public class PlayPtnSelector {
		List<PlayPtnInfo> _playPtnList;
		public PlayPtnSelector() {
			_playPtnList = new List<PlayPtnInfo>();
		}
		//clear
		public void Clear() {
			_playPtnList.Clear();
		}
		//要素を加える
		public void Add(PlayPtnInfo info) {
			_playPtnList.Add(info);
		}
		//数を取得する
		public int Count() {
			return _playPtnList.Count;
		}
		//評価値の高い候補の中から均等にランダムで選ぶ、ぺぇ。
		public PlayPtnInfo UniformityChoose(int candidateNum,BattleMgrBase battleMgr) {
			//評価値の高い順にソート
			_playPtnList.Sort(new PlayPtnComparer());
			//候補数:指定した候補数と、実際の要素数のうち少ないほう
			int candidateCnt = Mathf.Min(candidateNum,_playPtnList.Count);
			//候補が0なら、nullを返す
			if(candidateCnt <= 0){ return null; }
			//ランダムで選ぶ
			int index = battleMgr.StableRandom(candidateCnt);
			return _playPtnList[index];
		}
	}
}
