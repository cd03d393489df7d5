/*
 * Holds inspector references for a report dialog: its title label and option rows.
 */
using UnityEngine;

public class ReportBase : MonoBehaviour
{
    [SerializeField] public UILabel ReportTitleLabel;
    [SerializeField] public NguiObjs[] ReportOptionObjs;


}
