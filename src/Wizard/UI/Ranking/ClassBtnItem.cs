/*
 * Holds the tweens and selection mark a class button uses to slide and to fade its mark, plus a
 * selected flag that is hidden in the Inspector.
 */
using UnityEngine;

namespace Wizard.UI.Ranking
{
  public class ClassBtnItem : MonoBehaviour
  {
    [SerializeField] public TweenPosition _tweenPos;                  // ポジションの移動トゥイーン
    [SerializeField] public GameObject _obj_selectMarkSprite;         // 選択中であることを示すスプライトを持ったオブジェクト
    [SerializeField] public TweenAlpha _tweenAlpha_selectMarkSprite;  // 選択中であることを示すスプライトのアルファトゥイーン
    [HideInInspector] public bool _isSelected;                        // 選択中か
  }
}
