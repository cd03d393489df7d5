/*
 * Header widgets that BaseRanking fills through SetTitle, SetAggregateTerm and SetSeasonBtn, along
 * with a notice label.
 */
using UnityEngine;

namespace Wizard.UI.Ranking
{
  public class Header : MonoBehaviour
  {
    [SerializeField] public UILabel _label_title;           // タイトルラベル
    [SerializeField] public UILabel _label_notice;          // 注意書きラベル
    [SerializeField] public UILabel _label_aggregateTerm;   // 集計期間ラベル
    [SerializeField] public GameObject _obj_seasonBtn;      // シーズンボタンオブジェクト
    [SerializeField] public UILabel _label_seasonBtn;       // シーズンボタンラベル
  }
}
