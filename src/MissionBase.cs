/*
 * Holds inspector references for a mission list: its scroll view and template row.
 */
using UnityEngine;

public class MissionBase : MonoBehaviour
{
    [SerializeField] public UIScrollView MissionScrollView;
    [SerializeField] public NguiObjs ListItemObjs;//リストのベースオブジェだよ

}
