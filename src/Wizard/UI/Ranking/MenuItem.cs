/*
 * Ranking menu entry with a selection mark, a selected flag and three title labels. Awake gathers
 * every child label into _labelList.
 */
using UnityEngine;

namespace Wizard.UI.Ranking
{
	public class MenuItem : MonoBehaviour
	{
	  [SerializeField] public GameObject _obj_selectMarkSprite; // 選択中であることを示すスプライトを持ったオブジェクト
	  [HideInInspector] public bool _isSelected;                // 選択中か
    [SerializeField] public UILabel _label_titleMain1;        // 横書きテキストのメインの１個目のラベル
    [SerializeField] public UILabel _label_titleMain2;        // 横書きテキストのメインの２個目のラベル
    [SerializeField] public UILabel _label_titleSub;          // 縦書きテキストのサブのラベル
    [HideInInspector] public UILabel[] _labelList;            // 持っているラベル達

    private void Awake()
    {
      // Passing true includes inactive children, so labels hidden at Awake are still collected.
      _labelList = base.gameObject.GetComponentsInChildren<UILabel>(true);
    }
	}
}
