/*
 * A scroll item with a main texture and an optional New mark. Its setters and getters tolerate
 * unassigned serialized references by doing nothing or returning null. Showing the New mark the
 * first time also instantiates a 2D particle effect under the mark. The UI particle shader is then
 * applied, with a mask shader swapped in from its callback, and the instance is kept for reuse.
 */
using UnityEngine;
using Cute;

namespace Wizard
{
    /// <summary>
    /// ドラムロールスクロール用のアイテム
    /// </summary>
    public class DrumrollScrollItem : MonoBehaviour
    {
        /// <summary>
        /// メインテクスチャのテクスチャ
        /// </summary>
        [SerializeField]
        private UITexture _texMain;
        /// <summary>
        /// NewマークUIパネルの参照
        /// </summary>
        [SerializeField]
        private GameObject _objNewMark;
        /// <summary>
        /// NewマークパーティカルのUIパネルの参照
        /// </summary>
        private GameObject _objNewEffect;

        private void Awake()
        {
            if (this._objNewMark != null)
            {
            }
        }

        /// <summary>
        /// メインテクスチャを設定する
        /// </summary>
        /// <param name="texture">テクスチャ</param>
        public void SetMainTexture(Texture texture)
        {
            if (this._texMain != null)
            {
                _texMain.mainTexture = texture;
            }
        }

        /// <summary>
        /// メインテクスチャを取得する
        /// </summary>
        /// <returns></returns>
        public Texture GetMainTexture()
        {
            if (this._texMain != null)
            {
                return _texMain.mainTexture;
            }
            return null;
        }

        /// <summary>
        /// Newマークアクティブを設定する
        /// </summary>
        /// <param name="isActive">アクティブ状態</param>
        public void SetActiveNewMark(bool isActive)
        {
            if(this._objNewMark == null){
                return;
            }
            // SetActive is called only when the state actually changes.
            if (this._objNewMark.activeSelf != isActive)
            {
                this._objNewMark.SetActive(isActive);
            }

            // The effect is created only once. Because it is parented under the mark, hiding the
            // mark hides it too, and showing the mark again reuses it.
            if (isActive == true && _objNewEffect == null)
            {
                _objNewEffect = GameObject.Instantiate(ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath("cmn_shop_icon_1", Cute.ResourcesManager.AssetLoadPathType.Effect2D, true), true, false) as GameObject) as GameObject;
                _objNewEffect.transform.SetParent(_objNewMark.transform);
                // Centers the effect on the mark after parenting.
                _objNewEffect.transform.localPosition = Vector3.zero;

                // The mask shader change runs in the callback, after the particle shader has been
                // set up.
                GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(_objNewEffect, () =>
                {
                    // マスクを変更する.
                    GameMgr.GetIns().GetEffectMgrIns().ChangeMaskShader(_objNewEffect);
                }, false, false);

                _objNewEffect.SetActive(true);
            }
        }

    }
}
