/*
 * Holds one UI control's kind together with its settings. CreateData adds the Fl component that
 * matches that kind to the game object of the given FlObjectBase.
 */
using UnityEngine;
using MELVEFEN.Main.Utility;
using System;
using System.Collections.Generic;

namespace MELVEFEN.Main
{
    /**
     UIパラメータクラス
     */
    [Serializable]
    public class FlUIParameter
    {
        /**
         UIタイプ
         */
        public FlUITypes _uiType;

        /**
         パタメータリスト（文字列で入れておく。数値はパースして使用する）
         */
        public List<string> _parameterList;
        
        
    #region プロパティ
        public FlUITypes UIType{ get { return _uiType; } set{ _uiType =  value; } }
        public List<string> ParameterList{ get { return _parameterList; } set{ _parameterList =  value; } }
    #endregion プロパティ



        /**
         データの生成
         */
        public void CreateData( FlObjectBase objectBase )
        {
            // This stays null when _uiType matches none of the branches below, and then no
            // component is added.
            FlComponentBase component = null;
            //プロジェクトに対応するコンポーネントを追加
            if( _uiType == FlUITypes.Button)
            {
                // AddComponent always adds a new instance, so calling CreateData twice on one
                // object gives it two button components.
                component = objectBase.GameObject.AddComponent<FlButtonComponent>();
            }
            else if( _uiType == FlUITypes.CheckButton )
            {
                component = objectBase.GameObject.AddComponent<FlCheckButtonComponent>();
            }
            else if( _uiType == FlUITypes.ImageNumber )
            {
                component = objectBase.GameObject.AddComponent<FlImageNumberComponent>();
            }
            else if( _uiType == FlUITypes.ProgressBar )
            {
                component = objectBase.GameObject.AddComponent<FlProgressBarComponent>();
            }
            else if( _uiType == FlUITypes.SlideBar )
            {
                component = objectBase.GameObject.AddComponent<FlSlideBarComponent>();
            }
            else if( _uiType == FlUITypes.ScrollBar )
            {
                component = objectBase.GameObject.AddComponent<FlScrollBarComponent>();
            }
            else if( _uiType == FlUITypes.CheckButtonList )
            {
                component = objectBase.GameObject.AddComponent<FlCheckButtonListComponent>();
            }
            else if( _uiType == FlUITypes.TextScroll )
            {
                component = objectBase.GameObject.AddComponent<FlTextScrollComponent>();
            }
            else if( _uiType == FlUITypes.ScrollList )
            {
                // Unlike the other branches, ScrollList maps to FlObjectScrollListComponent, whose
                // name does not simply repeat the enum name.
                component = objectBase.GameObject.AddComponent<FlObjectScrollListComponent>();
            }
        }


    }
}
