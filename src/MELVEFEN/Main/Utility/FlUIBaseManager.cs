/*
 * Keeps a duplicate-free list of UI elements and drives them once per frame from the input
 * manager's Update. Each Update wraps every element in force-update start and end calls, runs the
 * element's own update unless manual updating is on, and records which elements have their action
 * flag set. Adding and removing an element both prune entries whose motion chain has gone null;
 * OptimizeAll also forgets the recorded actions.
 */
using UnityEngine;
using System.Collections.Generic;
namespace MELVEFEN.Main.Utility
{
	public class FlUIBaseManager
	{
//--------------------------------------------------
// ╝░ë·
//--------------------------------------------------
		List<FlUIBase> _uiBaseList;
		/// <summary>
		/// Scratch list used only inside Optimize to rebuild the main list; it is empty between
		/// calls.
		/// </summary>
		List<FlUIBase> _tempList;
		/// <summary>
		/// Rebuilt every Update from the elements whose ExecuteActionFlag was set that frame.
		/// </summary>
		List<FlUIBase> _uiBaseWithActionList;
//--------------------------------------------------
// ĢĮé╠é╗é»é»é┬
//--------------------------------------------------
		public FlUIBaseManager(){
			_uiBaseList = new List<FlUIBase>();
			_tempList = new List<FlUIBase>();
			_uiBaseWithActionList = new List<FlUIBase>();
		}
//--------------------------------------------------
// é▓éÚé┴éŲé▓é├é▒é╚é╚é┴é├
//--------------------------------------------------
// ╔Î╗╝
		public List<FlUIBase> UIBaseList{ get{ return _uiBaseList; } }
//--------------------------------------------------
// é╬é┴
//--------------------------------------------------
		public void AddObject(FlUIBase target){
			if(ExistObject(target)){
				return;
			}
			_uiBaseList.Add(target);
			Optimize();
		}
		/// <summary>
		/// Linear scan by ==; AddObject relies on it to keep the list free of duplicates.
		/// </summary>
		public bool ExistObject(FlUIBase target){
			foreach(FlUIBase ui in _uiBaseList){
				if(ui == target){
					return true;
				}
			}
			return false;
		}
		public void RemoveObject(FlUIBase target){
			if(!ExistObject(target)){
				return;
			}
			_uiBaseList.Remove(target);
			target = null;
			Optimize();
		}
		public void OptimizeAll(){
			Optimize();
			_uiBaseWithActionList.Clear();
		}
		void Optimize(){
			// Keeps only entries whose whole chain, from the element to the motion root's game
			// object, is non-null, in their original order. It then copies them back, so the list
			// object is not replaced and callers holding UIBaseList keep the same instance.
			_tempList.Clear();
			foreach(FlUIBase ui in _uiBaseList){
				if(ui == null){continue;}
				if(ui.Motion == null){continue;}
				if(ui.Motion.GameObject == null){continue;}
				if(ui.Motion.Root == null){continue;}
				if(ui.Motion.Root.gameObject == null){continue;}
				_tempList.Add (ui);
			}
			_uiBaseList.Clear();
			foreach(FlUIBase ui in _tempList){
				_uiBaseList.Add(ui);
			}
			_tempList.Clear();
		}
//--------------------------------------------------
// ĘXé┼é½é»é┬é¾é×
//--------------------------------------------------
		public void Update(){
			_uiBaseWithActionList.Clear();
			for(int i=0;i<_uiBaseList.Count;i++){
				if(_uiBaseList[i] == null){continue;}
				_uiBaseList[i].ForceUpdateStart();
				// Reads the flag through the singleton, so this manager depends on
				// FlInputManager.Instance existing.
				if(FlInputManager.Instance.EnableUIManualUpdate == false){
					_uiBaseList[i].Update(true);
				}
				if(_uiBaseList[i].ExecuteActionFlag){
					_uiBaseWithActionList.Add(_uiBaseList[i]);
				}
				_uiBaseList[i].ForceUpdateEnd();
			}
		}
//--------------------------------------------------
// é╗é±é¬é─é©é▌é®é╚é╚é®é─é¬é╔é╔é¬éŲé┴é├é╚é╚é»é┬é³éżé─é»é®é─é¾é▓é▀é┬é®éĮ
//--------------------------------------------------
		public bool IsExecutingAction(FlUIBase target){
			// Counts recorded actions other than target's. With {A,B} recorded and target A, the
			// count is 1 and the result true; with only {A} it is 0 and the result false. Because
			// AddObject rejects duplicates, target is subtracted at most once.
			int count = _uiBaseWithActionList.Count;
			for(int i=0;i<_uiBaseWithActionList.Count;i++){
				FlUIBase tg = _uiBaseWithActionList[i];
				if(tg == target){
					count -= 1;
					break;
				}
			}
			if(count > 0){
				return true;
			}
			return false;
		}
	}
}
