/*
 * Builds a strip of tabs by cloning a hidden template tab under a grid, and keeps exactly one tab
 * selected. Each click runs the caller's handler first, then plays a toggle sound and selects that
 * tab. Reset lays out the grid and force-selects the first tab, so it needs at least one earlier
 * AddTab call.
 */
using UnityEngine;
using System.Collections.Generic;
using Wizard.UI;
using Wizard.UI.Common;

namespace Wizard.UI.Common
{
	/// <summary>
	/// タブリスト
	/// </summary>
	public class TabList : MonoBehaviour
	{
		[SerializeField]
		public UIGrid _grid;
		[SerializeField]
		Tab _partsTab;
		[SerializeField]
		Transform _transform_tabOff;
		[SerializeField]
		Transform _transform_tabOn;

		/// <summary>
		/// Local Y of the off and on marker transforms. They are read in Awake and passed to every
		/// tab as its unselected and selected heights.
		/// </summary>
		public float _posY_tabOff;

		public float _posY_tabOn;

		public List<Tab> _tabList = new List<Tab>();

		void Awake()
		{
			// The template and markers stay hidden; only clones made in AddTab are shown.
			_partsTab.gameObject.SetActive(false);
			_transform_tabOff.gameObject.SetActive(false);
			_transform_tabOn.gameObject.SetActive(false);

			_posY_tabOff = _transform_tabOff.localPosition.y;
			_posY_tabOn = _transform_tabOn.localPosition.y;
		}

		/// <summary>
		/// タブを追加する
		/// </summary>
		public Tab AddTab(UIEventListener.VoidDelegate onClick, string spriteBaseName)
		{
			Tab tab = NGUITools.AddChild(this._grid.gameObject, this._partsTab.gameObject).GetComponent<Tab>();
			this._tabList.Add(tab);

			tab.gameObject.SetActive(true);

			// Added after the caller's delegate, so it runs after the caller's handler.
			onClick += (GameObject g) =>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);

				this.SelectTab(tab, false);
			};

			tab.Init(onClick, spriteBaseName, _posY_tabOff, _posY_tabOn);

			return tab;
		}

		/// <summary>
		/// 状態をリセット
		/// </summary>
		public void Reset()
		{
			this._grid.Reposition();
			this.SelectTab(this._tabList[0], true);
		}

		/// <summary>
		/// タブを選択
		/// </summary>
		private void SelectTab(Tab target, bool isForceSet)
		{
			for ( int i=0; i<this._tabList.Count; i++ )
			{
				Tab tab = this._tabList[i];
				// Every tab is visited, so the target is selected and all others are deselected in
				// one pass.
				tab.SetSelected( tab == target, isForceSet);
			}
		}
	}
}
