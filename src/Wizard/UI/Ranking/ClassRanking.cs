/*
 * Ranking view that adds a class button list and two transforms marking the pressed and unpressed
 * button positions.
 */
using UnityEngine;

namespace Wizard.UI.Ranking
{
  public class ClassRanking : BaseRanking
  {
    [SerializeField] public GameObject _obj_classBtnList;  //  クラスボタンリストの親
    [SerializeField] public Transform _trans_classBtnPos_on;  // クラスボタンのポジション（押されているとき）
    [SerializeField] public Transform _trans_classBtnPos_off; // クラスボタンのポジション（押されていないとき）
  }
}
