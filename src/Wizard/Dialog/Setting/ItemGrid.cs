/*
 * A settings row that wraps a UIGrid, exposing its arrangement and cell size; change callbacks and
 * separator lines do nothing here.
 */
using UnityEngine;

namespace Wizard.Dialog.Setting
{
	public class ItemGrid : Item
	{

        [SerializeField] UIGrid _grid;

		public UIGrid GetUIGrid(){ return this._grid; }
		/// <summary>
		/// These setters only change fields; the grid keeps its current layout until it is
		/// repositioned.
		/// </summary>
		public void SetArangement( UIGrid.Arrangement arrangement ){ this._grid.arrangement = arrangement; }
		public UIGrid.Arrangement GetArrangement(){ return this._grid.arrangement; }
		public void SetCellWidth( float width ){ this._grid.cellWidth = width; }
		public float GetCellWidth(){ return this._grid.cellWidth; }
		public void SetCellHeight( float height ){ this._grid.cellHeight = height; }
		public float GetCellHeight(){ return this._grid.cellHeight; }
		public override void AddChangeCallback( EventDelegate.Callback callback ){}
		public override void SetActive_SeparatorLine( bool isActive ){}
	}
}
