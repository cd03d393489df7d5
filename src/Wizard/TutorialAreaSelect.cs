/*
 * Holds one area-select tutorial step parsed from a row of four string columns: the step number,
 * an x and y position, and a background file name.
 */
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 1591
	
using UnityEngine;
	
namespace Wizard {
    #region TutorialAreaSelect
    /// <summary>
    /// チュートリアル(AreaSelect) を保持するクラス
    /// </summary>
    public class TutorialAreaSelect
    {
        public int _tutorialStep;       //進めるチュートリアルステップ
        public float _x_coordinate;     //x座標
        public float _y_coordinate;     //y座標
        public string _bg_file_name = string.Empty;   //背景ファイル名
        private int _index;

        //コンストラクタ
        public TutorialAreaSelect( string[] columns )
        {
            // Columns are read in order through the _index cursor; int.Parse and float.Parse throw
            // on malformed text, and float.Parse follows the current culture.
            this._tutorialStep = int.Parse(columns[this._index++]);
            this._x_coordinate = float.Parse(columns[this._index++]);
            this._y_coordinate = float.Parse(columns[this._index++]);
            this._bg_file_name = columns[this._index++];
        }
    }
    #endregion
}
