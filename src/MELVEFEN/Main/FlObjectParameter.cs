/*
 * Builds a scene object whose children come from a separate motion parameter, found by
 * _childMotionID in the root's motion parameter group. CreateHierarchy creates the object and then
 * nests the child motion's hierarchy under it. CreateEditorData and CreateData wrap
 * _targetGameObject in a new FlObject and have the child motion build beneath it. CreateData also
 * registers that FlObject with the root. When the ID matches no motion parameter, the children are
 * skipped and the object itself is still built.
 */
using UnityEngine;
using System;

namespace MELVEFEN.Main
{
    /// <summary>
    /// オブジェクトパラメータ定義クラス
    /// </summary>
    [Serializable]
    public class FlObjectParameter : FlObjectParameterBase
    {
        /// <summary>
        /// 子モーションのID
        /// </summary>
        public string _childMotionID;
    
    #region プロパティ
        public string ChildMotionID{ get{return _childMotionID;}set{ _childMotionID = value; } }
    #endregion プロパティ
        


        /// <summary>
        /// エディタデータを構築する
        /// 再生には影響がでないデータ
        /// </summary>
        /// <param name="parentMotion">親モーションデータ</param>
        public override void CreateEditorData(FlMotion parentMotion)
        {
            base.CreateEditorData(parentMotion);
            
            // A null _targetGameObject means there is no scene object to wrap, so the FlObject and
            // the child editor data are never created.
            if( _targetGameObject == null )
            {
                return;
            }

            //Rootを構築
            FlObject root = new FlObject( _targetGameObject );
            root.CreateEditorData( this , parentMotion );

            //子オブジェクトをそれぞれ作る
            FlMotionParameter motionParame = parentMotion.Root.Parameter.MotionParameterGroup.GetMotionParameter( _childMotionID );
            // GetMotionParameter can return null for an unknown or empty child ID, so this check
            // keeps a missing child motion from stopping the parent's own data.
            if( motionParame != null )
            {
                motionParame.CreateEditorData( root , parentMotion.Root );
            }

        }


        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The prefixed name is stored in _gameObjectName, and CreateHierarchy applies the same
            // prefix to the created object.
            _gameObjectName = FlCommon.ObjectPrefix + _objectName;
        }

        /// <summary>
        /// 階層構造を作る
        /// </summary>
        public override void CreateHierarchy( FlRoot root , GameObject parentObject)
        {
            //基底クラス
            base.CreateHierarchy(root , parentObject);

            //名前だけもう一回入れとこう
            _targetGameObject.name = FlCommon.ObjectPrefix + ObjectName;

            //子オブジェクトをそれぞれ作る
            FlMotionParameter motionParame = root.Parameter.MotionParameterGroup.GetMotionParameter( _childMotionID );
            if( motionParame != null )
            {
                // The children hang under _attachGameObject rather than _targetGameObject, so
                // their parent is whatever object the base class set as the attach point.
                motionParame.CreateHierarchy( root , _attachGameObject );
            }
        }

        

        /// <summary>
        /// 再生用のデータを構築する
        /// </summary>
        /// <param name="parentMotion">親モーションデータ</param>
        public override void CreateData(FlMotion parentMotion)
        {
            base.CreateData(parentMotion);

            // This repeats the editor-data guard, so a missing object is neither listed in
            // ObjectList nor keyed in DataTable.
            if( _targetGameObject == null )
            {
                return;
            }

            //Rootを構築
            FlObject root = new FlObject( _targetGameObject );
            root.CreateData( this , parentMotion );

            //子オブジェクトをそれぞれ作る
            FlMotionParameter motionParame = parentMotion.Root.Parameter.MotionParameterGroup.GetMotionParameter( _childMotionID );
            if( motionParame != null )
            {
                // The child data is built against the new FlObject before the root is registered,
                // and the root motion is passed so the children can reach the shared lists.
                motionParame.CreateData( root , parentMotion.Root );
            }
        
            //Rootに登録
            parentMotion.Root.ObjectList.Add( root );

            //TableDataに入れとく
            parentMotion.Root.DataTable.Add( _targetGameObject , root );
        }
    }
}
